/*
 * Builds the score scene in code and drives it through whole rounds, checking saved bests, coins,
 * titles, leaderboard and achievement posts, sounds, stars, popups and the saved karaoke take.
 * Stage holds what the score and achievement tests share: it sets private fields by reflection,
 * builds iTweenEvents as the inspector saves them, signs in Play Games with test ids, loads the
 * achievement data and wires the unlock queue with its popup prefab. ScoreTests registers
 * BuildScoreScene for the Score level; Play hands a result config to SceneLoadingManager, loads
 * that level and waits until the builder has set manager again. The tests then read PlayerPrefs,
 * the platform's recorded posts, the AudioSources and the popups' modal sheets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using ralnelin;
using ralnelin.Common.NGUI;
using ralnelin.data;
using ralnelin.scene;
using ralnelin.ui;
using UnityEngine;
using Xunit;
using static Ralnelin.Tests.Stage;

namespace Ralnelin.Tests
{
	// What the score and achievement scenes share: services left by the start, data, popups.
	internal static class Stage
	{
		internal static void Set(object target, string field, object value)
		{
			// A Type as target means a static field: the lookup uses that type, and SetValue gets
			// no instance.
			Type type = target as Type ?? target.GetType();
			type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target is Type ? null : target, value);
		}

		internal static GameObject Obj(GameObject parent, string name, bool active = true)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.SetActive(active);
			return go;
		}

		internal static T Add<T>(GameObject parent, string name) where T : Component { return Obj(parent, name).AddComponent<T>(); }

		// An iTweenEvent as the inspector saves it, from key, value pairs (its entries are private).
		internal static void Tween(GameObject go, string name, params object[] pairs)
		{
			iTweenEvent tween = go.AddComponent<iTweenEvent>();
			tween.tweenName = name;
			// The entry type is nested and non-public, so it is reached by reflection.
			Type entryType = typeof(iTweenEvent).GetNestedType("Entry", BindingFlags.NonPublic);
			List<object> entries = new List<object>();
			for (int i = 0; i < pairs.Length; i += 2)
			{
				object v = pairs[i + 1], entry = Activator.CreateInstance(entryType);
				// Null values are skipped, so Popup can pass no receiver or callback and leave
				// those keys out.
				if (v == null) continue;
				Set(entry, "key", pairs[i]);
				// The value's type picks the field: Vector3 goes to vector, float to number,
				// GameObject to target, and anything else, such as a callback name, to text.
				Set(entry, v is Vector3 ? "vector" : v is float ? "number" : v is GameObject ? "target" : "text", v);
				entries.Add(entry);
			}
			// Copied into an array of the entry type itself, so the value matches the field's
			// element type.
			Array values = Array.CreateInstance(entryType, entries.Count);
			for (int i = 0; i < entries.Count; i++) values.SetValue(entries[i], i);
			Set(tween, "values", values);
		}

		// What the start leaves running: English, analytics, Play Games signed in with its ids.
		internal static PlayGamesPlatform StartServices()
		{
			// Set to English, so the tests expect the non-French star sounds.
			Set(typeof(MainApp), "applicationLanguage", LANGUAGE.English);
			new GameObject("[ATInternet Manager]").AddComponent<ATInternetManager>();
			SocialData social = ScriptableObject.CreateInstance<SocialData>();
			List<SOCIAL_ACHIVEMENT_DATA> achievements = new List<SOCIAL_ACHIVEMENT_DATA>();
			// Fifteen achievements and two leaderboards get ids with an ios; prefix; the tests
			// expect the platform to record them without it, as ach-5 or board-KARAOKE001.
			for (int i = 0; i < 15; i++)
			{
				achievements.Add(new SOCIAL_ACHIVEMENT_DATA());
				Set(achievements[i], "achievementID", new[] { "ios;ach-" + i });
			}
			List<SOCIAL_LEADERBOARD_DATA> boards = new List<SOCIAL_LEADERBOARD_DATA>();
			foreach (string key in new[] { "KARAOKE001", "RHYTHM002" })
			{
				boards.Add(new SOCIAL_LEADERBOARD_DATA { leaderboardKeyName = key });
				Set(boards[boards.Count - 1], "leaderboardID", new[] { "ios;board-" + key });
			}
			Set(social, "achievementData", achievements);
			Set(social, "leaderboardData", boards);
			SocialHub hub = new GameObject("SocialHub").AddComponent<SocialHub>();
			hub.socialData = social;
			hub.Initialize();
			hub.Authenticate();
			// The active social platform after sign-in; the tests read its recorded Scores and
			// Achievements.
			return (PlayGamesPlatform)Social.Active;
		}

		// The shipped achievements, over an in-memory store of the given items.
		internal static AchievementData Achievements(params string[] storeItems)
		{
			// The asset from Resources is changed in place: its store data is replaced with a
			// fresh in-memory list of the given items.
			AchievementData data = Resources.Load<AchievementData>("AchievementData");
			data.storeItemData = ScriptableObject.CreateInstance<StoreItemData>();
			foreach (string item in storeItems) data.storeItemData.storeItemList.Add(new StoreItemInfo { itemName = item });
			return data;
		}

		// The manager and its unlock queue; the popup prefab is kept out of the world under an inactive holder.
		internal static T Unlocks<T>(GameObject root, AchievementData data, GameObject popups) where T : AchievementUnlockQueue
		{
			GameObject assets = new GameObject("Assets");
			// The holder is inactive so the prefab's components never run; the copies the tests
			// watch appear under popups.
			assets.SetActive(false);
			AchievementUnlockPopup prefab = Add<AchievementUnlockPopup>(assets, "AchievementUnlockPopup");
			GameObject go = prefab.gameObject;
			prefab.AchievementData = data;
			prefab.AchievementIconSprite = Add<UISprite>(go, "Icon");
			// A move tween and two fades: FadeIn and FadeOut start disabled, and the end of
			// FadeOut calls OnFadeOutComplete on the popup.
			Tween(go, "Move", "position", Vector3.zero, "time", 0.3f);
			foreach (string fade in new[] { "FadeIn", "FadeOut" })
			{
				TweenAlpha alpha = go.AddComponent<TweenAlpha>();
				alpha.TweenName = fade;
				alpha.duration = 0.3f;
				alpha.enabled = false;
				alpha.eventReceiver = go;
				if (fade == "FadeOut") alpha.callWhenFinished = "OnFadeOutComplete";
			}

			T queue = Add<T>(root, "AchievementUnlockQueue");
			// The first popup comes after one second and one more each second after that, each
			// living 1.5 s.
			queue.InitialStartDelay = queue.SpawnDelay = 1f;
			queue.LifeTime = 1.5f;
			queue.UnlockedAchievements = new List<int>();
			queue.ParentObject = popups.transform;
			queue.AchievementUnlockPopupLocalPosition = new Vector3(0f, 300f, 0f);
			queue.AchievementUnlockPopupPrefab = prefab;
			queue.AchievementData = data;
			// The manager gets the same data and reports unlocks to this queue.
			AchievementManager manager = Add<AchievementManager>(root, "AchievementManager");
			manager.AchievementData = data;
			manager.AchievementUnlockQueue = queue;
			return queue;
		}

		// The icons of the unlock popups in the order they appear, until count have shown.
		internal static List<string> WatchPopups(GameObject popups, int count, float maxSeconds)
		{
			// Polled every step, since each popup is removed after its life; distinct instances
			// are kept in the order first seen. If time runs out, the list can be shorter than
			// count.
			List<AchievementUnlockPopup> seen = new List<AchievementUnlockPopup>();
			Host.RunUntil(() =>
			{
				foreach (AchievementUnlockPopup p in popups.GetComponentsInChildren<AchievementUnlockPopup>())
					if (!seen.Contains(p)) seen.Add(p);
				return seen.Count >= count;
			}, maxSeconds);
			return seen.ConvertAll(p => p.AchievementIconSprite.spriteName);
		}
	}

	public class ScoreTests : WorldTest
	{
		readonly PlayGamesPlatform platform;
		readonly AchievementData data;
		readonly string recordFile;
		ScoreSceneManager manager;
		AchievementUnlockQueueScoreScene queue;
		/// <summary>
		/// Scene objects, set afresh each time BuildScoreScene runs.
		/// </summary>
		GameObject popups, tapToContinue, playButton, saveButton, overwriteYes, overwriteNo;
		GameObject[] lit;
		ResponseMessagePopup loading, saved, noSpace;
		SaveRecordConfirmationPopup overwrite;
		AudioSource music;

		public ScoreTests()
		{
			platform = StartServices();
			data = Achievements();
			// Where the save button is expected to write the take.
			recordFile = Path.Combine(DataPath, "MorningSong_PERFORMANCE_RECORD.wav");
			Host.Scenes["Score"] = BuildScoreScene;
			// An empty level, so leaving the score screen has somewhere to go.
			Host.Scenes["Level select karaoke"] = () => { };
		}

		void BuildScoreScene()
		{
			GameObject root = SceneRoot("Score");
			manager = Child<ScoreSceneManager>(root);
			GameObject m = manager.gameObject;
			// Its AudioSource is the one the tests read for the star cheer; playOnAwake is off so
			// it stays silent until a clip is picked.
			m.AddComponent<AudioSource>().playOnAwake = false;
			manager.waitingTime = 2f;
			// Tapping the prompt sends LoadNextScene to the manager.
			tapToContinue = manager.tapToContinue = Message(Obj(root, "TapToContinue"), m, "LoadNextScene");
			foreach (string result in new[] { "score", "perfect", "great", "good", "coin" })
			{
				UINumberUpwardRoller roller = Child<UILabel>(root, result).gameObject.AddComponent<UINumberUpwardRoller>();
				roller.StepTime = 0.02f;
				// Each roller goes into the private field result_ plus its name, for example
				// result_score.
				Set(manager, "result_" + result, roller);
			}
			manager.result_title = Child<UILabel>(root, "Title");
			manager.result_songName = Child<UILabel>(root, "SongName");
			manager.scoreScreenTexture = Child<UITexture>(root, "Background");
			manager.RankingStars = new WaitAndExecuteFunction[4];
			lit = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Stars 1 to 4 start disabled and wait 0.5, 1.0, 1.5 and 2.0 s before enabling
				// their inactive Lit child; the tests read Lit to see which stars lit.
				WaitAndExecuteFunction star = manager.RankingStars[i] = Child<WaitAndExecuteFunction>(root, "Star" + (i + 1));
				star.enabled = false;
				star.FunctionType = FunctionType.EnableObject;
				star.Delay = 0.5f * (i + 1);
				star.EnableTarget = lit[i] = Obj(star.gameObject, "Lit", false);
				// The fourth star gets no cheer sounds; only stars 1 to 3 have English and French
				// lists.
				if (i == 3) break;
				Set(manager, "star" + (i + 1) + "Sounds", new[] { "Star" + (i + 1) + "_Cheer" });
				Set(manager, "star" + (i + 1) + "SoundsFrench", new[] { "Star" + (i + 1) + "_Cheer_FR" });
			}
			manager.starFanfareSoundResourcePath = "Audio/Fanfare_Stars";
			manager.newTitleAwardedSoundResourcePath = "Audio/Fanfare_NewTitle";
			manager.karaokeRecord = Child<AudioSource>(root, "KaraokeRecord");
			music = manager.backgroundMusic = Child<AudioSource>(root, "Music");
			music.clip = Resources.Load<AudioClip>("Songs/MorningSong");
			music.loop = true;

			playButton = manager.playPauseRecordButton = Child<UIButtonMessage>(root, "PlayPauseRecord").gameObject;
			Child<UISprite>(playButton, "Icon");
			manager.playRecordSpriteName = "Play";
			manager.pauseRecordSpriteName = "Pause";
			// The save button calls CheckAndSaveKaraokeRecord on the manager.
			saveButton = manager.saveRecordButton = Message(Child<UISprite>(root, "SaveRecord").gameObject, m, "CheckAndSaveKaraokeRecord");
			saveButton.AddComponent<UIAnimatedButton2>();
			foreach (GameObject button in new[] { playButton, saveButton })
				Tween(button, "MoveUp", "position", new Vector3(0f, 100f, 0f), "time", 0.3f);

			// Only the loading popup reports to the manager: its scale-up calls
			// OnLoadingPopupAppear and its scale-down OnHideLoadingPopup. The confirmation sends
			// OnPopupScaleDownFinished to itself.
			loading = manager.loadingPopup = Popup<ResponseMessagePopup>(root, m, "OnLoadingPopupAppear", "OnHideLoadingPopup");
			saved = manager.saveRecordSuccessResponsePopup = Popup<ResponseMessagePopup>(root, null, null, null);
			noSpace = manager.notEnoughDiskSpaceResponsePopup = Popup<ResponseMessagePopup>(root, null, null, null);
			overwrite = manager.overwriteRecordConfirmationPopup = Popup<SaveRecordConfirmationPopup>(root, null, null, "OnPopupScaleDownFinished");
			overwrite.scoreSceneManager = manager;
			// Yes and No send OnClickYesButton and OnClickNoButton to the confirmation popup.
			overwrite.yesButton = overwriteYes = Message(Obj(overwrite.gameObject, "Yes"), overwrite.gameObject, "OnClickYesButton");
			overwrite.noButton = overwriteNo = Message(Obj(overwrite.gameObject, "No"), overwrite.gameObject, "OnClickNoButton");

			popups = Obj(root, "Popups");
			queue = Unlocks<AchievementUnlockQueueScoreScene>(root, data, popups);
			queue.ScoreSceneManager = manager;
			root.SetActive(true);
		}

		static GameObject Message(GameObject button, GameObject target, string function)
		{
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = function;
			return button;
		}

		// A popup whose box scales up and down, then tells receiver (by default the popup).
		static T Popup<T>(GameObject root, GameObject receiver, string onShown, string onHidden) where T : UIPopup
		{
			T popup = Child<T>(root);
			GameObject box = Obj(popup.gameObject, "Box");
			Tween(box, "ScaleUp", "scale", Vector3.one, "time", 0.3f, "oncomplete", onShown, "oncompletetarget", receiver);
			// Scale-down goes to (0, 0, 1); with no receiver given, its callback target is the
			// popup itself.
			Tween(box, "ScaleDown", "scale", Vector3.forward, "time", 0.3f, "oncomplete", onHidden, "oncompletetarget", receiver ?? popup.gameObject);
			Set(popup, "popup", box);
			// The modal sheet starts inactive; Sheet reads its state to tell whether a popup is
			// up.
			Set(popup, "modalSheet", Obj(popup.gameObject, "ModalSheet", false));
			return popup;
		}

		static GameObject Sheet(UIPopup popup) { return popup.transform.Find("ModalSheet").gameObject; }

		// The round's hand-over: the result config set, then the score scene loaded.
		void Play(GAMETYPE type, int song, LEVEL_DIFFICULTY difficulty, int score, int percent, bool finished)
		{
			// Cleared so the wait below ends only once the new scene's builder has run.
			manager = null;
			// Coins are score / 10 rounded up (850 gives 85, 300 gives 30); the take is 8000 mono
			// samples at 8000 Hz, so it lasts one second.
			SceneLoadingManager.Instance.SetSceneConfig(new SConf_ScoreScreen
			{
				gameType = type, songIndex = song, difficulty = difficulty, result_score = score, result_percent = percent,
				result_coin = Mathf.CeilToInt(score / 10f), isPlayedUtilFinishGame = finished,
				karaokeRecordClip = AudioClip.Create("take", 8000, 1, 8000, false, false)
			});
			SceneLoadingManager.Instance.LoadNextScene("Score");
			Assert.True(Host.RunUntil(() => manager != null, 5f));
		}

		static int Pref(string key) { return PlayerPrefs.GetInt(key, 0); }

		/// <summary>
		/// Name of the clip QueueAudioPlayer is playing, or null when it is silent.
		/// </summary>
		static string QueuedClip()
		{
			AudioSource source = QueueAudioPlayer.Instance.audio;
			return source.isPlaying ? source.clip.name : null;
		}

		[Fact]
		public void AFinishedKaraokeSavesBestsTitlePostsUnlocksAndSavesTheTake()
		{
			// Saved state before the round: rank 2 and 500 points on this song, 950 coins, and 800
			// points in all.
			PlayerPrefs.SetInt("LEVEL_RANKKARAOKEMorning SongHard", 2);
			PlayerPrefs.SetInt("LEVEL_SCOREKARAOKEMorning Song", 500);
			PlayerPrefs.SetInt("CURRENT_COIN", 950);
			PlayerPrefs.SetInt("SCORE_CUMULATIVE", 800);

			Play(GAMETYPE.KARAOKE, 0, LEVEL_DIFFICULTY.Hard, 850, 92, true);

			// The keys join type, song name and, for the rank, difficulty. 850 beats 500; coins
			// 950 + 85 = 1035; total 800 + 850 = 1650.
			Assert.Equal(4, Pref("LEVEL_RANKKARAOKEMorning SongHard"));
			Assert.Equal(850, Pref("LEVEL_SCOREKARAOKEMorning Song"));
			Assert.Equal(1035, Pref("CURRENT_COIN"));
			Assert.Equal(1650, Pref("SCORE_CUMULATIVE"));
			Assert.Equal("Shower Singer", manager.result_title.text);
			Assert.Equal(new long[] { 850 }, platform.Scores["board-KARAOKE001"]);

			// The new title's fanfare, then the stars' one; the top rank lights the fourth star only.
			Host.Step();
			Assert.Equal("Fanfare_NewTitle", QueuedClip());
			float titleStarted = Time.time;
			// The cheer clip is chosen at once and starts within 0.6 s.
			Assert.Equal("Star3_Cheer", manager.audio.clip.name);
			Assert.True(Host.RunUntil(() => manager.audio.isPlaying, 0.6f));
			Assert.True(Host.RunUntil(() => QueuedClip() == "Fanfare_Stars", 2f));
			// The stars' fanfare comes at least 0.95 s after the title's.
			Assert.True(Time.time - titleStarted >= 0.95f);
			Host.Run(1.5f);
			Assert.Equal(new[] { false, false, false, true }, Array.ConvertAll(lit, l => l.activeSelf));
			// The score roller ends at the full 850.
			Assert.Equal(850f, manager.result_score.Value);
			Assert.Equal("850", manager.result_score.Label.text);

			// Coins, a karaoke song finished, the top rank and Hard: queued, posted and shown one by one.
			Assert.Equal(new[] { "Achievement_06", "Achievement_09", "Achievement_11", "Achievement_13" }, WatchPopups(popups, 4, 6f));
			// Ids as posted, sorted as strings, so ach-10 comes before ach-5.
			Assert.Equal(new[] { "ach-10", "ach-12", "ach-5", "ach-8" }, platform.Achievements.Keys.OrderBy(k => k));
			// The prompt stays hidden while popups are on screen.
			Assert.False(tapToContinue.activeSelf);
			Assert.True(Host.RunUntil(() => popups.transform.childCount == 0, 4f));
			// The last popup's end restarts the wait for the prompt.
			Host.Run(1f);
			Assert.False(tapToContinue.activeSelf);
			Assert.True(Host.RunUntil(() => tapToContinue.activeSelf, 3f));

			// The take played back over the paused music, then saved.
			UICamera.Click(playButton);
			Assert.True(manager.karaokeRecord.isPlaying);
			Assert.Equal("Pause", playButton.GetComponentInChildren<UISprite>().spriteName);
			// Music time holding still shows the music is paused during the one-second take; its
			// moving again afterwards shows it resumed.
			float musicAt = music.time;
			Assert.True(Host.RunUntil(() => !manager.karaokeRecord.isPlaying, 1.1f));
			Assert.Equal(musicAt, music.time);
			Host.Step();
			Assert.Equal("Play", playButton.GetComponentInChildren<UISprite>().spriteName);
			Assert.NotEqual(musicAt, music.time);

			UICamera.Click(saveButton);
			// No take is on disk yet, so there is no overwrite question: the loading popup comes
			// straight up, then the success one.
			Assert.False(Sheet(overwrite).activeSelf);
			Assert.True(Sheet(loading).activeSelf);
			Assert.True(Host.RunUntil(() => Sheet(saved).activeSelf, 4f));
			Assert.False(Sheet(loading).activeSelf);
			// A WAV of 16-bit mono samples: 44 header bytes plus 8000 samples times 2 bytes.
			Assert.Equal(44 + 8000 * 2, new FileInfo(recordFile).Length);
			// After a successful save, the button stops responding.
			Assert.False(saveButton.GetComponent<UIButtonMessage>().enabled);

			UICamera.Click(tapToContinue);
			Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Level select karaoke", 4f));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SavingAnExistingTakeAsksFirstAndAFailedWriteSaysSo()
		{
			File.WriteAllText(recordFile, "old take");
			Play(GAMETYPE.KARAOKE, 0, LEVEL_DIFFICULTY.Easy, 400, 60, true);
			// Half a second for the scene to settle before saving.
			Host.Run(0.5f);

			UICamera.Click(saveButton);
			// An existing file brings up the question before anything is written.
			Assert.True(Sheet(overwrite).activeSelf);
			Assert.Equal("old take", File.ReadAllText(recordFile));
			UICamera.Click(overwriteNo);
			Assert.True(Host.RunUntil(() => !Sheet(overwrite).activeSelf, 1f));
			Host.Run(3f);
			// Answering No closes the question and saves nothing, so no loading popup follows.
			Assert.False(Sheet(loading).activeSelf);
			Assert.Equal("old take", File.ReadAllText(recordFile));

			// A write that throws (a folder in the file's place) is told as a lack of disk space.
			File.Delete(recordFile);
			Directory.CreateDirectory(recordFile);
			UICamera.Click(saveButton);
			Assert.True(Host.RunUntil(() => Sheet(noSpace).activeSelf, 4f));
			Assert.False(Sheet(saved).activeSelf);
			// After the failure, the save button still responds, so another try is possible.
			Assert.True(saveButton.GetComponent<UIButtonMessage>().enabled);

			Directory.Delete(recordFile);
			File.WriteAllText(recordFile, "old take");
			UICamera.Click(saveButton);
			Assert.True(Sheet(overwrite).activeSelf);
			// Yes overwrites the old take with the new one.
			UICamera.Click(overwriteYes);
			Assert.True(Host.RunUntil(() => Sheet(saved).activeSelf, 5f));
			Assert.Equal(44 + 8000 * 2, new FileInfo(recordFile).Length);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AnUnfinishedPlaySavesNothingAndALowerResultKeepsTheBest()
		{
			// Saved state before the rounds: 4000 points in all, 10 coins, and a best of rank 3
			// and 2000 points on the second song at Medium.
			PlayerPrefs.SetInt("SCORE_CUMULATIVE", 4000);
			PlayerPrefs.SetInt("CURRENT_COIN", 10);
			PlayerPrefs.SetInt("LEVEL_RANKRHYTHMSummer BreezeMedium", 3);
			PlayerPrefs.SetInt("LEVEL_SCORERHYTHMSummer Breeze", 2000);

			Play(GAMETYPE.KARAOKE, 0, LEVEL_DIFFICULTY.Hard, 900, 95, false);
			// The round was not finished, so no best, coin or total is saved, though the title is
			// still shown.
			Assert.Equal(0, Pref("LEVEL_RANKKARAOKEMorning SongHard"));
			Assert.Equal(0, Pref("LEVEL_SCOREKARAOKEMorning Song"));
			Assert.Equal(10, Pref("CURRENT_COIN"));
			Assert.Equal(4000, Pref("SCORE_CUMULATIVE"));
			Assert.Equal("Shower Singer", manager.result_title.text);
			Host.Step();
			// Only the stars' fanfare plays, with no new-title one.
			Assert.Equal("Fanfare_Stars", QueuedClip());
			UICamera.Click(playButton);
			// Playing the take does nothing after an unfinished round.
			Assert.False(manager.karaokeRecord.isPlaying);
			Host.Run(1f);

			// Two stars at 55 percent, below the saved best of three stars and 2000 points.
			Play(GAMETYPE.RHYTHM, 1, LEVEL_DIFFICULTY.Medium, 300, 55, true);
			// The bests stay as they were, while coins (10 + 30 = 40) and the total (4000 + 300 =
			// 4300) still grow, and the score is still posted.
			Assert.Equal(3, Pref("LEVEL_RANKRHYTHMSummer BreezeMedium"));
			Assert.Equal(2000, Pref("LEVEL_SCORERHYTHMSummer Breeze"));
			Assert.Equal(40, Pref("CURRENT_COIN"));
			Assert.Equal(4300, Pref("SCORE_CUMULATIVE"));
			Assert.Equal(new long[] { 300 }, platform.Scores["board-RHYTHM002"]);
			Host.Step();
			Assert.Equal("Fanfare_Stars", QueuedClip());
			Assert.Equal("Star2_Cheer", manager.audio.clip.name);
			Host.Run(2.5f);
			// After 2.5 s, the first two stars, due at 0.5 and 1.0 s, are lit.
			Assert.Equal(new[] { true, true, false, false }, Array.ConvertAll(lit, l => l.activeSelf));
			Assert.Empty(Host.Errors);
		}
	}
}
