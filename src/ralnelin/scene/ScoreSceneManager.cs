/*
 * Runs the score screen after a song: it reads the SConf_ScoreScreen results, animates the
 * counters, shows rank stars with a voice line, saves best score, rank, coins and cumulative score
 * to PlayerPrefs, and posts the score to a leaderboard. Awake does the setup and saving, Start
 * restores the sleep timeout and checks achievements, and Update reveals the tap-to-continue
 * prompt after waitingTime seconds. For a finished karaoke play with a recorded clip, one button
 * toggles the recording against the background music, and saving goes through a loading popup
 * whose callbacks write the WAV file and report the outcome.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using ralnelin.Common.NGUI;
using ralnelin.util;
using ralnelin.data;
using ralnelin.ui;

namespace ralnelin.scene {
	public class ScoreSceneManager : SceneState {
		public float waitingTime;
		public GameObject tapToContinue;
		public ui.UINumberUpwardRoller result_score;
		public ui.UINumberUpwardRoller result_perfect;
		public ui.UINumberUpwardRoller result_great;
		public ui.UINumberUpwardRoller result_good;
		public UILabel result_title;
		public ui.UINumberUpwardRoller result_coin;
		public UILabel result_songName;

		public UITexture scoreScreenTexture;
		public string karaokeScreenTextureName;
		public string rhythmScreenTextureName;

		public WaitAndExecuteFunction[] RankingStars;
		public string[] star1Sounds;
		public string[] star2Sounds;
		public string[] star3Sounds;
		public string[] star1SoundsFrench;
		public string[] star2SoundsFrench;
		public string[] star3SoundsFrench;
		public string starFanfareSoundResourcePath;
		public string newTitleAwardedSoundResourcePath;

		public AudioSource karaokeRecord;
		public GameObject playPauseRecordButton;
		public GameObject saveRecordButton;
		public string playRecordSpriteName;
		public string pauseRecordSpriteName;

		public SaveRecordConfirmationPopup overwriteRecordConfirmationPopup;
		public ResponseMessagePopup notEnoughDiskSpaceResponsePopup;
		public ResponseMessagePopup saveRecordSuccessResponsePopup;
		public ResponseMessagePopup loadingPopup;
		public AudioSource backgroundMusic;

		private SConf_ScoreScreen conf;
		private float waitingTimeCounter;
		private bool isShownTapToContinue;

		private UISprite playPauseRecordSprite;
		private UIButtonMessage playPauseButtonMessage;

		private bool isPlayingKaraokeRecord;
		private bool isPauseKaraokeRecord;

		private SongData songData;

		private bool isWriteRecordFileSuccess;

		protected void Awake() {
			songData = Resources.Load<SongData>("SongData");
			conf = GetInitializedConfig<SConf_ScoreScreen>();

			result_score.FromNumber = 0;
			result_score.ToNumber = conf.result_score;
			// Each roller climbs in steps of 5% of its target, so a score of 8000 counts up by 400
			// at a time.
			result_score.Step = result_score.ToNumber * 0.05f;

			result_perfect.FromNumber = 0;
			result_perfect.ToNumber = conf.result_perfect;
			result_perfect.Step = result_perfect.ToNumber * 0.05f;

			result_great.FromNumber = 0;
			result_great.ToNumber = conf.result_great;
			result_great.Step = result_great.ToNumber * 0.05f;

			result_good.FromNumber = 0;
			result_good.ToNumber = conf.result_good;
			result_good.Step = result_good.ToNumber * 0.05f;

			result_coin.FromNumber = 0;
			result_coin.ToNumber = conf.result_coin;
			result_coin.Step = result_coin.ToNumber * 0.05f;

			// A negative or out-of-range song index leaves the song name label as it is.
			if (conf.songIndex >= 0 && conf.songIndex < songData.SongList.Count) {
				result_songName.text = songData.SongList[conf.songIndex].name;
			}

			switch (conf.gameType) {
				case GAMETYPE.KARAOKE:
					scoreScreenTexture.mainTexture = Resources.Load<Texture>(karaokeScreenTextureName);
					break;
				case GAMETYPE.RHYTHM:
					scoreScreenTexture.mainTexture = Resources.Load<Texture>(rhythmScreenTextureName);
					break;
			}

			int rankStar = ScoreUtils.CalculateRankStar(conf.result_percent);
			string[] bronzeRankAudio = MainApp.ApplicationLanguage == LANGUAGE.English ? star1Sounds : star1SoundsFrench;
			string[] silverRankAudio = MainApp.ApplicationLanguage == LANGUAGE.English ? star2Sounds : star2SoundsFrench;
			string[] goldRankAudio = MainApp.ApplicationLanguage == LANGUAGE.English ? star3Sounds : star3SoundsFrench;
			string[] rankAudio;
			// Rank 1 picks the bronze sounds, 2 silver, and any other value, including 0 or 4 and
			// above, gold; the language only chooses between the English and French lists.
			switch (rankStar) {
				case 1:
					rankAudio = bronzeRankAudio;
					break;
				case 2:
					rankAudio = silverRankAudio;
					break;
				default:
					rankAudio = goldRankAudio;
					break;
			}
			// A random entry of the chosen list is loaded from Resources under "Audio/" and played
			// when the first star's delay elapses.
			string starSoundResource = "Audio/" + rankAudio[UnityEngine.Random.Range(0, rankAudio.Length)];
			audio.clip = Resources.Load(starSoundResource) as AudioClip;
			Invoke("PlayStarSound", RankingStars[0].Delay);

			// Rank 4 or more enables only the fourth star object; lower ranks enable the first
			// rankStar stars, so rank 0 shows none.
			if (rankStar >= 4) {
				RankingStars[3].enabled = true;
			} else {
				for (int i = 0; i < rankStar; ++i) {
					RankingStars[i].enabled = true;
				}
			}

			// do score and data saving
			int accumulateScore = GetAccumulateScore();
			SavePlayData();
			int newAccumulateScore = GetAccumulateScore();
			RankingTitleDataScriptableObject rankingTitleTable =
				Resources.Load<RankingTitleDataScriptableObject>("RankingTitleData");

			Debug.Log("[Old Cumulative Score] = " + accumulateScore);
			Debug.Log("[New Cumulative Score] = " + newAccumulateScore);

			string currentTitle = rankingTitleTable.GetRankingTitleByScore(accumulateScore);
			string newTitle = rankingTitleTable.GetRankingTitleByScore(newAccumulateScore);
			result_title.text = newTitle;

			// fanfare
			if (newAccumulateScore > accumulateScore && !newTitle.Equals(currentTitle)) {
				QueueAudioPlayer.Instance.PlaySong(newTitleAwardedSoundResourcePath);
			}
			QueueAudioPlayer.Instance.PlaySong(starFanfareSoundResourcePath);

			// The key is the game type name plus the one-based song number padded to three digits,
			// so karaoke song index 4 gives "KARAOKE005".
			SocialHub.Instance.PostLeaderboardByKeyname(conf.gameType + (conf.songIndex + 1).ToString("000"), conf.result_score);

			// When the app language is French, the sum of the best karaoke and rhythm scores of
			// every song is reported too.
			if (MainApp.ApplicationLanguage == LANGUAGE.French) {
				AlvoFenHub.Instance.ReportScore(GetCumulativeScore());
			}

			playPauseRecordSprite = playPauseRecordButton.GetComponentInChildren<UISprite>();
			playPauseButtonMessage = playPauseRecordButton.GetComponent<UIButtonMessage>();
			// The record buttons only slide in for a finished karaoke play with a clip, and the
			// button's message is wired to call PlayKaraokeRecord first.
			if (conf.gameType == GAMETYPE.KARAOKE
				&& conf.isPlayedUtilFinishGame
				&& conf.karaokeRecordClip != null) {
				playPauseRecordSprite.spriteName = playRecordSpriteName;
				playPauseButtonMessage.target = gameObject;
				playPauseButtonMessage.functionName = "PlayKaraokeRecord";
				TweenUtil.PlayiTweenEvent("MoveUp", true, playPauseRecordButton);
				TweenUtil.PlayiTweenEvent("MoveUp", true, saveRecordButton);
			}
		}

		/// <summary>
		/// The running total that SavePlayData adds each finished play's score to, unlike
		/// GetCumulativeScore, which sums per-song bests.
		/// </summary>
		private int GetAccumulateScore() {
			return PlayerPrefs.GetInt("SCORE_CUMULATIVE", 0);
		}

		private int GetCumulativeScore() {
			int cumulativeScore = 0;
			for (int songIndex = 0; songIndex < songData.SongList.Count; songIndex++) {
				cumulativeScore += PlayerPrefs.GetInt("LEVEL_SCORE" + GAMETYPE.KARAOKE + songData.SongList[songIndex].name, 0);
				cumulativeScore += PlayerPrefs.GetInt("LEVEL_SCORE" + GAMETYPE.RHYTHM + songData.SongList[songIndex].name, 0);
			}
			return cumulativeScore;
		}

		protected void Start() {
			// Screen sleep returns to the system setting 15 seconds after the scene starts, or at
			// once when leaving through LoadNextScene.
			int sleepTimeoutSeconds = 15;
			StartCoroutine(SetSleepTimeoutReferToSytemSetting(sleepTimeoutSeconds));

			AchievementManager.Instance.CheckAccomplishAchievements();

			tapToContinue.SetActive(false);

			// As in Awake, a negative or out-of-range song index gives no song name.
			string songName = (conf.songIndex >= 0 && conf.songIndex < songData.SongList.Count) ? songData.SongList[conf.songIndex].name : string.Empty;
			switch (conf.gameType) {
				case GAMETYPE.KARAOKE:
					ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Karaoke::" + songName + "_" + conf.songIndex + "/" + conf.difficulty + "/" + conf.result_score);
					break;
				case GAMETYPE.RHYTHM:
					ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Dance::" + songName + "_" + conf.songIndex + "/" + conf.difficulty + "/" + conf.result_score);
					break;
			}
		}

		protected void Update() {
			if (!isShownTapToContinue) {
				waitingTimeCounter += Time.deltaTime;
				// FlushWaitingTime resets this counter, so calling it before the prompt shows
				// delays it by another full waitingTime.
				if (waitingTimeCounter > waitingTime) {
					isShownTapToContinue = true;
					tapToContinue.SetActive(true);
				}
			}

			// A clip that reaches its end while not paused is stopped, which resets the button to
			// play; a paused clip is also not playing, so the pause flag keeps it from being
			// stopped.
			if (isPlayingKaraokeRecord && !isPauseKaraokeRecord && !karaokeRecord.isPlaying) {
				StopPlayingKaraokeRecord();
			}
		}

		public void LoadNextScene() {
			SetSleepTimeoutReferToSytemSetting();

			karaokeRecord.Stop();
			// The recorded clip is destroyed on leaving and the config reference cleared, so it
			// does not carry over to a later score screen.
			if (conf.karaokeRecordClip != null) {
				Destroy(conf.karaokeRecordClip);
				conf.karaokeRecordClip = null;
				System.GC.Collect();
			}

			if (conf.gameType == GAMETYPE.KARAOKE) {
				SceneLoadingManager.Instance.LoadNextScene("Level select karaoke");
			} else if (conf.gameType == GAMETYPE.RHYTHM) {
				SceneLoadingManager.Instance.LoadNextScene("Level select rhythm");
			} else {
				SceneLoadingManager.Instance.LoadNextScene("Main menu");
			}
		}

		public void FlushWaitingTime() {
			waitingTimeCounter = 0;
		}

		/// <summary>
		/// Each of the three playback methods swaps the button sprite and the message function
		/// name, so one button alternates play and pause while the background music pauses only
		/// during playback.
		/// </summary>
		public void PlayKaraokeRecord() {
			karaokeRecord.clip = conf.karaokeRecordClip;
			backgroundMusic.Pause();
			karaokeRecord.Play();
			playPauseRecordSprite.spriteName = pauseRecordSpriteName;
			playPauseButtonMessage.target = gameObject;
			playPauseButtonMessage.functionName = "PauseKaraokeRecord";
			isPlayingKaraokeRecord = true;
			isPauseKaraokeRecord = false;
		}

		public void PauseKaraokeRecord() {
			karaokeRecord.Pause();
			backgroundMusic.Play();
			playPauseRecordSprite.spriteName = playRecordSpriteName;
			playPauseButtonMessage.target = gameObject;
			playPauseButtonMessage.functionName = "PlayKaraokeRecord";
			isPlayingKaraokeRecord = false;
			isPauseKaraokeRecord = true;
		}

		public void StopPlayingKaraokeRecord() {
			Debug.Log("Stop karaoke record.");
			karaokeRecord.Stop();
			backgroundMusic.Play();
			playPauseRecordSprite.spriteName = playRecordSpriteName;
			playPauseButtonMessage.target = gameObject;
			playPauseButtonMessage.functionName = "PlayKaraokeRecord";
			isPlayingKaraokeRecord = false;
			isPauseKaraokeRecord = false;
		}

		/// <summary>
		/// Only shows the loading popup; the file is written in WriteKaraokeRecord, which
		/// OnLoadingPopupAppear schedules one second later.
		/// </summary>
		public void SaveKaraokeRecord() {
			loadingPopup.ShowPopup();
		}

		/// <summary>
		/// The file name comes from the song entry at conf.songIndex; an existing file asks for
		/// overwrite confirmation before saving.
		/// </summary>
		public void CheckAndSaveKaraokeRecord() {
			string performanceRecordFile = Path.Combine(Application.persistentDataPath,
				songData.SongList[conf.songIndex].PerformanceRecordFileName);
			if (File.Exists(performanceRecordFile)) {
				overwriteRecordConfirmationPopup.ShowPopup();
			} else {
				SaveKaraokeRecord();
			}
		}

		private void PlayStarSound() {
			audio.Play();
		}

		private IEnumerator SetSleepTimeoutReferToSytemSetting(float waitingTime) {
			yield return new WaitForSeconds(waitingTime);
			SetSleepTimeoutReferToSytemSetting();
		}

		private void SetSleepTimeoutReferToSytemSetting() {
			Debug.Log("set sleep timeout refer to system setting");
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		private void SavePlayData() {
			// Nothing is saved for a song index below 0 or an unfinished play, so Awake's before
			// and after totals then match.
			if(conf.songIndex < 0) {
				return;
			}
			if(!conf.isPlayedUtilFinishGame) {
				return;
			}

			// Save highest score and rank
			string rankKey = "LEVEL_RANK" + conf.gameType + songData.SongList[conf.songIndex].name + conf.difficulty;
			int currentHighestRank = PlayerPrefs.GetInt(rankKey, 0);
			int resultRankStar = ScoreUtils.CalculateRankStar(conf.result_percent);
			if(resultRankStar > currentHighestRank) {
				PlayerPrefs.SetInt(rankKey, resultRankStar);
			}

			string playerPrefKey = "LEVEL_SCORE" + conf.gameType + songData.SongList[conf.songIndex].name;
			int lvHighestScore = PlayerPrefs.GetInt(playerPrefKey, 0);
			int playerAchieveScore = conf.result_score;
			if(playerAchieveScore > lvHighestScore) {
				PlayerPrefs.SetInt(playerPrefKey, playerAchieveScore);
			}

			// Coins and the cumulative score grow on every finished play, not only on a new best.
			int currentCoin = PlayerPrefs.GetInt("CURRENT_COIN", 0);
			currentCoin += conf.result_coin;
			PlayerPrefs.SetInt("CURRENT_COIN", currentCoin);

			int accumulateScore = PlayerPrefs.GetInt("SCORE_CUMULATIVE", 0);
			accumulateScore += conf.result_score;
			PlayerPrefs.SetInt("SCORE_CUMULATIVE", accumulateScore);

			PlayerPrefs.Save();
		}

		private void OnLoadingPopupAppear() {
			Invoke("WriteKaraokeRecord", 1f);
		}

		private void WriteKaraokeRecord() {
			// Any exception from the write sets the failure flag, so the popup shown after hiding
			// is the not-enough-disk-space one whatever the cause.
			try {
				GC.Collect();
				SavWav.Save(songData.SongList[conf.songIndex].PerformanceRecordFileName,
					conf.karaokeRecordClip);
				isWriteRecordFileSuccess = true;

				// After a successful write the save button is disabled, so the clip is written at
				// most once per screen.
				saveRecordButton.GetComponent<UIAnimatedButton2>().IsEnabled = false;
			} catch (Exception e) {
				Debug.Log("Error: " + e.Message);
				isWriteRecordFileSuccess = false;
				ATInternetManager.Instance.SetPage("RalneLin::Errors::Fail to write karaoke record file");
			}

			Invoke("HideLoadingPopup", 1f);
		}

		private void HideLoadingPopup() {
			loadingPopup.HidePopup();
		}

		private void OnHideLoadingPopup() {
			if (isWriteRecordFileSuccess) {
				saveRecordSuccessResponsePopup.ShowPopup();
			} else {
				notEnoughDiskSpaceResponsePopup.ShowPopup();
			}
		}
	}
}
