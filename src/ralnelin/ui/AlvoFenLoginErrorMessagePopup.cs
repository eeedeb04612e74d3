/*
 * Modal popup for login errors. Showing it turns on the modal sheet and scales the panel and Yes
 * button up from zero. Hiding it turns the sheet off and scales the panel down. Yes and No invoke
 * their optional events, then hide the popup.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class AlvoFenLoginErrorMessagePopup : UIPopup
	{
		public GameObject popup;
		public GameObject modalSheet;
		public GameObject yesButton;

		protected override void Show(bool show)
		{
			if (show)
			{
				modalSheet.SetActive(true);

				// Zero scale is the starting point for the ScaleUp tweens.
				popup.transform.localScale = new Vector3(0f, 0f, 1f);
				yesButton.transform.localScale = new Vector3(0f, 0f, 1f);

				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, popup);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, yesButton);
			}
			else
			{
				modalSheet.SetActive(false);

				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleDown", true, popup);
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
	}
}
