/*
 * Asks the player to confirm a restore. Showing it hides the options popup, so the two are never
 * up at once. Yes fires OnYesEvent and No fires OnNoEvent, and each sets a flag before hiding.
 * When the scale-down completes, a No sends the player back to the options popup.
 */
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui {
	public class RestoreConfirmationPopup : UIPopup {
		public GameObject popup;
		public GameObject modalSheet;
		public OptionScreenPopup optionScreenPopup;
		public GameObject yesButton;
		public GameObject noButton;
		
		private bool clickedRestoreButton = false;
		private bool clickedCancelButton = false;

		protected override void Show (bool show) {
			if(show){
				// The options popup is hidden as this one opens. Its Restore flag has already been
				// consumed by its own scale-down handler.
				optionScreenPopup.HidePopup();
				modalSheet.SetActive(true);
				popup.transform.localScale = new Vector3(0, 0, 1);
				yesButton.transform.localScale = new Vector3(0, 0, 1);
				noButton.transform.localScale = new Vector3(0, 0, 1);
				
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, popup);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, yesButton);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, noButton);
			}else{
				modalSheet.SetActive(false);
				TweenUtil.PlayiTweenEvent ("ScaleDown", true, popup);
			}
		}

		private void OnPopupScaleDownComplete () {
			if(clickedRestoreButton) {
				clickedRestoreButton = false;
				//Let the actual restore go
			}

			// After a cancel, the options popup reopens only once this popup has finished scaling
			// down.
			if(clickedCancelButton) {
				clickedCancelButton = false;
				optionScreenPopup.ShowPopup();
			}
		}

		private void OnClickedYesButton () {
			if(OnYesEvent != null)
				OnYesEvent();
			clickedRestoreButton = true;
			HidePopup();
		}

		private void OnClickedNoButton () {
			if(OnNoEvent != null)
				OnNoEvent();
			clickedCancelButton = true;
			HidePopup();
		}
	}
}
