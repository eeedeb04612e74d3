/*
 * Plays a song clip on the required AudioSource and tracks playback with a smoothed clock that
 * advances each frame; GetCurrentTime returns this clock. When the clock drifts more than 0.1 s
 * from the audio time, it snaps back to the sample position, except while it is negative or within
 * the last 3 s of the clip. Reaching the clip length stops the song and resets the clock. A
 * negative clock acts as a lead-in: Play waits that long before starting the audio while the clock
 * counts up toward zero.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent (typeof(AudioSource))]
public class RhythmSongPlayer : MonoBehaviour {
	public event Action OnPlay;
	public event Action OnPause;
	public event Action OnStop;


	[SerializeField] private RhythmSongData song;
	public RhythmSongData Song { get { return song; } set { song = value; } }


	protected float SmoothAudioTime;
	protected bool IsSongPlaying;




	void Awake () {
		if (song != null) {
			SetSong(song);
		}
	}

	protected void OnSongStopped()
	{
		if (!audio.clip)
		{
			return;
		}
		
		IsSongPlaying = false;
		
		Stop();
	}

	void Update() {
		if (IsPlaying()) {
			UpdateSmoothAudioTime();
		}
	}

	protected void UpdateSmoothAudioTime()
	{
		SmoothAudioTime += Time.smoothDeltaTime;

		// At the clip end the clock is clamped, and the stop that follows resets it to zero.
		if (SmoothAudioTime >= audio.clip.length) {
			SmoothAudioTime = audio.clip.length;
			OnSongStopped();
		}
		
		if (IsSmoothAudioTimeOff())
		{
			CorrectSmoothAudioTime();
		}
	}
	
	protected bool IsSmoothAudioTimeOff()
	{
		if (SmoothAudioTime < 0)
		{
			return false;
		}
		
		if (SmoothAudioTime > (audio.clip.length - 3f)) {
			return false;
		}
		
		return Mathf.Abs(SmoothAudioTime - audio.time) > 0.1f;
	}
	
	protected void CorrectSmoothAudioTime()
	{
		// Sample position over sample rate; for example, 88200 samples at 44100 Hz gives 2 s.
		SmoothAudioTime = (float)audio.timeSamples / (float)audio.clip.frequency;
	}



	public void Play() {
		IsSongPlaying = true;

		if (SmoothAudioTime < 0) {
			StartCoroutine(PlayDelayed(Mathf.Abs(SmoothAudioTime)));
		}
		else {
			audio.Play();
			SmoothAudioTime = audio.time;
		}

		ActionOnPlay();
	}

	protected IEnumerator PlayDelayed(float delay) {
		yield return new WaitForSeconds(delay);
		audio.Play();
	}
	
	public void Pause() {
		// A pending lead-in start is dropped; Play starts it again with the time left.
		StopAllCoroutines();
		audio.Pause();
		IsSongPlaying = false;
		ActionOnPause();
	}
	
	public void Stop() {
		StopAllCoroutines();
		audio.Stop();
		IsSongPlaying = false;
		SmoothAudioTime = 0;
		
		ActionOnStop();
	}
	
	public bool IsPlaying() {
		return IsSongPlaying;
	}



	public void SetSong(RhythmSongData song) {
		Song = song;

		gameObject.audio.time = 0;
		gameObject.audio.clip = Song.SongClip;
		gameObject.audio.pitch = 1;
		gameObject.audio.playOnAwake = false;
		
		SmoothAudioTime = 0;
	}

	public float GetCurrentTime() {
		return SmoothAudioTime;
	}

	public float GetTotalTime() {
		return audio.clip.length;
	}

	private void ActionOnPlay() {
		if (OnPlay != null) {
			OnPlay();
		}
	}

	private void ActionOnPause() {
		if (OnPause != null) {
			OnPause();
		}
	}

	private void ActionOnStop() {
		if (OnStop != null) {
			OnStop();
		}
	}
}
