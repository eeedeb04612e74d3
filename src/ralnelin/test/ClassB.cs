/*
 * Overrides Name, so the Start inherited from ClassA logs "ClassB".
 */
using UnityEngine;

namespace ralnelin.test
{
	public class ClassB : ClassA
	{
		public override string Name
		{
			get { return "ClassB"; }
		}
	}
}
