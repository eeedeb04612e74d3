// Stand-in of the iTween Visual Editor's iTweenEvent: Play moves the object's local position and/or scale to
// Values["position"] / Values["scale"] over Values["time"] seconds of game time after Values["delay"], then sends
// Values["oncomplete"] to Values["oncompletetarget"] (its own object by default).
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	/// <summary>One serialized value: position and scale use vector, time and delay number, oncompletetarget
	/// target, the others text.</summary>
#pragma warning disable 0649
	[Serializable]
	class Entry
	{
		public string key;
		public Vector3 vector;
		public float number;
		public string text;
		public GameObject target;
	}
#pragma warning restore 0649

	public string tweenName = "";
	[SerializeField] Entry[] values = new Entry[0];
	Dictionary<string, object> table;
	bool running;
	bool begun;
	float waited;
	float elapsed;
	Vector3 startPosition;
	Vector3 startScale;

	public Dictionary<string, object> Values
	{
		get
		{
			if (table == null)
			{
				table = new Dictionary<string, object>();
				foreach (Entry e in values) table[e.key] = Unpack(e);
			}
			return table;
		}
	}

	static object Unpack(Entry e)
	{
		switch (e.key)
		{
			case "position":
			case "scale":
				return e.vector;
			case "time":
			case "delay":
				return e.number;
			case "oncompletetarget":
				return e.target;
			default:
				return e.text;
		}
	}

	public void Play()
	{
		running = true;
		begun = false;
		waited = 0f;
		elapsed = 0f;
	}

	/// <summary>Halts the tween where it is, without the oncomplete callback.</summary>
	public void Stop()
	{
		running = false;
	}

	float Number(string key)
	{
		object v;
		return Values.TryGetValue(key, out v) && v != null ? Convert.ToSingle(v) : 0f;
	}

	void Update()
	{
		if (!running) return;
		if (waited < Number("delay"))
		{
			waited += Time.deltaTime;
			return;
		}
		if (!begun)
		{
			begun = true;
			startPosition = transform.localPosition;
			startScale = transform.localScale;
		}
		elapsed += Time.deltaTime;
		float time = Number("time");
		float f = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		object v;
		if (Values.TryGetValue("position", out v)) transform.localPosition = startPosition + ((Vector3)v - startPosition) * f;
		if (Values.TryGetValue("scale", out v)) transform.localScale = startScale + ((Vector3)v - startScale) * f;
		if (f < 1f) return;
		running = false;
		object method, target;
		if (!Values.TryGetValue("oncomplete", out method) || string.IsNullOrEmpty(method as string)) return;
		GameObject receiver = Values.TryGetValue("oncompletetarget", out target) && target as GameObject != null ? (GameObject)target : gameObject;
		receiver.SendMessage((string)method, SendMessageOptions.DontRequireReceiver);
	}
}
