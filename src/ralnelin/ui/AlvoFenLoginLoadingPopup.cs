/*
 * Waiting popup shown while a login is in progress. In Awake it installs its own handler for the
 * hub's authentication result. That handler stores the result, reports it as an analytics page and
 * hides the popup. Once the scale-down finishes, the stored result picks the next popup: the
 * leaderboard on success, the error message on failure.
 */
using UnityEngine;
using ralnelin.data;

namespace ralnelin.ui
{
	public class AlvoFenLoginLoadingPopup : UIPopup
	{
		public GameObject popup;
		public GameObject modalSheet;
		public AlvoFenLoginErrorMessagePopup alvoFenLoginErrorMessagePopup;
		public AlvoFenLeaderboardPopup alvoFenLeaderboardPopup;

		/// <summary>
		/// Carries the login result across the hide animation to OnPopupScaleDownComplete.
		/// </summary>
		private bool isLoginSuccess = false;

		void Awake()
		{
			// Plain assignment, not +=, so any handlers already attached are dropped.
			AlvoFenHub.Instance.OnAuthenticateReturnHandler = OnAlvoFenLogin;
		}

		protected override void Show(bool show)
		{
			if (show)
			{
				modalSheet.SetActive(true);

				popup.transform.localScale = new Vector3(0f, 0f, 1f);

				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, popup);
			}
			else
			{
				modalSheet.SetActive(false);

				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleDown", true, popup);
			}
		}

		private void OnPopupScaleDownComplete()
		{
			if (isLoginSuccess)
			{
				alvoFenLeaderboardPopup.ShowPopup();
			}
			else
			{
				alvoFenLoginErrorMessagePopup.ShowPopup();
			}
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

		private void OnAlvoFenLogin(bool success)
		{
			isLoginSuccess = success;

			if (isLoginSuccess)
			{
				ATInternetManager.Instance.SetPage("RalneLin::Mon_Ludo::Mon Ludo Login");
			}
			else
			{
				ATInternetManager.Instance.SetPage("RalneLin::Errors::Mon Ludo login fail");
			}

			HidePopup();
		}
	}
}
