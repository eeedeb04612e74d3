namespace ralnelin.util
{
	public static class ScoreUtils
	{
		// Minimum result percent for two, three and four stars; below the first, one star.
		private static readonly int[] rankStarMinimumPercents = { 50, 70, 90 };

		/// <summary>
		/// The stars of a result, 1 to 4; 4 is the top rank.
		/// </summary>
		public static int CalculateRankStar(int percent)
		{
			int rankStar = 1;
			foreach (int minimumPercent in rankStarMinimumPercents)
			{
				if (percent >= minimumPercent)
					rankStar++;
			}
			return rankStar;
		}
	}
}
