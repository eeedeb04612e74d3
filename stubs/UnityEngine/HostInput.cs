// Stand-in of the Unity engine: the host's input API. What is set here is what Input reports from
// the start of the next frame on.
namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>
		/// The touches of the next frame. They persist, phase included, until set again: a tap is
		/// SetTouches(Began), Step, SetTouches(Ended), Step, SetTouches(), Step.
		/// </summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.nextTouches = (Touch[])touches.Clone();
		}

		/// <summary>Mouse button 0, 1 or 2 is down (true) or up from the next frame on, until set again.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			Input.nextButtons[button] = down;
		}
	}
}
