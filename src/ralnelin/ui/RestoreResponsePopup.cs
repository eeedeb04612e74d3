/*
 * Shows the result of a restore with a single button. The button fires OnYesEvent and hides the
 * popup, and the modal sheet is switched off as the popup scales down.
 */
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui {
	public class RestoreResponsePopup : UIPopup {
		public GameObject popup;
		public GameObject modalSheet;
		public GameObject yesButton;

		protected override void Show (bool show) {
			if(show){
				modalSheet.SetActive(true);
				popup.transform.localScale = new Vector3(0, 0, 1);
				// The button is reset to zero scale on every show so that ScaleUp always grows it
				// from nothing.
				yesButton.transform.localScale = new Vector3(0, 0, 1);
				
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, popup);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, yesButton);
			}else{
				modalSheet.SetActive(false);
				TweenUtil.PlayiTweenEvent ("ScaleDown", true, popup);
			}
		}

		private void OnPopupScaleDownComplete () {
		}

		private void OnClickedYesButton () {
			if(OnYesEvent != null)
				OnYesEvent();
			HidePopup();
		}
	}
}
