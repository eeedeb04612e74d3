/*
 * A yes/no confirm popup with a modal sheet. The chosen answer is only recorded when a button is
 * clicked, and the matching OnYesEvent or OnNoEvent fires after the popup's scale-down finishes. A
 * tap on the sheet fires OnCancleEvent at once and clears the recorded choice, so the finish fires
 * nothing.
 */
using UnityEngine;
using ralnelin.util;

public class PurchaseConfirmPopup : ralnelin.UIPopup {

	public GameObject Popup;
	public GameObject ModalSheet;
	public GameObject YesButton;
	public GameObject NoButton;
	
	private bool playPurchaseConfirm;
	private bool clickedYesButton;
	
	void Start () {
		// Buttons start at zero scale, so they stay invisible until the ScaleUp tween grows them.
		YesButton.transform.localScale = new Vector3(0,0,1);
		NoButton.transform.localScale = new Vector3(0,0,1);
	}
	
	protected override void Show (bool show)
	{
		if(show)
		{
			ModalSheet.SetActive(true);
			TweenUtil.PlayiTweenEvent("ScaleUp",true,Popup);
			TweenUtil.PlayiTweenEvent("ScaleUp",true,YesButton);
			TweenUtil.PlayiTweenEvent("ScaleUp",true,NoButton);
		}
		else
		{
			ModalSheet.SetActive(false);
			// Only the popup scales down, and the buttons are reset to zero scale when that
			// finishes.
			TweenUtil.PlayiTweenEvent("ScaleDown",true,Popup);
		}
	}
	
	void OnPopupScaleDownFinished()
	{
		YesButton.transform.localScale = new Vector3(0,0,1);
		NoButton.transform.localScale = new Vector3(0,0,1);
	
		// The flag is cleared first, so each recorded choice raises one event at most.
		if(playPurchaseConfirm)
		{
			playPurchaseConfirm = false;
			
			if(clickedYesButton)
			{
				clickedYesButton = false;
				if(OnYesEvent!=null)
					OnYesEvent();
			}
			else
			{
				if(OnNoEvent!=null)
					OnNoEvent();
			}
		}
	}
	
	void OnClickedYesButton()
	{
		playPurchaseConfirm=true;
		clickedYesButton=true;
		HidePopup();
	}
	
	void OnClickedNoButton()
	{
		playPurchaseConfirm=true;
		clickedYesButton=false;
		HidePopup();
	}
	
	void OnClickedModalSheet()
	{
		if(OnCancleEvent!=null)
			OnCancleEvent();
	
		playPurchaseConfirm = false;
		clickedYesButton=false;
		HidePopup();
	}
}
