/*
 * After the first frame ends, sets this panel's clip width to refWidth's x scale and keeps the
 * other three clip values, then resets the draggable panel's scroll position.
 */
using UnityEngine;
using System.Collections;

public class UIAutoResetDragable : MonoBehaviour {
	
	public Transform refWidth;
	
	private UIDraggablePanel dragblePanel;
	private UIPanel panel;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(WaitForReset());
	}
	
	IEnumerator WaitForReset() {
		yield return new WaitForEndOfFrame();
		
		panel = GetComponent<UIPanel>();
		panel.clipRange = new Vector4(
			panel.clipRange.x,
			panel.clipRange.y,
			refWidth.localScale.x,
			panel.clipRange.w);
		
		dragblePanel = GetComponent<UIDraggablePanel>();
		dragblePanel.ResetPosition();
	}
	
	
}
