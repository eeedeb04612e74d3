using UnityEngine;

public class UILWFEnable : MonoBehaviour {
	
	public float delay;
	
	private float currentDelay;
	
	
	private UILWFObject lwfObject;
	
	// Use this for initialization
	void Start () {
		currentDelay = 0;
		
		lwfObject = GetComponent<UILWFObject>();
		// The LWF object stays disabled until more than delay seconds pass, then this helper
		// removes itself so the switch happens once.
		lwfObject.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		currentDelay += Time.deltaTime;
		
		if(currentDelay > delay)
		{
			lwfObject.enabled = true;
			Destroy(this);
		}
	}
}
