/*
 * Maps scores to rank titles: entries are sorted by minimum score when the asset is enabled, and a
 * score gets the title of the highest threshold it meets, in the current language. Titles can also
 * be read by index; unmatched or out-of-range queries return an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ralnelin.data {
	[System.Serializable]
	public class RankingTitleData {
		public string rankingTitleForEnglish;
		public string rankingTitleForFrance;
		public int minScore;
	}

	public class RankingTitleDataScriptableObject : ScriptableObject {
		public LANGUAGE currentLanguage = LANGUAGE.English;
		public List<RankingTitleData> rankingDatas;

		public int MaxIndex {
			get { return rankingDatas.Count - 1; }
		}

		protected void OnEnable() {
			rankingDatas.Sort(RankingDataComparison);
		}

		public string GetRankingTitleByScore(int score) {
			string tempRankingTitle = string.Empty;
			// Scanning down from the top of the ascending list finds the highest threshold met:
			// with minimums 0, 100 and 500, a score of 250 stops at 100.
			for(int i = rankingDatas.Count - 1; i >= 0; i--) {
				if (score >= rankingDatas[i].minScore) {
					switch(currentLanguage) { 
					case LANGUAGE.English: 
						tempRankingTitle = rankingDatas[i].rankingTitleForEnglish; 
						break; 
					case LANGUAGE.French: 
						tempRankingTitle = rankingDatas[i].rankingTitleForFrance; 
						break; 
					}
					break;
				}
			}
			return tempRankingTitle;
		}

		public string GetRankingTitleByIndex(int index) {
			string tempRankingTitle = string.Empty;

			// Indexes follow the sorted order, so index 0 is the lowest threshold.
			if (index < rankingDatas.Count) {
				switch(currentLanguage) { 
				case LANGUAGE.English: 
					tempRankingTitle = rankingDatas[index].rankingTitleForEnglish; 
					break; 
				case LANGUAGE.French: 
					tempRankingTitle = rankingDatas[index].rankingTitleForFrance; 
					break; 
				}
			}

			return tempRankingTitle;
		}

		private int RankingDataComparison(RankingTitleData x, RankingTitleData y) {
			if (x.minScore < y.minScore) {
				return -1;
			} else if(x.minScore == y.minScore) {
				return 0;
			} else {
				return 1;
			}
		}
	}
}
