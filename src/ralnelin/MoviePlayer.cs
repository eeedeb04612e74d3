/*
 * Wraps a MediaPlayerCtrl on the movie screen. LoadMovie copies a file from streaming assets into
 * persistent storage and loads it from there, and the remaining methods forward play, stop and
 * pause.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

namespace ralnelin
{	
	public class MoviePlayer : MonoBehaviour
	{
		public Action onMovieReadyEvent;
		public Action<float> onMovieUpdateEvent;
		public GameObject movieScreen;
		
		private MediaPlayerCtrl mediaPlayerCtrl;
		
		protected void Awake()
		{
			this.mediaPlayerCtrl = movieScreen.GetComponent<MediaPlayerCtrl>();
			// Delegates are copied by value here, so handlers must already be on these fields
			// before Awake; later changes to them do not reach the player.
			this.mediaPlayerCtrl.onMovieReadyEvent = this.onMovieReadyEvent;
			this.mediaPlayerCtrl.onMovieUpdateEvent = this.onMovieUpdateEvent;
		}
		
		protected void Start()
		{
			movieScreen.renderer.material.mainTexture = this.mediaPlayerCtrl.GetVideoTexture();
		}
		
		public void LoadMovie(string moviePath)
		{
			string url = Application.streamingAssetsPath + "/" + moviePath; 
			this.mediaPlayerCtrl.m_bLoop = false;
			this.mediaPlayerCtrl.m_bAutoPlay = false;
			StartCoroutine(DownloadStreamingVideoAndLoad(url));
		}
		private IEnumerator DownloadStreamingVideoAndLoad(string url) 
		{
			url = url.Trim();
			Debug.Log ("DownloadStreamingVideo : "+url);
			WWW www = new WWW (url);
			yield return www;
			
			if (string.IsNullOrEmpty (www.error)) {	
				// Every load overwrites the same download.mp4, so only one downloaded movie exists
				// at a time.
				string writePath = Application.persistentDataPath+"/download.mp4";
				
				if (File.Exists (writePath)) {
					Debug.Log ("Delete : "+writePath);
					File.Delete (writePath);
				}
				File.WriteAllBytes (writePath, www.bytes);
				this.mediaPlayerCtrl.Load ("file://"+writePath);
			} else {
				// On a download error only the message is logged and nothing is loaded.
				Debug.Log (www.error);
			}
			www.Dispose ();
			www = null;
			Resources.UnloadUnusedAssets ();
		}
		
		public void PlayMovie(string moviePath)
		{
			this.mediaPlayerCtrl.Play();
		}
		
		public void StopMovie()
		{
			this.mediaPlayerCtrl.Stop();
		}
		
		public void ResumeMovie()
		{
			this.mediaPlayerCtrl.Play();
		}
		
		public void PauseMovie()
		{
			this.mediaPlayerCtrl.Pause();
		}
	}
}
