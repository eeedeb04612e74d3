/*
 * Stores per-song audio delay entries in English and French lists; lookup searches the English
 * list first, then the French, ignores currentLanguage, and returns null when neither holds the
 * song.
 */
using UnityEngine;
using System.Collections.Generic;
using ralnelin.Enum;

namespace ralnelin.data {
	[System.Serializable]
	public class KaraokeData {
		public Song song;
		public float audioDelayTime;
	}

	public class KaraokeDataScriptableObject : ScriptableObject {
		// Inspector values
		public LANGUAGE currentLanguage = LANGUAGE.English;
		public List<KaraokeData> karaokeDataForEnglish;
		public List<KaraokeData> karaokeDataForFrench;

		protected void Enable() {
		}

		public KaraokeData GetKaraokeDataBySong(Song song) {
			// A song present in both lists always yields its English entry.
			for(int i = 0, length = karaokeDataForEnglish.Count; i < length; i++) {
				if (karaokeDataForEnglish[i].song == song) {
					return karaokeDataForEnglish[i];
				}
			}

			for (int i = 0, length = karaokeDataForFrench.Count; i < length; i++)
			{
				if (karaokeDataForFrench[i].song == song) {
					return karaokeDataForFrench[i];
				}
			}
		
			return null;
		}
	}
}
