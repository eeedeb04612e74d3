/*
 * On click, opens the leaderboard popup if the hub reports an authenticated user, otherwise the
 * login popup.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class AlvoFenButton : MonoBehaviour
	{
		public AlvoFenLoginPopup alvoFenLoginPopup;
		public AlvoFenLeaderboardPopup alvoFenLeaderboardPopup;

		void OnClick()
		{
			if (AlvoFenHub.Instance.IsAuthenticated())
			{
				alvoFenLeaderboardPopup.ShowPopup();
			}
			else
			{
				alvoFenLoginPopup.ShowPopup();
			}
		}
	}
}
