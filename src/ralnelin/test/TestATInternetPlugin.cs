/*
 * Reports a single page name to the analytics manager on Start.
 */
using UnityEngine;

namespace ralnelin.test
{
	public class TestATInternetPlugin : MonoBehaviour
	{
		protected void Start()
		{
			ATInternetManager.Instance.SetPage("TestPage");
		}
	}
}
