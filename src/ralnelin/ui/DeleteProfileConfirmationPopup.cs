/*
 * Confirmation popup for deleting the profile. Showing it hides the options popup and scales this
 * panel and its buttons up. Yes deletes the profile through the main menu controller. No sets a
 * flag so the options popup reopens once the scale-down finishes.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class DeleteProfileConfirmationPopup : UIPopup
	{
		public GameObject popup;
		public GameObject modalSheet;
		public OptionScreenPopup optionScreenPopup;
		public GameObject yesButton;
		public GameObject noButton;
		public MainMenuController mainMenuController;
		
		/// <summary>
		/// Reset after use so a later close through Yes does not reopen the options screen.
		/// </summary>
		private bool clickedCancelButton = false;
		
		protected override void Show (bool show)
		{
			if(show)
			{
				optionScreenPopup.HidePopup();

				modalSheet.SetActive(true);
				
				popup.transform.localScale = new Vector3(0f, 0f, 1f);
				yesButton.transform.localScale = new Vector3(0f, 0f, 1f);
				noButton.transform.localScale = new Vector3(0f, 0f, 1f);
				
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, popup);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, yesButton);
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleUp", true, noButton);	
			}
			else
			{
				modalSheet.SetActive(false);
				
				ralnelin.util.TweenUtil.PlayiTweenEvent("ScaleDown", true, popup);
			}
		}
		
		private void OnPopupScaleDownComplete()
		{
			if (clickedCancelButton)
			{
				clickedCancelButton = false;
				
				optionScreenPopup.ShowPopup();
			}
		}
		
		private void OnClickedYesButton()
		{
			if (OnYesEvent != null)
			{
				OnYesEvent();
			}
			
			// Deletion runs at once, before the hide animation starts.
			mainMenuController.DeleteProfile();
			
			HidePopup();
		}
		
		private void OnClickedNoButton()
		{
			if (OnNoEvent != null)
			{
				OnNoEvent();
			}
			
			clickedCancelButton = true;
			
			HidePopup();
		}
	}
}
