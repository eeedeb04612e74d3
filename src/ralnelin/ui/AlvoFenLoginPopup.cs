/*
 * Modal login form. Yes records the choice and hides the popup; only when the scale-down finishes
 * does it log in with the typed credentials, show the loading popup and record an analytics click.
 * Whichever button closed it, both fields are cleared after the scale-down. Register opens a
 * website.
 */
using UnityEngine;
using ralnelin.data;

namespace ralnelin.ui
{
	public class AlvoFenLoginPopup : UIPopup
	{
		public GameObject popup;
		public GameObject modalSheet;
		public GameObject yesButton;
		public GameObject backButton;
		public GameObject registerButton;
		public UIInput usernameInput;
		public UIInput passwordInput;
		public AlvoFenLoginLoadingPopup alvoFenLoginLoadingPopup;

		/// <summary>
		/// Set by the Yes and No handlers before hiding and read after the scale-down, so it
		/// carries the choice across the animation.
		/// </summary>
		private bool clickedYesButton = false;

		protected override void Show(bool show)
		{
			if (show)
			{
				modalSheet.SetActive(true);

				// All four elements start at zero scale so the ScaleUp tweens grow them in.
				popup.transform.localScale = new Vector3(0f, 0f, 1f);
				yesButton.transform.localScale = new Vector3(0f, 0f, 1f);
				backButton.transform.localScale = new Vector3(0f, 0f, 1f);
				registerButton.transform.localScale = new Vector3(0f, 0f, 1f);
				
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, popup);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, yesButton);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, backButton);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, registerButton);
			}
			else
			{
				modalSheet.SetActive(false);

				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleDown", true, popup);
			}
		}

		private void OnPopupScaleDownComplete()
		{
			if (clickedYesButton)
			{
				// The inputs are read here before ResetUserInputs clears them below; reversing the
				// order would log in with empty fields.
				AlvoFenHub.Instance.Login(usernameInput.text, passwordInput.text);

				this.alvoFenLoginLoadingPopup.ShowPopup();

				ATInternetManager.Instance.SetClick("Mon_Ludo::OK Connection");
			}

			ResetUserInputs();
		}

		private void OnClickedYesButton()
		{
			this.clickedYesButton = true;
			
			if (OnYesEvent != null)
			{
				OnYesEvent();
			}
			
			HidePopup();
		}
		
		private void OnClickedNoButton()
		{
			this.clickedYesButton = false;
			
			if (OnNoEvent != null)
			{
				OnNoEvent();
			}
			
			HidePopup();
		}

		private void OnClickedRegisterButton()
		{
			Application.OpenURL("http://www.mon-ludo.fr/");
		}

		private void ResetUserInputs()
		{
			this.usernameInput.text = string.Empty;
			this.passwordInput.text = string.Empty;
		}
	}
}
