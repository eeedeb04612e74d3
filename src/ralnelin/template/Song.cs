/*
 * A serializable song entry with its resource paths, flags and ralnelin.Enum.Song value.
 */
using ralnelin.Enum;
using System;

namespace ralnelin.template{
	[Serializable()]
	public class Song {
		public string name;
		public string songTitle;
		public string pitchDatabasePath;
		public string songPath;
		public string videoPath;
		public string songCoverTexturePath;
		public string recordSpriteName;
		public bool isShow;
		public bool isFree;
		public Enum.Song song;

		/// <summary>
		/// The enum value's name plus "_PERFORMANCE_RECORD.wav".
		/// </summary>
		public string PerformanceRecordFileName{
			get{ 
				return song.ToString()+"_PERFORMANCE_RECORD.wav";
			}
		}
	}
}
