/*
 * Tutorial popup. Yes sets a flag and hides the popup, and OnYesEvent fires only after the
 * scale-down finishes. Tapping the modal sheet fires OnCancleEvent at once and hides without
 * firing Yes. The Yes button is put back to zero scale after each hide, so each show scales it up
 * again.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class KaraokeTutorialPopup : UIPopup
	{
		public GameObject Popup;
		public GameObject ModalSheet;
		public GameObject YesButton;
		private bool clickedYesButton = false;

		void Start()
		{
			this.YesButton.transform.localScale = new Vector3(0f, 0f, 1f);
		}

		protected override void Show (bool show)
		{
			if(show)
			{
				this.ModalSheet.SetActive(true);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, Popup);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, YesButton);
			}
			else
			{
				this.ModalSheet.SetActive(false);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleDown", true, Popup);
			}
		}
		
		private void OnPopupScaleDownFinished()
		{
			if (this.clickedYesButton)
			{
				// Cleared before firing so a later close without Yes does not fire it again.
				this.clickedYesButton = false;
				
				if (OnYesEvent != null)
				{
					OnYesEvent();
				}
			}

			this.YesButton.transform.localScale = new Vector3(0f, 0f, 1f);
		}
		
		private void OnClickedYesButton()
		{
			this.clickedYesButton = true;
			
			HidePopup();
		}
		
		private void OnClickedModalSheet()
		{
			if (OnCancleEvent != null)
			{
				OnCancleEvent();
			}
			
			this.clickedYesButton = false;
			
			HidePopup();
		}
	}
}
