/*
 * Sets the quality anti-aliasing level from the Inspector's AALevel on Awake and again after each
 * scene load, using one object kept across loads.
 */
using UnityEngine;

public class AAPicker : MonoBehaviour
{
	#region Inspector
	public int iPhone_;
	public int iPhone3G_;
	public int iPhone3GS_;
	public int iPhone4_;
	public int iPhone4S_ = 2;
	public int iPhone5_ = 8;
	public int iPodTouch1Gen_;
	public int iPodTouch2Gen_;
	public int iPodTouch3Gen_;
	public int iPodTouch4Gen_;
	public int iPodTouch5Gen_ = 8;
	public int iPad1Gen_;
	public int iPad2Gen_ = 8;
    public int iPad3Gen_ = 8;
	public int Unknown_ = 8;
	public int AALevel;
	#endregion
	
	#region MonoBehaviour functions
	void Awake ()
	{
		// Keeps this object through scene loads, so OnLevelWasLoaded can reapply the level each
		// time.
		DontDestroyOnLoad (this.gameObject);
		SetAA ();
	}

	private void SetAA ()
	{
		QualitySettings.antiAliasing = AALevel;
	}
	void OnLevelWasLoaded ()
	{
		SetAA ();
	}
	
	#endregion
}
