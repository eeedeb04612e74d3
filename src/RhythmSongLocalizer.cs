/*
 * Maps each song to clips for each language. Setting CurrentLanguage writes the matching clip into
 * the data of every listed song.
 */
using UnityEngine;
using ralnelin;

[System.Serializable]
public class RhythmSongLocalizeInfo {
	public RhythmSongData songData;
	public AudioClip[] songPerLanguage;
}

public class RhythmSongLocalizer : ScriptableObject {
	[HideInInspector]	
	[SerializeField] private LANGUAGE currentLanguage;
	public LANGUAGE CurrentLanguage {
		get {
			return currentLanguage;
		}
		set {
			currentLanguage = value;

			for (int i = 0; i < songLocalizeInfo.Length; i++) {
				// The language's enum value indexes the clip array, and a null clip leaves the
				// song unchanged. A value past the end falls back to the first clip if there is
				// one; for example, value 3 with two clips uses clip 0.
				if ((int)currentLanguage < songLocalizeInfo[i].songPerLanguage.Length) {
					if (songLocalizeInfo[i].songPerLanguage[(int)currentLanguage] != null) {
						songLocalizeInfo[i].songData.SongClip = songLocalizeInfo[i].songPerLanguage[(int)currentLanguage];
					}
				}
				else if (songLocalizeInfo[i].songPerLanguage.Length != 0 && songLocalizeInfo[i].songPerLanguage[0] != null) {
					songLocalizeInfo[i].songData.SongClip = songLocalizeInfo[i].songPerLanguage[0];
				}
			}
		}
	}

	[SerializeField] private RhythmSongLocalizeInfo[] songLocalizeInfo;
	public RhythmSongLocalizeInfo[] SongLocalizeInfo {
		get {
			return songLocalizeInfo;
		}
		set {
			songLocalizeInfo = value;
		}
	}

}
