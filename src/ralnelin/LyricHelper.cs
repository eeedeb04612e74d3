/*
 * Converts a lyric CSV grid, indexed column then row, into LyricData entries with times in
 * seconds, skipping the header row and any row whose first column is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ralnelin
{
	public static class LyricHelper {
		public static List<LyricData> GetLyricDatas(string[,] csvGrid)
		{
	        List<LyricData> lyricDatas = new List<LyricData>();

	        for (int row = 1, iMax = csvGrid.GetLength(1); 
				row < iMax ; 
				++row) {
	            if (csvGrid[0, row] != null && csvGrid[0, row].Length > 0) {
	                float startTime = 0f;
					// Milliseconds become seconds; a cell that cannot be parsed leaves 0, since
					// TryParse writes 0 on failure.
					if (float.TryParse(csvGrid[2, row], out startTime)) {
						startTime /= 1000f;
					}
					float endTime = 0f;
					if (float.TryParse(csvGrid[3, row], out endTime)) {
						endTime /= 1000f;
					}
	                // A null or empty cell becomes an empty string.
	                string lyricDisplay = csvGrid[4, row] != null && csvGrid[4, row].Length > 0 ? 
						csvGrid[4, row] : string.Empty;
	                // Only the first character of the flag column is kept; a space when empty.
	                char flag = csvGrid[5, row] != null && csvGrid[5, row].Length > 0 ? 
						csvGrid[5, row][0] : ' ';
	                lyricDatas.Add(new LyricData(startTime, endTime, lyricDisplay, flag));
	            }
	        }
	        
	        return lyricDatas;
		}
	}
}
