/*
 * Once at start, scales this object uniformly when the screen is wider than the design aspect
 * ratio.
 */
using UnityEngine;

public class UILWFStretch : MonoBehaviour {
	
	public enum StretchType
	{
		Horizontal, 
	}
	
	public StretchType stretchType;
	
	public float	DesignWidth;
	public float	DesignHeight;

	// Use this for initialization
	void Start () 
	{
		if(stretchType == StretchType.Horizontal)
		{
			float designRatio = DesignWidth / DesignHeight;
			float screenRatio = (float)Screen.width / (float)Screen.height;
			
			if( screenRatio > designRatio )
			{
				// For example, a 1024x768 design (ratio 1.333) on a 1920x1080 screen (ratio 1.778)
				// gives a scale of 1.333 on x and y, while z is kept.
				float scaleRatio = screenRatio / designRatio;
				transform.localScale = new Vector3(scaleRatio,scaleRatio,transform.localScale.z);
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
