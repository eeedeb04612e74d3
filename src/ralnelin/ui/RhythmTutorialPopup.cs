/*
 * Asks whether to play the rhythm game tutorial. Yes and No only record the choice and hide the
 * popup. The matching OnYesEvent or OnNoEvent fires in OnPopupScaleDownFinished, after the popup
 * has gone. A click on the modal sheet fires OnCancleEvent at once and clears the choice, so
 * neither event follows.
 */
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui {
	public class RhythmTutorialPopup : UIPopup {
		public GameObject Popup;
		public GameObject ModalSheet;
		public GameObject YesButton;
		public GameObject NoButton;

		/// <summary>
		/// This is true only after Yes or No, and it tells the scale-down handler that a choice
		/// must be reported.
		/// </summary>
		private bool playRhythmGameTutorial = false;
		private bool clickedYesButton = false;

		private void Start () {
			// Unlike the popup itself, Show does not zero the buttons, so they are zeroed here and
			// again after each hide.
			YesButton.transform.localScale = new Vector3(0, 0, 1);
			NoButton.transform.localScale = new Vector3(0, 0, 1);
		}

		protected override void Show (bool show) {
			if(show){
				ModalSheet.SetActive(true);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, Popup);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, YesButton);
				TweenUtil.PlayiTweenEvent ("ScaleUp", true, NoButton);
			}else{
				ModalSheet.SetActive(false);
				TweenUtil.PlayiTweenEvent ("ScaleDown", true, Popup);
			}
		}

		private void OnPopupScaleDownFinished () {
			// The buttons are zeroed again so that the next ScaleUp grows them from nothing.
			YesButton.transform.localScale = new Vector3(0, 0, 1);
			NoButton.transform.localScale = new Vector3(0, 0, 1);
			
			if(playRhythmGameTutorial) {
				playRhythmGameTutorial = false;
				
				if(clickedYesButton) {
					clickedYesButton = false;
					if(OnYesEvent != null)
						OnYesEvent();
				} else {
					if(OnNoEvent != null)
						OnNoEvent();
				}
			}
		}

		private void OnClickedYesButton () {
			playRhythmGameTutorial = true;
			clickedYesButton = true;
			HidePopup();
		}

		private void OnClickedNoButton () {
			playRhythmGameTutorial = true;
			clickedYesButton = false;
			HidePopup();
		}

		private void OnClickedModalSheet () {
			if(OnCancleEvent != null)
				OnCancleEvent();
			// Clearing the choice here means the coming scale-down fires neither OnYesEvent nor
			// OnNoEvent.
			playRhythmGameTutorial = false;
			clickedYesButton = false;
			HidePopup();
		}
	}
}
