using UnityEngine;

/// <summary>
/// Send key of the keypad; it is greyed and disabled until all digits are entered.
/// </summary>
public class PasswordDeviceSendButton : MonoBehaviour {

	public PasswordDevice passwordDevice;
	public UISprite currentSprite;
	
	private UIImageButton imageButton;
	public Color enableColor = Color.white;
	public Color disableColor = Color.gray;
	
	private void Awake()
	{
		imageButton = GetComponent<UIImageButton>();
	}
	public void SetEnable(bool bIsEnable)
	{
		// The keypad may call this before this button's Awake, so the button is looked up here too.
		if(imageButton == null) imageButton = GetComponent<UIImageButton>();
		// The colour change is applied as well, since the sprite tint is set separately from the
		// button state.
		imageButton.isEnabled = bIsEnable;
		currentSprite.color = (bIsEnable) ? enableColor : disableColor;
	}
	
	void OnClick()
	{
		passwordDevice.Send();
	}
}
