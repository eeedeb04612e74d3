/*
 * On click sends message to every active object carrying targetsTag, searching again on each
 * click.
 */
using UnityEngine;

public class UIButtonSendMessageToObjectsTagged : MonoBehaviour {
	
	public string targetsTag;
	public string message;
	
	void OnClick () {
		
		GameObject[] targets = GameObject.FindGameObjectsWithTag( targetsTag );
		
		foreach( GameObject go in targets )
		{
			go.SendMessage(message );
		}
		
	}
}
