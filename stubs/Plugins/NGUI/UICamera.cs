// Stand-in of NGUI 2.x's input side: UICamera (hoveredObject, and Click/Press for the host to touch an object
// with), UIButtonMessage, UIImageButton, UISlider, UIInput, Localization and UILocalize.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The object being touched; null again once the touch is released.</summary>
	public static GameObject hoveredObject;

	/// <summary>Host API: a tap on go, when it is active and its collider (if any) enabled: OnPress(true),
	/// OnPress(false), then OnClick.</summary>
	public static void Click(GameObject go)
	{
		if (!Touchable(go)) return;
		hoveredObject = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		hoveredObject = null;
	}

	/// <summary>Host API: the press (when go can be touched) or the release of go alone, without a click.</summary>
	public static void Press(GameObject go, bool pressed)
	{
		if (pressed && !Touchable(go)) return;
		hoveredObject = go;
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		if (!pressed) hoveredObject = null;
	}

	static bool Touchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIImageButton : MonoBehaviour
{
	/// <summary>Whether the button's collider takes touches.</summary>
	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c != null && c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
}

public class UISlider : IgnoreTimeScale
{
	public delegate void OnValueChange(float val);

	public OnValueChange onValueChange;
	[SerializeField] float rawValue = 1f;

	/// <summary>0 to 1; a change is reported through onValueChange.</summary>
	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == rawValue) return;
			rawValue = v;
			if (onValueChange != null) onValueChange(v);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public string text = "";
}

public class Localization : MonoBehaviour
{
	public string currentLanguage;
}

public class UILocalize : MonoBehaviour
{
	public string key;

	/// <summary>Shows the key as the text of the object's label (no dictionary here).</summary>
	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = key;
	}
}
