/*
 * LeaderboardPlayerInfo carries one row's rank, name and score, and whether the row is the current
 * user. AlvoFenLeaderboardPlayerInfo is the row view: its string properties read and write its
 * three labels directly and hold no state of their own.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public struct LeaderboardPlayerInfo
	{
		public int rankingNumber;
		public string playerName;
		public int score;
		/// <summary>
		/// True for the logged-in user's row; the leaderboard popup uses it to choose the row
		/// prefab.
		/// </summary>
		public bool isPlayer;

		public LeaderboardPlayerInfo(int rankingNumber, string playerName, int score, bool isPlayer)
		{
			this.rankingNumber = rankingNumber;
			this.playerName = playerName;
			this.score = score;
			this.isPlayer = isPlayer;
		}
	}

	public class AlvoFenLeaderboardPlayerInfo : MonoBehaviour
	{
		public UILabel rankingNumberLabel;
		public UILabel playerNameLabel;
		public UILabel scoreLabel;

		public string RankingNumber
		{
			get
			{
				return rankingNumberLabel.text;
			}
			set
			{
				rankingNumberLabel.text = value;
			}
		}

		public string PlayerName
		{
			get
			{
				return playerNameLabel.text;
			}
			set
			{
				playerNameLabel.text = value;
			}
		}

		public string Score
		{
			get
			{
				return scoreLabel.text;
			}
			set
			{
				scoreLabel.text = value;
			}
		}
	}
}
