namespace ralnelin.ui
{
	/// <summary>
	/// The screen sizes the layouts are tuned for, in pixels, landscape.
	/// </summary>
	public static class ResolutionConfig
	{
		public struct ScreenSize
		{
			public int Width;
			public int Height;

			public ScreenSize(int width, int height)
			{
				Width = width;
				Height = height;
			}
		}

		public static readonly ScreenSize iPhoneResolution = new ScreenSize(480, 320);
		public static readonly ScreenSize iPhone4Resolution = new ScreenSize(960, 640);
		public static readonly ScreenSize iPhone5Resolution = new ScreenSize(1136, 640);
		public static readonly ScreenSize iPadResolution = new ScreenSize(1024, 768);
	}
}
