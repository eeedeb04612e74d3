/*
 * On Start, logs the virtual Name, which subclasses may override.
 */
using UnityEngine;

namespace ralnelin.test
{
	public class ClassA : MonoBehaviour
	{
		public virtual string Name
		{
			get { return "ClassA"; }
		}
		
		public void Start ()
		{
			Debug.Log("Name = " + this.Name);
		}
	}
}
