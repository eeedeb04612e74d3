using System;
using System.Collections.Generic;
using UnityEngine;
using ralnelin.template;

/// <summary>
/// Plays the countdown: its audio, and each texture of the list once the audio reaches that
/// texture's time. Calls OnCountdownFinish when the audio ends. Starts by itself when
/// playAutomatically is set; otherwise Play starts it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CountDownController : MonoBehaviour
{
	public Action OnCountdownFinish;
	public bool playAutomatically;
	public UITexture countDownTexture;
	public List<CountDownTextureInfo> countDownTextureInfos = new List<CountDownTextureInfo>();

	private bool isPlaying;
	private int nextTextureIndex;

	/// <summary>
	/// Seconds, the length of the countdown audio.
	/// </summary>
	public float CountDownLength
	{
		get { return audio.clip != null ? audio.clip.length : 0f; }
	}

	void Start()
	{
		if (playAutomatically)
			Play();
	}

	public void Play()
	{
		nextTextureIndex = 0;
		isPlaying = true;
		audio.Play();
	}

	void Update()
	{
		if (!isPlaying)
			return;

		// After the audio ends, every texture still due is shown before the finish.
		float audioTime = audio.isPlaying ? audio.time : CountDownLength;
		while (nextTextureIndex < countDownTextureInfos.Count && countDownTextureInfos[nextTextureIndex].audioTimeToShowThisTexture <= audioTime)
		{
			countDownTexture.mainTexture = Resources.Load<Texture2D>(countDownTextureInfos[nextTextureIndex].textureResourcePath);
			nextTextureIndex++;
		}

		if (!audio.isPlaying)
		{
			isPlaying = false;
			countDownTexture.mainTexture = null;
			if (OnCountdownFinish != null)
				OnCountdownFinish();
		}
	}
}
