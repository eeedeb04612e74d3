using System.Collections.Generic;
using UnityEngine;
using ralnelin.template;

namespace ralnelin.data {
	/// <summary>
	/// The achievements in both languages, in the same order, and the rule of each, read from what
	/// the game saves. Index i is saved under "ACHIEVEMENT_" + i.
	/// </summary>
	public class AchievementData : ScriptableObject {
		// Inspector values
		public LANGUAGE currentLanguage = LANGUAGE.English;
		public List<Achievement> AchievementsEnglishVersion = new List<Achievement>();
		public List<Achievement> AchievementsFrenchVersion = new List<Achievement>();
		public SongData songData;
		public StoreItemData storeItemData;

		public List<Achievement> AchivementList {
			get { return currentLanguage == LANGUAGE.French ? AchievementsFrenchVersion : AchievementsEnglishVersion; }
		}

		/// <summary>
		/// Sets each achievement's Unlock, in both languages, from its saved flag.
		/// </summary>
		public void LoadData() {
			foreach (List<Achievement> achievements in new List<Achievement>[] { AchievementsEnglishVersion, AchievementsFrenchVersion }) {
				for (int i = 0; i < achievements.Count; i++) {
					achievements[i].Unlock = PlayerPrefs.GetInt("ACHIEVEMENT_" + i, 0) == 1;
				}
			}
		}

		// A first object placed in the room.
		public bool IsAccomplishAchievement01() { return PlayerPrefs.GetInt("TEMP_PLACE_FIRST_OBJECT", 0) == 1; }

		// A dance finished with exactly one note missed.
		public bool IsAccomplishAchievement02() { return PlayerPrefs.GetInt("TEMP_MISS_ONE_NOTE", 0) == 1; }

		// A cumulative score of 10 000, 50 000 and 100 000 points.
		public bool IsAccomplishAchievement03() { return PlayerPrefs.GetInt("SCORE_CUMULATIVE", 0) >= 10000; }
		public bool IsAccomplishAchievement04() { return PlayerPrefs.GetInt("SCORE_CUMULATIVE", 0) >= 50000; }
		public bool IsAccomplishAchievement05() { return PlayerPrefs.GetInt("SCORE_CUMULATIVE", 0) >= 100000; }

		// 1 000 coins saved up.
		public bool IsAccomplishAchievement06() { return PlayerPrefs.GetInt("CURRENT_COIN", 0) >= 1000; }

		// A first item bought in the store, then every item.
		public bool IsAccomplishAchievement07() { return CountSoldItems() > 0; }
		public bool IsAccomplishAchievement08() { return storeItemData.StoreItemList.Count > 0 && CountSoldItems() == storeItemData.StoreItemList.Count; }

		// A song finished in karaoke, and in dance.
		public bool IsAccomplishAchievement09() { return HasSongRank(GAMETYPE.KARAOKE, 1, false); }
		public bool IsAccomplishAchievement10() { return HasSongRank(GAMETYPE.RHYTHM, 1, false); }

		// The top rank, four stars, in a karaoke song, and in a dance.
		public bool IsAccomplishAchievement11() { return HasSongRank(GAMETYPE.KARAOKE, 4, false); }
		public bool IsAccomplishAchievement12() { return HasSongRank(GAMETYPE.RHYTHM, 4, false); }

		// A song finished on Hard in karaoke, and in dance.
		public bool IsAccomplishAchievement13() { return HasSongRank(GAMETYPE.KARAOKE, 1, true); }
		public bool IsAccomplishAchievement14() { return HasSongRank(GAMETYPE.RHYTHM, 1, true); }

		// A costume chosen for each of the three characters.
		public bool IsAccomplishAchievement15() {
			string[] costumeGroups = { "IrisCostumeGroup", "AurianaCostumeGroup", "TaliaCostumeGroup" };
			foreach (string group in costumeGroups) {
				if (string.IsNullOrEmpty(PlayerPrefs.GetString(group + "_BUTTON_GROUP", string.Empty))) {
					return false;
				}
			}
			return true;
		}

		private int CountSoldItems() {
			int sold = 0;
			foreach (StoreItemInfo item in storeItemData.StoreItemList) {
				if (PlayerPrefs.GetInt("STOREITEM_SOLD" + item.itemName, 0) == 1) {
					sold++;
				}
			}
			return sold;
		}

		/// <summary>
		/// Whether a song of the list has at least minimumRank stars in the mode, on Hard only or on
		/// any difficulty, under the keys the score screen saves.
		/// </summary>
		private bool HasSongRank(GAMETYPE gameType, int minimumRank, bool hardOnly) {
			foreach (Song song in songData.SongList) {
				foreach (LEVEL_DIFFICULTY difficulty in new LEVEL_DIFFICULTY[] { LEVEL_DIFFICULTY.Easy, LEVEL_DIFFICULTY.Medium, LEVEL_DIFFICULTY.Hard }) {
					if (hardOnly && difficulty != LEVEL_DIFFICULTY.Hard) {
						continue;
					}
					if (PlayerPrefs.GetInt("LEVEL_RANK" + gameType + song.name + difficulty, 0) >= minimumRank) {
						return true;
					}
				}
			}
			return false;
		}
	}
}
