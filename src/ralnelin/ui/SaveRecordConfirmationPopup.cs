/*
 * Asks whether to save the karaoke record. Yes and No each fire their event and then hide the
 * popup. Once the scale-down finishes, the modal sheet is switched off, and after a Yes the score
 * scene manager saves the record. Unlike the other popups, this one keeps the modal sheet up until
 * the animation ends.
 */
using UnityEngine;
using ralnelin.scene;
using ralnelin.util;

namespace ralnelin.ui {
	public class SaveRecordConfirmationPopup : UIPopup {
		public GameObject popup;
		public GameObject modalSheet;
		public GameObject yesButton;
		public GameObject noButton;
		public ScoreSceneManager scoreSceneManager;

		/// <summary>
		/// This flag is read after the hide animation, so the save runs only after the popup has
		/// gone.
		/// </summary>
		private bool isClickYesButton;

		protected override void Show (bool show) {
			if(show){
				modalSheet.SetActive(true);
				popup.transform.localScale = new Vector3(0, 0, 1);
				yesButton.transform.localScale = new Vector3(0, 0, 1);
				noButton.transform.localScale = new Vector3(0, 0, 1);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, popup);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, yesButton);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, noButton);
			}else{
				TweenUtil.PlayiTweenEvent ("ScaleDown", true, popup);
			}
		}

		public void OnClickNoButton () {
			isClickYesButton = false;
			if(OnNoEvent != null)
				OnNoEvent();
			HidePopup();
		}

		public void OnClickYesButton () {
			isClickYesButton = true;
			if(OnYesEvent != null)
				OnYesEvent();
			HidePopup();
		}

		private void OnPopupScaleDownFinished () {
			// The sheet stays active throughout the scale-down and blocks input until the save is
			// triggered.
			modalSheet.SetActive(false);
			if(isClickYesButton) {
				scoreSceneManager.SaveKaraokeRecord();
			}
		}
	}
}
