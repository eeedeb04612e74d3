// Stand-in of the Unity engine: Input. The host sets the touches and mouse buttons (Host.SetTouches,
// Host.SetMouseButton); they take effect at the start of the next frame.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static readonly bool[] buttons = new bool[3];
		internal static Touch[] nextTouches = new Touch[0];
		internal static readonly bool[] nextButtons = new bool[3];

		static Input()
		{
			Host.FrameStarted += delegate
			{
				current = nextTouches;
				nextButtons.CopyTo(buttons, 0);
			};
			Host.WorldReset += delegate
			{
				current = nextTouches = new Touch[0];
				System.Array.Clear(buttons);
				System.Array.Clear(nextButtons);
			};
		}

		public static int touchCount { get { return current.Length; } }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }


		public static bool GetMouseButton(int button) { return buttons[button]; }
	}
}
