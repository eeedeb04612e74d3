/*
 * Drives a chain-count label with its fade and move tweens and an LWF effect; Reset replays them,
 * and OnFadeOutCompleted either deactivates the object for pooling or destroys it, as BIsUsePool
 * says.
 */
using UnityEngine;

public class ChainText : MonoBehaviour {
	
	public UILWFObject lwfEffect;
	public TweenAlpha tweenerText_alpha;
	public TweenPosition tweenerText_position;
    public UILabel textChain;

	bool bIsUsePool;
	public bool BIsUsePool {
		get {
			return bIsUsePool;
		}
		set {
			bIsUsePool = value;
		}
	}
	
	void Awake()
	{
		
	}
	/// <summary>
	/// Shows the count with up to two decimals, e.g. 12.5 gives "Chain 12.5" when the language is
	/// English.
	/// </summary>
	public void SetText(float chaincount)
	{
		Text = ( MainApp.ApplicationLanguage == LANGUAGE.English ? 
                "Chain" : 
                "Chaîne" ) +
			" " + chaincount.ToString("0.##");
	}
	public string Text
    {
		get {
            return textChain.text;
        }
		set {
            textChain.text = value;
        }
    }
    
	public void Reset()
	{
		tweenerText_alpha.enabled=true;
		tweenerText_alpha.Reset();
		
		tweenerText_position.enabled=true;
		tweenerText_position.Reset();
    	
		// The effect replays from frame 0 only when its LWF object exists, so Reset can be called
		// before the object is set.
		if (lwfEffect.lwfObject!=null)
		{
			lwfEffect.lwfObject.GotoAndPlayMovie("animation",0,false);
		}
	}
    
	void OnFadeOutCompleted()
	{
		if (bIsUsePool)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
