/*
 * A keypad popup that collects one digit per slot in passwordDigitInfo and shows each digit as a
 * sprite. On send, it passes the digits as one int to OnReturnPassword. bIsShow blocks input and
 * closing while the keypad is hidden, and keeps the open and close tween toggles paired. Each
 * close, whether by send or by the modal sheet, clears the entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PASSWORDDIGIT_INFO
{
	public UISprite passwordItemSprite;
}

[Serializable]
public class PASSWORD_INFO
{
	public int passwordNumber;
	/// <summary>
	/// Sprite name shown in a slot when this digit is entered.
	/// </summary>
	public string passwordItemSpriteName;
}

public class PasswordDevice : ralnelin.UIPopup {

	public Action<int> OnReturnPassword;
	
	public PASSWORDDIGIT_INFO[] passwordDigitInfo;
	public PASSWORD_INFO[] passwordInfo;
	public PasswordDeviceSendButton sendButton;
	
	public UITweener[] tweenDevice;
	public UITweener tweenBG;
	
	private List<int> passwordList;
	private bool bIsShow;
	
	/// <summary>
	/// The list must exist before Reset runs, because Reset clears it, hides every slot and
	/// disables the send button.
	/// </summary>
	private void Awake()
	{
		passwordList = new List<int>();
		Reset();
	}
	
	public void Send()
	{
		string password = string.Empty;
		// Digits are joined as text, so 0,4,7,2 gives "0472", which parses to 472.
		foreach(int digit in passwordList)
			password+=digit.ToString();
		
		ActionOnReturnPassword(int.Parse(password));
		
		ToggleTransition();
		bIsShow = false;
		Reset();
	}
	
	public void InputPassword(int digit)
	{
		if(!bIsShow)
			return;
		
		if(passwordList.Count>=passwordDigitInfo.Length)
			return;
		
		passwordList.Add(digit);
		
		string passwordSpriteName = string.Empty;
		foreach(PASSWORD_INFO info in passwordInfo)
		{
			if(info.passwordNumber==digit)
			{
				passwordSpriteName = info.passwordItemSpriteName;
				break;
			}
		}
	
		// With four slots, the third digit fills slot index 2. A digit with no passwordInfo match
		// gets an empty sprite name.
		passwordDigitInfo[passwordList.Count-1].passwordItemSprite.spriteName = passwordSpriteName;
		passwordDigitInfo[passwordList.Count-1].passwordItemSprite.MakePixelPerfect();
		passwordDigitInfo[passwordList.Count-1].passwordItemSprite.gameObject.SetActive(true);
		
		if(passwordList.Count>=passwordDigitInfo.Length)
			sendButton.SetEnable(true);
	}
	
	private void Reset()
	{
		passwordList.Clear();
		
		foreach(PASSWORDDIGIT_INFO info in passwordDigitInfo)
		{
			info.passwordItemSprite.gameObject.SetActive(false);
		}
		
		sendButton.SetEnable(false);
	}
	
	public void OnClickedModalSheet()
	{
		if(!bIsShow)
			return;
	
		ToggleTransition();
		bIsShow = false;
		Reset();
	}
	
	protected override void Show (bool show)
	{
		if(bIsShow)
			return;
	
		base.Show(show);
		ToggleTransition();
		bIsShow = true;
	}
	
	/// <summary>
	/// Toggle flips the tweens' direction, so calls must alternate opening and closing.
	/// </summary>
	private void ToggleTransition()
	{
		tweenBG.Toggle();
		
		for(int i=0; i<tweenDevice.Length; i++)
		{
			tweenDevice[i].Toggle();
		}
	}
	
	private void ActionOnReturnPassword(int password)
	{
		if(OnReturnPassword!=null)
			OnReturnPassword(password);
	}
}
