/*
 * Turns press and release on this object into a SendMessage to this object's own components, the
 * playing of a matching iTweenEvent, or both, each chosen by a name set in the inspector; an empty
 * name skips that action.
 */
using UnityEngine;

public class UIButtonEventCall : MonoBehaviour {

	public string OnPressName;
	public string OnReleaseName;
	
	public string OnTweenEventPressName;
	public string OnTweenEventReleaseName;
	
	/// <summary>
	/// Filled once in Start, so SendMessageTweenEvent cannot find iTweenEvents that are added
	/// later.
	/// </summary>
	private iTweenEvent[] tweenEvents;
	
	void Start () {
		tweenEvents = GetComponents<iTweenEvent>();
	}

	void OnPress(bool bIsPress) {
		if (!this.enabled) return;
		if (bIsPress)
		{
			if (!string.IsNullOrEmpty(OnPressName))
			{
				SendMessage(OnPressName, SendMessageOptions.DontRequireReceiver);
			}
			
			if (!string.IsNullOrEmpty(OnTweenEventPressName))
			{
				SendMessageTweenEvent(OnTweenEventPressName);
			}
		}
		else
		{
			if (!string.IsNullOrEmpty(OnReleaseName))
			{
				SendMessage(OnReleaseName, SendMessageOptions.DontRequireReceiver);
			}
			
			if (!string.IsNullOrEmpty(OnTweenEventReleaseName))
			{
				SendMessageTweenEvent(OnTweenEventReleaseName);
			}
		}
	}
	
	void SendMessageTweenEvent(string tweenName)
	{
		iTweenEvent tweenEvent = null;
		// The first exact name match wins; if nothing matches, nothing plays.
		for (int i = 0, iLen = tweenEvents.Length; i < iLen; i++)
		{
			if (tweenEvents[i].tweenName.CompareTo(tweenName) == 0)
			{
				tweenEvent = tweenEvents[i];
				break;
			}
		}
		
		if (tweenEvent != null)
		{
			tweenEvent.Play();
		}
	}
}
