/*
 * Debug overlay: centers its GUIText, logs each recognized input into inputDebug, and, while
 * playing, stops the song and resets the score one second before the song ends.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class RhythmDebug : MonoBehaviour {

	public RhythmSongPlayer SongPlayer;
	public RhythmGameplay SongGameplay;
	public RhythmInputReconizer inputRec;
	public RhythmScoreController scoreController;
	public UITexture videoPlane;

	public GUISkin skin;
	
	string inputDebug = string.Empty;
	bool bIsPlay;
	
	void Start () {
		// GUIText positions use viewport coordinates, so 0.5, 0.5 is the screen centre.
		transform.position = new Vector3(0.5f,0.5f,0);
	    guiText.anchor = TextAnchor.MiddleCenter;
        guiText.alignment = TextAlignment.Center;
		
		inputRec.OnToggleAction += OnToggleAction;
		SongPlayer.OnStop += OnFinishSong;
        Application.targetFrameRate = 60;
	}
	
	void OnFinishSong()
	{
	}
	
	void OnToggleAction(RhythmInputReconizer.RhythmInputType inputType)
	{
		inputDebug+=inputType+"\n";
	}
	
	void Update () {		
		if (bIsPlay)
		{	

			if (SongPlayer.GetCurrentTime()>SongPlayer.GetTotalTime()-1f)
			{
				Stop();
			}
		}
	}
	
	void Play()
	{		
		SongPlayer.Play();
		
		// Play and Stop flip the flag instead of setting it, so they must alternate for bIsPlay to
		// track playback.
		bIsPlay = !bIsPlay ;
	}
	void Stop()
	{		
		SongPlayer.Stop();
		scoreController.Reset();
		
		bIsPlay = !bIsPlay ;
	}
	
	void OnGUI()
	{
		
		GUILayout.BeginArea(new Rect(0,Screen.height/2,200f,400f));

		GUILayout.EndArea();
	}
	
}
