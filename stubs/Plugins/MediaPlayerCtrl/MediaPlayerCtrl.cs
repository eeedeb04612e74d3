// Stand-in of the MediaPlayerCtrl video player component: nothing is decoded. A loaded movie becomes
// ready on a following frame; while playing, its time advances with game time and is reported each
// frame. A movie has no length here, so it plays until stopped or paused.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public Action onMovieReadyEvent;
	public Action<float> onMovieUpdateEvent;
	public bool m_bLoop;
	public bool m_bAutoPlay = true;

	string url;
	int loadFrame = -1;
	bool ready;
	bool playing;
	float movieTime;
	Texture2D videoTexture;

	public void Load(string movieUrl)
	{
		Debug.Log("MediaPlayerCtrl: load " + movieUrl);
		url = movieUrl;
		loadFrame = Time.frameCount;
		ready = false;
		playing = false;
		movieTime = 0f;
	}

	public void Play() { playing = true; }

	public void Pause() { playing = false; }

	public void Stop()
	{
		playing = false;
		movieTime = 0f;
	}

	/// <summary>The video frame: a blank texture.</summary>
	public Texture2D GetVideoTexture()
	{
		if (videoTexture == null) videoTexture = new Texture2D(2, 2);
		return videoTexture;
	}

	void Update()
	{
		if (url != null && !ready && Time.frameCount > loadFrame)
		{
			ready = true;
			if (m_bAutoPlay) playing = true;
			if (onMovieReadyEvent != null) onMovieReadyEvent();
		}
		if (ready && playing)
		{
			movieTime += Time.deltaTime;
			if (onMovieUpdateEvent != null) onMovieUpdateEvent(movieTime);
		}
	}
}
