/*
 * On click sends message to target using the default require-receiver option.
 */
using UnityEngine;

public class UIButtonSendMessage : MonoBehaviour {
	
	public GameObject	target;
	public string		message;
	
	void OnClick () {
		target.SendMessage(message);
	}
}
