// Stand-in of the LWF (GREE) Flash-animation runtime and its NGUI widget: LWFObject remembers which movie it was
// asked to play and from where; UILWFObject is a plain renderer widget holding one.
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	public string currentMovie { get; private set; }
	public string currentLabel { get; private set; }
	public int currentFrame { get; private set; }

	public void GotoAndPlayMovie(string instanceName, string label, bool immortal = false)
	{
		currentMovie = instanceName;
		currentLabel = label;
		currentFrame = 0;
	}

	public void GotoAndPlayMovie(string instanceName, int frameNo, bool immortal = false)
	{
		currentMovie = instanceName;
		currentLabel = null;
		currentFrame = frameNo;
	}
}

public class UILWFObject : UIWidget
{
	/// <summary>The LWFObject on this object, added on first use.</summary>
	public LWFObject lwfObject
	{
		get
		{
			LWFObject lwf = GetComponent<LWFObject>();
			if (lwf == null) lwf = gameObject.AddComponent<LWFObject>();
			return lwf;
		}
	}
}
