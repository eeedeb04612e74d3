/*
 * Plain value holding one lyric piece's start and end time, its text and a one-character flag.
 */
using UnityEngine;

namespace ralnelin
{
	public struct LyricData
	{
		public float startTime;
		public float endTime;
		public string lyric;
		public char flag;
		
		public LyricData(float startTime, float endTime, string lyric, char flag)
		{
			this.startTime = startTime;
			this.endTime = endTime;
			this.lyric = lyric;
			this.flag = flag;
		}
	}
}
