/*
 * Sends this button's passwordNumber to the linked keypad on each click.
 */
using UnityEngine;

public class PasswordDeviceButton : MonoBehaviour {

	public PasswordDevice passwordDevice;
	public int passwordNumber;
	
	void OnClick()
	{
		passwordDevice.InputPassword(passwordNumber);
	}
}
