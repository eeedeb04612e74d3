// Stand-in of NGUI 2.x's tweens: IgnoreTimeScale (real-time delta), UITweener (runs over duration in game time,
// or real time when ignoreTimeScale, then tells eventReceiver) and TweenPosition, TweenScale, TweenAlpha.
// TweenName is this project's own addition to UITweener: the name TweenUtil looks tweens up by.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float lastTime;
	float delta;

	public float realTimeDelta { get { return delta; } }

	protected virtual void OnEnable()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	/// <summary>Stores and returns the real time since the last call (or since enabled).</summary>
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		delta = Mathf.Max(0f, now - lastTime);
		lastTime = now;
		return delta;
	}
}

public abstract class UITweener : IgnoreTimeScale
{
	public string TweenName = "";
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	float direction = 1f;
	float waited;

	/// <summary>Runs on from where the tween is, towards to (forward) or from.</summary>
	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction, delay included.</summary>
	public void Reset()
	{
		factor = direction > 0f ? 0f : 1f;
		waited = 0f;
		OnUpdate(factor);
	}

	/// <summary>Plays the other way; a tween at its start plays forward.</summary>
	public void Toggle()
	{
		Play(factor <= 0f || direction < 0f);
	}

	void Update()
	{
		float dt = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		if (waited < delay)
		{
			waited += dt;
			return;
		}
		factor = duration > 0f ? Mathf.Clamp01(factor + direction * dt / duration) : (direction > 0f ? 1f : 0f);
		OnUpdate(factor);
		if (direction > 0f ? factor < 1f : factor > 0f) return;
		enabled = false;
		waited = 0f;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Sets the target at the factor, 0 (from) to 1 (to).</summary>
	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Transform cachedTransform { get { return transform; } }

	protected override void OnUpdate(float factor)
	{
		cachedTransform.localPosition = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>Sets the alpha of the object's widget, or else of its panel.</summary>
	protected override void OnUpdate(float factor)
	{
		float a = from + (to - from) * factor;
		UIWidget widget = GetComponent<UIWidget>();
		UIPanel panel = GetComponent<UIPanel>();
		if (widget != null) widget.alpha = a;
		else if (panel != null) panel.alpha = a;
	}
}
