/*
 * Shows a message popup with a modal sheet behind it. The popup and the optional OK button scale
 * up from zero. A click fires OnYesEvent and then hides the popup.
 */
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui {
	public class ResponseMessagePopup : UIPopup {
		public GameObject popup;
		public GameObject modalSheet;
		public GameObject okayButton;

		protected override void Show (bool show) {
			if(show){
				modalSheet.SetActive(true);
				popup.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, popup);

				// The OK button is optional, so a message without one still scales up and can be
				// hidden.
				if(okayButton != null) {
					okayButton.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
					TweenUtil.PlayiTweenEvent ("ScaleUp", true, okayButton);
				}
			}else{
				modalSheet.SetActive(false);
				TweenUtil.PlayiTweenEvent ("ScaleDown", true, popup);
			}
		}

		private void OnClickYesButton () {
			if(OnYesEvent != null) 
				OnYesEvent();
			HidePopup();
		}

		private void OnPopupScaleDownFinished () {
		}
	}
}
