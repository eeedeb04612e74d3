/*
 * Keeps English and French song lists and exposes the one for currentLanguage as SongList, through
 * a dictionary built in OnEnable. GetSongData instead searches both lists, English first, and logs
 * a warning and returns null on a miss.
 */
using UnityEngine;
using System.Collections.Generic;
using template = ralnelin.template;
using Enum = ralnelin.Enum;

namespace ralnelin.data {

	public class SongData : ScriptableObject {
		// Inspector values
		public LANGUAGE currentLanguage = LANGUAGE.English;
		public List<template.Song> songsEnglishVersion;
		public List<template.Song> songsFrenchVersion;

		// Instance data
		private Dictionary<LANGUAGE, List<template.Song>> localization;

		public List<template.Song> SongList {
			get { 
				if (localization.ContainsKey(currentLanguage)) {
					return localization[currentLanguage];
				}
				// A language missing from the dictionary gets a new empty list, so songs added to
				// it are not kept.
				return new List<template.Song>(0);
			}
		}

		protected void OnEnable() {
			localization = new Dictionary<LANGUAGE, List<template.Song>>(2);
			localization.Add(LANGUAGE.English, songsEnglishVersion);
			localization.Add(LANGUAGE.French, songsFrenchVersion);
		}

		public template.Song GetSongData(Enum.Song song) {
			for(int i = 0, length = songsEnglishVersion.Count; i < length; i++) {
				if (songsEnglishVersion[i].song == song) {
					return songsEnglishVersion[i];
				}
			}

			for(int i = 0, length = songsFrenchVersion.Count; i < length; i++) {
				if (songsFrenchVersion[i].song == song) {
					return songsFrenchVersion[i];
				}
			}

			Debug.LogWarning("Song data not found. (Song=" + song.ToString() + ")");
			return null;
		}
	}
}
