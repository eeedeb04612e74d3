/*
 * Holds read and write paths of per-song videos in four lists split by platform and language.
 * Lookup scans only the Android English list and then the Android French list, ignoring
 * currentLanguage, and warns and returns null when neither holds the song.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Enum = ralnelin.Enum;

namespace ralnelin.data {
	
	[Serializable]
	public class VideoData {
		/// <summary>
		/// With the same song twice in one list, the first match wins.
		/// </summary>
		public Enum.Song song;
		public string readPath;
		public string writePath;
	}

	public class VideoDataScriptableObject : ScriptableObject {
		// Inspector values
		public LANGUAGE currentLanguage = LANGUAGE.English;
		public List<VideoData> videoDatasAndroidEnglish;
		public List<VideoData> videoDatasIosEnglish;
		public List<VideoData> videoDatasAndroidFrench;
		public List<VideoData> videoDatasIosFrench;

		protected void OnEnable() {
		}

		public VideoData GetVideoDataBySong(Enum.Song song) {
			for(int i = 0, length = videoDatasAndroidEnglish.Count; i < length; i++) {
				if(videoDatasAndroidEnglish[i].song == song) {
					return videoDatasAndroidEnglish[i];
				}
			}

			for(int i = 0, length = videoDatasAndroidFrench.Count; i < length; i++) {
				if(videoDatasAndroidFrench[i].song == song) {
					return videoDatasAndroidFrench[i];
				}
			}

			Debug.LogWarning("Video data not found. (song=" + song.ToString() + ")");
			return null;
		}
	}
}
