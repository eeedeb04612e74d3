/*
 * Modal leaderboard popup. Showing it scales the panel and buttons up from zero, subscribes to the
 * hub's leaderboard result and then requests the leaderboard. Each result dictionary becomes rows
 * ranked 1, 2, 3 and so on, cloned from one of two row templates depending on whether the key
 * equals the hub's UserID. Hiding it scales the panel down, destroys every row under the grid and
 * unsubscribes. The Yes, No and Logout handlers each hide the popup; Logout first logs out through
 * the hub.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ralnelin.data;

namespace ralnelin.ui
{
	public class AlvoFenLeaderboardPopup : UIPopup
	{
		public GameObject popup;
		public GameObject modalSheet;
		public GameObject yesButton;
		public GameObject logoutButton;
		public UIGrid grid;
		public AlvoFenLeaderboardPlayerInfo leaderboardPlayerInfo1;
		public AlvoFenLeaderboardPlayerInfo leaderboardPlayerInfo2;

		void Start()
		{
		}

		void OnRequestLeaderboardGenericCompleteHandler(Dictionary<string, int> leaderboardResult)
		{
			AssignLeaderboard(leaderboardResult);
		}

		private void AssignLeaderboard(Dictionary<string, int> leaderboardNew)
		{
			List<LeaderboardPlayerInfo> leaderboards = new List<LeaderboardPlayerInfo>();
			// Ranks follow the dictionary's enumeration order, not the scores; with three entries
			// the rows get ranks 1, 2 and 3.
			int rankingNumber = 1;
			foreach (KeyValuePair<string, int> kv in leaderboardNew)
			{
				// A CompareTo result of 0 means the key equals the hub's UserID, which marks the
				// current user's row.
				leaderboards.Add(new LeaderboardPlayerInfo(rankingNumber++, kv.Key, kv.Value, kv.Key.CompareTo(AlvoFenHub.Instance.UserID) == 0));
			}

			ShowLeaderboardPlayerInfo(leaderboards);
		}

		public void ShowLeaderboardPlayerInfo(List<LeaderboardPlayerInfo> learderboardPlayerInfoList)
		{
			for (int i = 0, length = learderboardPlayerInfoList.Count; i < length; i++)
			{
				AlvoFenLeaderboardPlayerInfo leaderboardPlayerInfo = null;

				// Check if is player or not
				if (learderboardPlayerInfoList[i].isPlayer)
				{
					leaderboardPlayerInfo = Instantiate(leaderboardPlayerInfo2) as AlvoFenLeaderboardPlayerInfo;
				}
				else
				{
					leaderboardPlayerInfo = Instantiate(leaderboardPlayerInfo1) as AlvoFenLeaderboardPlayerInfo;
				}

				// Rows are named with their index, padded to three digits, so the sorted grid lays them
				// out in rank order.
				leaderboardPlayerInfo.gameObject.name = "LeaderboardPlayerInfo" + i.ToString("000");
				leaderboardPlayerInfo.transform.parent = this.grid.transform;
				// Setting parent keeps the world transform, so local scale is forced back to one
				// in the grid's space.
				leaderboardPlayerInfo.transform.localScale = Vector3.one;
				
				// Rank 3 is shown as "3.".
				leaderboardPlayerInfo.RankingNumber = learderboardPlayerInfoList[i].rankingNumber + ".";
				leaderboardPlayerInfo.PlayerName = learderboardPlayerInfoList[i].playerName;
				leaderboardPlayerInfo.Score = learderboardPlayerInfoList[i].score.ToString();
			}

			// The grid sorts by name: "LeaderboardPlayerInfo002" lands before
			// "LeaderboardPlayerInfo010".
			this.grid.sorted = true;
			this.grid.Reposition();
		}

		protected override void Show(bool show)
		{
			if (show)
			{
				modalSheet.SetActive(true);

				// Elements start at zero width and height, with z kept at 1, so the ScaleUp tweens
				// grow them into view.
				popup.transform.localScale = new Vector3(0f, 0f, 1f);
				yesButton.transform.localScale = new Vector3(0f, 0f, 1f);
				logoutButton.transform.localScale = new Vector3(0f, 0f, 1f);

				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, popup);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, yesButton);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, logoutButton);

				// Subscribed before the request so that the result is not missed; each show adds
				// one subscription and each hide removes one.
				AlvoFenHub.Instance.OnRequestLeaderboardGenericCompleteHandler += OnRequestLeaderboardGenericCompleteHandler;
				AlvoFenHub.Instance.LoadLeaderboard_Generic();
			}
			else
			{
				modalSheet.SetActive(false);

				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleDown", true, popup);

				// Rows are destroyed on hide so that the next show does not stack new rows on top
				// of old ones.
				List<GameObject> children = new List<GameObject>();
				foreach (Transform child in this.grid.transform)
				{
					children.Add(child.gameObject);
				}

				children.ForEach(child => Destroy(child));

				// Matches the subscription made on show, so a hidden popup ignores later results.
				AlvoFenHub.Instance.OnRequestLeaderboardGenericCompleteHandler -= OnRequestLeaderboardGenericCompleteHandler;
			}
		}

		private void OnPopupScaleDownComplete()
		{
		}

		private void OnClickedYesButton()
		{
			if (OnYesEvent != null)
			{
				OnYesEvent();
			}

			HidePopup();
		}

		private void OnClickedNoButton()
		{
			if (OnNoEvent != null)
			{
				OnNoEvent();
			}

			HidePopup();
		}

		private void OnClickedLogoutButton()
		{
			Debug.Log("Logout Mon Ludo");

			AlvoFenHub.Instance.Logout();

			HidePopup();
		}
	}
}
