/*
 * Scores the player's singing against the song's pitch track while the music and the microphone
 * both play. On each frame past the current entry's end time, a finished Note entry is closed with
 * CalculateWordResult, and the entry at the music time is looked up through PitchHelper. Otherwise
 * the microphone's pitch is compared with the entry's pitch, and the offset is sent to the
 * ScoreController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ralnelin.template;
using ralnelin.util;

namespace ralnelin
{	
	public class PitchRecognizer : MonoBehaviour
	{
		
		private static PitchRecognizer instance;
		
		/// <summary>
		/// Holds the component from the last Awake; it is null until one runs.
		/// </summary>
		public static PitchRecognizer Instance
		{
			get
			{
				return PitchRecognizer.instance;
			}
		}
		
		public float minimumAcceptableDecibel;
		
		public AudioSource musicSource;
		public AudioSource microphoneSource;
		public ScoreController scoreController;
		
		public UILabel musicPitchLabel;
		public UILabel playerPitchLabel;
		
		public UILabel offsetLabel;
		public UILabel decibelLabel;
		
		private List<PitchData> pitchDatas;
		private PitchData currentPitchData;
		private float pitchEndTime;
		
		private void Awake()
		{
			PitchRecognizer.instance = this;
			this.pitchDatas = new List<PitchData>();
			// -1 makes the first playing frame fetch an entry.
			this.pitchEndTime = -1;
		}
		
		private void OnDestroy()
		{
			this.pitchDatas = null;
		}
		
		private void Update()
		{
			// Re-read each frame; a stored preference of 0.5 gives 0, 0 gives 5 and 1 gives -5.
			this.minimumAcceptableDecibel = 5.0f - (PlayerPrefs.GetFloat("MINIMUM_ACCEPTABLE_DECIBEL", 0.5f) * 10);
			
			if (this.musicSource.isPlaying && this.microphoneSource.isPlaying)
			{
				if (this.musicSource.time > this.pitchEndTime)
				{
					if (this.currentPitchData != null && this.currentPitchData.pitchType == PitchData.PitchType.Note)
					{
						this.musicPitchLabel.text = string.Empty;
						this.playerPitchLabel.text = string.Empty;
						this.scoreController.CalculateWordResult();
					}
					this.currentPitchData = PitchHelper.GetPitchData(this.musicSource.time, this.pitchDatas);
					if (this.currentPitchData != null)
					{
						this.pitchEndTime = this.currentPitchData.endTime;
						this.musicPitchLabel.text = this.currentPitchData.pitch;
					}
				}
				else
				{
					this.CheckMicrophonePitchWithSongPitch();	
				}
			}
		}
		
		public void SetPitchDatas(List<PitchData> pitchDatas)
		{
			this.pitchDatas = pitchDatas;
		}
		
		/// <summary>
		/// Counts every entry, whether Note or not.
		/// </summary>
		public int WordCount
		{
			get
			{
				return this.pitchDatas.Count;
			}
		}
		
		private void CheckMicrophonePitchWithSongPitch()
		{
			if (this.currentPitchData.pitchType == PitchData.PitchType.Note)
			{
				float decibel = PitchHelper.CalculateDecibel(this.microphoneSource);
				
				// 6 is the worst offset, and it is kept when the input is quieter than the
				// threshold.
				int pitchOffset = 6;
				if (decibel >= this.minimumAcceptableDecibel)
				{
					string songPitch = this.currentPitchData.pitch;
					float frequency = PitchHelper.CalculatePitchFrequency(this.microphoneSource);
					string playerPitch = PitchHelper.GetPitchByFrequency(frequency);
					playerPitchLabel.text = playerPitch;
					int songPitchIndex = PitchHelper.ascendingOrderPitches.IndexOf(songPitch);
					int playerPitchIndex = PitchHelper.ascendingOrderPitches.IndexOf(playerPitch);
					pitchOffset = Mathf.Abs(songPitchIndex - playerPitchIndex);
					// Folds offsets above 6 back down; for example, 8 becomes 4 and 12 becomes 0.
					if (pitchOffset > 6)
					{
						pitchOffset = 6 - (pitchOffset - 6);
					}
				}
				
				this.offsetLabel.text = pitchOffset.ToString();
				this.decibelLabel.text = decibel.ToString();
				
				this.scoreController.CalculateResultByPitchOffset(pitchOffset);
			}
		}
	}
}
