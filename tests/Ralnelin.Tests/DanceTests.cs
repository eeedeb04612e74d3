/*
 * Builds the dance scene by hand from its components and an inactive set of prefab objects. It
 * then plays rounds by feeding touches frame by frame through Host, and checks grades, scores, the
 * chain display, face frames, pause and the tutorial against the Easy, Medium and Hard charts
 * loaded from Resources. Dance wires every reference the scene needs and collects each grade
 * RhythmGameplay reports into grades. It also replaces the Score scene, so loading that scene
 * captures the SConf_ScoreScreen the round hands on. Each gesture helper first waits for a song
 * time with At and then sends one gesture's frames, so a test must call them in song order. The
 * last few tests drive the input recognizer, the flash spawner and the song player on their own.
 */
using System.Collections.Generic;
using System.Linq;
using ralnelin.ui;
using UnityEngine;
using Xunit;
using Gesture = RhythmInputReconizer.RhythmInputType;

namespace Ralnelin.Tests
{
	public class DanceTests : WorldTest
	{
		/// <summary>
		/// A SceneState whose Read returns GetInitializedConfig&lt;T&gt;(). The replaced Score
		/// scene uses it to pick up the config the round left for it.
		/// </summary>
		class ConfigReader : SceneState
		{
			public T Read<T>() where T : SceneConfig, new() { return GetInitializedConfig<T>(); }
		}

		/// <summary>
		/// Sets SmoothAudioTime directly, so a test can start the player at a negative time and
		/// watch the lead-in before the audio begins.
		/// </summary>
		class LeadInSongPlayer : RhythmSongPlayer
		{
			public void StartAt(float time) { SmoothAudioTime = time; }
		}

		/// <summary>
		/// These fields are set by Dance and shared by the helpers and assertions of a single test.
		/// </summary>
		RhythmGameplay game;
		RhythmSongPlayer player;
		RhythmTutorial tutorial;
		GameObject pauseButton;
		UILabel resultLabel, chainLabel;
		Material mouth, eyeL, eyeR;
		/// <summary>
		/// Stays null until the Score scene is loaded. WaitForScore polls it.
		/// </summary>
		SConf_ScoreScreen result;
		/// <summary>
		/// Every RhythmResult the gameplay reports through OnReturnResult, in the order reported.
		/// </summary>
		readonly List<RhythmResult> grades = new List<RhythmResult>();
		/// <summary>
		/// The six tutorial finger hints in the order Dance assigns them: tap, two-finger tap,
		/// swipe up, swipe down, hold-release, release. PausedWithHint indexes them in this order.
		/// </summary>
		readonly Transform[] hints = new Transform[6];
		readonly List<GameObject> girls = new List<GameObject>();

		static GameObject Node(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		static T Add<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }

		/// <summary>The fade after which a pooled text goes back to its pool.</summary>
		static TweenAlpha FadeOut(Component text)
		{
			TweenAlpha fade = Add<TweenAlpha>(text);
			fade.to = 0f;
			// The finish message goes to the text's own object, which is where OnFadeOutCompleted
			// is expected.
			fade.eventReceiver = text.gameObject;
			fade.callWhenFinished = "OnFadeOutCompleted";
			return fade;
		}

		/// <summary>The dance scene as the scene holds it, loaded from level select with this level config.</summary>
		void Dance(LEVEL_DIFFICULTY difficulty, bool showTutorial = false)
		{
			// The config is set before any scene object exists, so the scene finds difficulty,
			// tutorial flag and song 0 already in place when it activates.
			SceneLoadingManager.Instance.SetSceneConfig(new SConf_InGameLevel { difficulty = difficulty, showTutorial = showTutorial, songIndex = 0 });
			// When the round loads "Score", this runs instead of a real scene. It reads the config
			// the round handed on and stores it in result.
			Host.Scenes["Score"] = () => result = new GameObject("state").AddComponent<ConfigReader>().Read<SConf_ScoreScreen>();
			// Kept from the start scene.
			new GameObject("[ATInternet Manager]").AddComponent<ralnelin.ATInternetManager>();

			// Stands for the prefab assets the scene refers to.
			GameObject prefabs = new GameObject("Prefabs");
			// Nothing under the inactive holder runs. The gameplay only receives references to
			// these objects.
			prefabs.SetActive(false);
			UILWFObject[] fx = new UILWFObject[4];
			for (int i = 0; i < 4; i++)
			{
				fx[i] = Child<UILWFObject>(prefabs, "FX" + i);
				Add<AutoTimingDespawn>(fx[i]);
			}
			UISprite[] notes = new UISprite[7];
			for (int i = 0; i < 7; i++) notes[i] = Child<UISprite>(prefabs, "Note" + i);
			ResultText resultText = Child<ResultText>(prefabs);
			resultText.Label = Add<UILabel>(resultText);
			resultText.tweenAlpha = FadeOut(resultText);
			resultText.tweenEvent = Add<iTweenEvent>(resultText);
			ChainText chainText = Child<ChainText>(prefabs);
			chainText.textChain = Add<UILabel>(chainText);
			chainText.lwfEffect = Child<UILWFObject>(chainText.gameObject);
			chainText.tweenerText_alpha = FadeOut(chainText);
			chainText.tweenerText_position = Add<TweenPosition>(chainText);

			GameObject root = SceneRoot("Dance");
			player = Child<RhythmSongPlayer>(root);
			LLRRhythmDifficultySelector selector = Child<LLRRhythmDifficultySelector>(root);
			selector.songPlayer = player;
			// The three charts, in the order Easy, Medium, Hard, from Resources/Rhythm.
			selector.songDataList = new[] { "Easy", "Medium", "Hard" }.Select(d => Resources.Load<RhythmSongData>("Rhythm/MorningSong_" + d)).ToArray();
			CountDownController countdown = Child<CountDownController>(root);
			countdown.playAutomatically = true;
			countdown.countDownTexture = Child<UITexture>(root);
			// 24000 samples at 8000 Hz make a 3 s countdown clip. The first test expects the song
			// to start at about 3 s.
			countdown.audio.clip = AudioClip.Create("Countdown", 24000, 1, 8000, false, false);
			Child<RhythmInputReconizer>(root);

			game = Child<RhythmGameplay>(root);
			game.countdownController = countdown;
			game.songPlayer = player;
			game.songNameData = Resources.Load<ralnelin.data.SongData>("SongData");
			game.timelineRoot = Node(root, "Timeline").transform;
			game.timelineCurrentBar = Child<UILWFObject>(root);
			game.yelloGlowLine = Child<UILWFObject>(root);
			game.spriteResource_Tap = notes[0];
			game.spriteResource_TapTwo = notes[1];
			game.spriteResource_SwipeUp = notes[2];
			game.spriteResource_SwipeDown = notes[3];
			game.spriteResource_HoldStart = notes[4];
			game.spriteResource_Hold = notes[5];
			game.spriteResource_HoldEnd = notes[6];
			game.lwfResource_Perfect = fx[0];
			game.lwfResource_Great = fx[1];
			game.lwfResource_Good = fx[2];
			game.lwfResource_Chain = fx[3];
			game.prefabResource_ResultText = resultText;
			game.prefabResource_ChainText = chainText;
			game.label_SongName = Child<UILabel>(root);
			game.label_Artist = Child<UILabel>(root);
			game.fireworks = Child<ParticleSystem>(root);
			game.aura = Child<ParticleSystem>(root);
			game.cheering = Child<AudioSource>(root);
			// A click on the pause object reaches the gameplay through UIButtonMessage as
			// OnClickPauseButton. That is the route UICamera.Click takes in the tests.
			game.pauseButton = Child<ralnelin.Common.NGUI.UIAnimatedButton>(root, "Pause");
			pauseButton = game.pauseButton.gameObject;
			pauseButton.AddComponent<BoxCollider>();
			pauseButton.AddComponent<UISprite>();
			UIButtonMessage message = pauseButton.AddComponent<UIButtonMessage>();
			message.target = game.gameObject;
			message.functionName = "OnClickPauseButton";

			// Four dancers tagged Player, with Lin first. Each has Idle, Fall and a 2 s Dance
			// clip, and the first test looks at Fall to see that a miss reached the dancers.
			string[] names = { "Lin", "Dancer2", "Dancer3", "Dancer4" };
			AnimationClip idle = new AnimationClip { name = "Idle", length = 1f };
			AnimationClip fall = new AnimationClip { name = "Fall", length = 1f };
			foreach (string name in names)
			{
				RhythmCharacterController girl = Child<RhythmCharacterController>(root, name);
				girl.tag = "Player";
				girl.animation.AddClip(idle, "Idle");
				girl.animation.AddClip(fall, "Fall");
				girl.animation.AddClip(new AnimationClip { name = "Dance", length = 2f }, "Dance");
				girl.idleAnimation = idle;
				girl.fallAnimation = fall;
				girl.danceAnimationNames = new[] { "Dance" };
				girl.hearts = Child<ParticleSystem>(girl.gameObject);
				girls.Add(girl.gameObject);
			}
			game.girls = girls.ToArray();
			// Only the names are set on these materials. The tests read mainTexture.name
			// afterwards to see which face frame the scene put on.
			mouth = new Material { name = "Lin_mouth" };
			eyeL = new Material { name = "Lin_Face_L" };
			eyeR = new Material { name = "Lin_Face_R" };
			// The left eye has a second material (its highlight), so one renderer steps two materials.
			Child<Renderer>(girls[0]).materials = new[] { mouth, eyeL, eyeR, new Material { name = "Lin_Face_L_Highlight" } };

			Child<RhythmDanceController>(root);
			Child<RhythmFacialController>(root);
			UILabel score = Child<UILabel>(root, "Score");
			Add<RhythmScoreController>(score).gameplay = game;
			// Kept so tests can read the chain text, such as "Chain x 1.5", or an empty string
			// after a miss.
			chainLabel = score.GetComponent<RhythmScoreController>().chainLabel = Child<UILabel>(root);
			resultLabel = Child<UILabel>(root, "Result");
			Add<TweenScale>(resultLabel);
			Add<TweenPosition>(resultLabel);
			Add<RhythmScoreResult>(resultLabel).gameplay = game;

			tutorial = Child<RhythmTutorial>(root);
			tutorial.songPlayer = player;
			tutorial.gameplay = game;
			for (int i = 0; i < 6; i++) hints[i] = Node(root, "Hint" + i).transform;
			tutorial.lwfFingerTap = hints[0];
			tutorial.lwfFingerDoubleTap = hints[1];
			tutorial.lwfFingerSwipeUp = hints[2];
			tutorial.lwfFingerSwipeDown = hints[3];
			tutorial.lwfFingerHoldRelease = hints[4];
			tutorial.lwfFingerRelease = hints[5];
			// The tutorial's pause button is a UIImageButton on the same object the gameplay's
			// pause message uses.
			tutorial.button_pause = pauseButton.AddComponent<UIImageButton>();
			tutorial.tweenBlackFade = Child<TweenAlpha>(root);
			tutorial.tweenMaskCircleScale_TopLeft = Child<TweenScale>(root);
			tutorial.tweenMaskCircleScale_Center = Child<TweenScale>(root);
			tutorial.tweenMaskCircleRingScale_TopLeft = Child<TweenScale>(root);
			tutorial.tweenMaskCircleRingScale_Center = Child<TweenScale>(root);
			tutorial.tutorialSoundCheering = Child<RandomAudioPlayer>(root);

			// The root is activated last, so every component wakes with all its references already
			// set.
			root.SetActive(true);
			// Subscribed before the first step, so a grade reported on the first frame is still
			// collected.
			game.OnReturnResult += grades.Add;
			Host.Step();
		}

		static Touch Finger(TouchPhase phase, float dy = 0f, int id = 0)
		{
			// Finger id 0 sits at (200, 300) and id 1 at (300, 300). dy shifts the finger
			// vertically, so an Ended touch 100 above its Began reads as a swipe up and one at
			// -100 as a swipe down.
			return new Touch { fingerId = id, phase = phase, position = new Vector2(200f + 100f * id, 300f + dy) };
		}

		/// <summary>One frame with these fingers on the screen (on a phone a finger also holds mouse button 0).</summary>
		static void Frame(params Touch[] touches)
		{
			Host.SetTouches(touches);
			// Mouse button 0 is held while the first finger is down, and released on the frame it
			// ends or when no finger is left.
			Host.SetMouseButton(0, touches.Length > 0 && touches[0].phase != TouchPhase.Ended);
			Host.Step();
		}

		void At(float songTime)
		{
			// Waits until the player's time is within 20 ms of songTime, so the gesture that
			// follows lands at about that time. It fails the test if this does not happen within
			// the 15 s passed to RunUntil. Since time never goes below 0 once playing, At(0)
			// returns at once, which lets the tutorial tests gesture into a paused frame.
			Assert.True(Host.RunUntil(() => player.GetCurrentTime() >= songTime - 0.02f, 15f));
		}

		void Tap(float at)
		{
			// Three frames: the finger goes down, lifts on the next frame, then an empty frame
			// clears the touches and the mouse button.
			At(at);
			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Ended));
			Frame();
		}

		void TwoFingerTap(float at)
		{
			At(at);
			// Both fingers begin and end on the same frames, which the recognizer reads as one
			// two-finger tap.
			Frame(Finger(TouchPhase.Began), Finger(TouchPhase.Began, 0f, 1));
			Frame(Finger(TouchPhase.Ended), Finger(TouchPhase.Ended, 0f, 1));
			Frame();
		}

		void Swipe(float at, float dy)
		{
			At(at);
			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Ended, dy));
			Frame();
		}

		void Hold(float from, float to)
		{
			// The finger stays down as Stationary while time runs on to `to`. The Ended frame is
			// only sent then, so `to - from` sets how long the hold lasts.
			At(from);
			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Stationary));
			At(to);
			Frame(Finger(TouchPhase.Ended));
			Frame();
		}

		void WaitForScore()
		{
			Assert.True(Host.RunUntil(() => result != null, 15f));
		}

		/// <summary>
		/// Gives null while no texture is on the material, otherwise the texture's name, which
		/// names the face frame shown.
		/// </summary>
		static string FrameOf(Material material) { return material.mainTexture == null ? null : material.mainTexture.name; }

		string MouthFrame { get { return FrameOf(mouth); } }

		/// <summary>
		/// One Easy round with a mix of hits, late hits, a wrong swipe and an untouched note. It
		/// checks the song labels, face frames, grades and what reaches the score screen. Easy's
		/// notes are: taps at 1.0 and 1.6 s, a two-finger tap at 2.2 s, a swipe up at 2.8 s, a
		/// swipe down at 3.4 s, a hold from 4.0 to 5.0 s, and taps at 5.8 and 6.6 s.
		/// </summary>
		[Fact]
		public void DanceRoundGradesTouchesAndHandsTheResultToScore()
		{
			Dance(LEVEL_DIFFICULTY.Easy);
			// The check uses Unity's overloaded ==, so it passes if the tutorial component has
			// been destroyed because showTutorial is off.
			Assert.True(tutorial == null);
			Assert.Equal("Morning Song", game.label_SongName.text);
			Assert.Equal("RalneLin", game.label_Artist.text);
			Assert.Equal("Lin_Mouth_Shut_Normal01", MouthFrame);

			// The click falls inside the 3 s countdown. Time keeps running at scale 1 and the song
			// still starts at about 3 s, so a pause there does not hold the round.
			Host.Run(2f);
			UICamera.Click(pauseButton);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(player.IsPlaying());
			Assert.True(Host.RunUntil(player.IsPlaying, 2f));
			Assert.InRange(Time.time, 3f, 3.2f);
			// Both eyes show the same frame all through a blink.
			Assert.True(Host.RunUntil(() => FrameOf(eyeL) == "Lin_Eye_L_Normal02", 0.5f));
			for (int k = 0; k < 8; k++, Host.Step()) Assert.Equal(FrameOf(eyeL).Replace("_L_", "_R_"), FrameOf(eyeR));

			Tap(1.0f);
			Assert.Equal("Perfect", resultLabel.text);
			Assert.StartsWith("Lin_Mouth_Idle_Normal0", MouthFrame);
			// A tap 0.15 s late grades Good, while the tap 0.24 s late further on grades Okay.
			Tap(1.6f + 0.15f); // late
			TwoFingerTap(2.2f);
			Swipe(2.8f, 100f);
			Swipe(3.4f, 100f); // up, on a swipe-down note
			Hold(4.0f, 5.0f);
			// The tap at 5.8 s is left untouched.
			At(6.2f);
			Assert.Equal("Lin_Mouth_Hold_Normal01", MouthFrame);
			Assert.Equal(new[] { "Lin_Eye_L_Normal01", "Lin_Eye_R_Normal01" }, new[] { eyeL.mainTexture.name, eyeR.mainTexture.name });
			Tap(6.6f + 0.24f); // later
			// After the misses, at least one dancer has started its Fall clip.
			Assert.Contains(girls, g => g.animation["Fall"].time > 0f);
			WaitForScore();

			// Eight grades for nine notes: the untouched tap at 5.8 s reports none, and the wrong
			// swipe reports Missed.
			Assert.Equal(new[] { RhythmResult.Perfect, RhythmResult.Good, RhythmResult.Perfect, RhythmResult.Perfect, RhythmResult.Missed,
				RhythmResult.Perfect, RhythmResult.Perfect, RhythmResult.Okay }, grades);
			Assert.Equal(GAMETYPE.RHYTHM, result.gameType);
			Assert.Equal(0, result.songIndex);
			// Good is counted as great and Okay as good in the score screen's tallies.
			Assert.Equal(new[] { 5, 1, 1 }, new[] { result.result_perfect, result.result_great, result.result_good });
			// 22 + 14 + 40 + 34 + 0 + 22 (a hold start is scored as a tap) + 28 + 8; (5 + 0.75 + 0.5) / 9 notes.
			Assert.Equal(168, result.result_score);
			Assert.Equal(69, result.result_percent);
			// 17 matches 168 / 10 rounded up.
			Assert.Equal(17, result.result_coin);
			// This round has more than one miss and leaves the key unset. The next test sets it
			// with exactly one miss.
			Assert.False(PlayerPrefs.HasKey("TEMP_MISS_ONE_NOTE"));
			Assert.Empty(Host.Errors);
		}

		/// <summary>
		/// A Medium round where the hold is lifted early: only the hold's end fails. Medium's notes
		/// are: a tap at 1.0 s, a two-finger tap at 1.6 s, swipes at 2.2 and 2.8 s, a hold from 3.6
		/// to 5.0 s, and taps at 5.8 and 6.4 s.
		/// </summary>
		[Fact]
		public void ABrokenHoldFailsItsEndAndOneMissSetsTheFlag()
		{
			Dance(LEVEL_DIFFICULTY.Medium);
			Assert.True(Host.RunUntil(player.IsPlaying, 4f));
			Tap(1.0f);
			TwoFingerTap(1.6f);
			Swipe(2.2f, 100f);
			Swipe(2.8f, -100f);
			Hold(3.6f, 4.2f); // lifted 0.8 s before its end
			// Lifting early fails the hold end at once. The current note moves past it to index 6
			// while the song is still near 4.2 s, not at the hold's 5.0 s end.
			Assert.Equal(6, game.GetCurrentNoteIndex());
			Assert.InRange(player.GetCurrentTime(), 4.2f, 4.4f);
			Tap(5.8f);
			Tap(6.4f);
			WaitForScore();

			// Every note but the broken hold end grades Perfect: the hold start and six other
			// notes.
			Assert.Equal(7, result.result_perfect);
			// With exactly one missed note, the round stores 1 under TEMP_MISS_ONE_NOTE.
			Assert.Equal(1, PlayerPrefs.GetInt("TEMP_MISS_ONE_NOTE"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PauseStopsTimeAndInput()
		{
			Dance(LEVEL_DIFFICULTY.Easy);
			Assert.True(Host.RunUntil(player.IsPlaying, 4f));
			At(0.9f);
			UICamera.Click(pauseButton);
			float pausedAt = player.GetCurrentTime(), audioAt = player.audio.time;
			// At(0) returns at once, so this tap reaches the paused game. It must neither grade a
			// note nor move the note index.
			Tap(0f); // while paused
			Host.Run(2f);
			// Unlike a click during the countdown, pausing in play sets timeScale to 0 and freezes
			// both the player's time and the audio position.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(pausedAt, player.GetCurrentTime());
			Assert.Equal(audioAt, player.audio.time);
			Assert.Empty(grades);
			Assert.Equal(0, game.GetCurrentNoteIndex());

			UICamera.Click(pauseButton);
			// The second click resumes, and the first note at 1.0 s still grades Perfect.
			Tap(1.0f);
			Assert.Equal(new[] { RhythmResult.Perfect }, grades);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ChainMultiplierClimbsEveryFiveHitsAndResetsOnAMiss()
		{
			Dance(LEVEL_DIFFICULTY.Hard);
			List<float> scores = new List<float>();
			game.OnReturnScore += scores.Add;
			Assert.True(Host.RunUntil(player.IsPlaying, 4f));
			// Twenty-six taps, 0.2 s apart from 0.6 s to 5.6 s on the Hard chart. Tap k is hit k +
			// 1 of the chain.
			for (int k = 0; k < 26; k++)
			{
				Tap(0.6f + 0.2f * k);
				// The glow line is on from the fifteenth hit, the same hit at which the multiplier
				// reaches 3.
				Assert.Equal(k >= 14, game.yelloGlowLine.gameObject.activeSelf);
				if (k == 4) Assert.Equal("Chain x 1.5", chainLabel.text);
			}
			Assert.Equal("Chain x 5", chainLabel.text);
			// The tap at 5.8 s is left untouched.
			TwoFingerTap(6.2f);

			// Tap Perfect is 22 and two-finger tap Perfect 40, times the multiplier of the chain.
			float[] multipliers = { 1f, 1f, 1f, 1f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 2f, 2f, 2f, 2f, 2f, 3f, 3f, 3f, 3f, 3f, 4f, 4f, 4f, 4f, 4f, 5f, 5f };
			// The first 26 scores follow the chain. The untouched tap at 5.8 s ends the chain, so
			// the two-finger tap scores its base 40 and reports no multiplier.
			Assert.Equal(multipliers.Select(m => 22f * m).Concat(new[] { 40f }), scores);
			Assert.False(game.yelloGlowLine.gameObject.activeSelf);
			Assert.Equal("", chainLabel.text);
			Assert.Empty(Host.Errors);
		}

		void PausedWithHint(float noteTime, int hint)
		{
			// Waits for the tutorial's pause, then lets half a second pass to show the pause
			// holds. The song must have stopped within 50 ms after the note's time, with only the
			// given hint shown.
			Assert.True(Host.RunUntil(() => Time.timeScale == 0f, 10f));
			Host.Run(0.5f);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(player.IsPlaying());
			Assert.InRange(player.GetCurrentTime(), noteTime, noteTime + 0.05f);
			for (int i = 0; i < hints.Length; i++) Assert.Equal(i == hint, hints[i].gameObject.activeSelf);
		}

		void GoesOn()
		{
			Assert.Equal(1f, Time.timeScale);
			Assert.True(player.IsPlaying());
			Assert.DoesNotContain(hints, h => h.gameObject.activeSelf);
		}

		/// <summary>
		/// With the tutorial on, the round pauses at the first note of each kind: tap at 1.0 s,
		/// two-finger tap at 2.2 s, swipe up at 2.8 s, swipe down at 3.4 s, hold start at 4.0 s and
		/// hold end at 5.0 s. Only the gesture a note asks for resumes play. The second tap at 1.6
		/// s causes no pause.
		/// </summary>
		[Fact]
		public void TutorialPausesAtTheFirstNoteOfEachKindUntilTheRightGesture()
		{
			Dance(LEVEL_DIFFICULTY.Easy, true);
			PausedWithHint(1.0f, 0);
			Tap(0f);
			GoesOn();
			Tap(1.6f);
			GoesOn();
			PausedWithHint(2.2f, 1);
			Tap(0f); // not the gesture asked for
			PausedWithHint(2.2f, 1);
			TwoFingerTap(0f);
			GoesOn();
			PausedWithHint(2.8f, 2);
			Swipe(0f, 100f);
			PausedWithHint(3.4f, 3);
			Swipe(0f, -100f);
			PausedWithHint(4.0f, 4);
			// Putting the finger down resumes the round. The finger stays down until the tutorial
			// pauses again at the hold's end.
			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Stationary));
			GoesOn();
			PausedWithHint(5.0f, 5);
			Frame(Finger(TouchPhase.Ended));
			Frame();
			GoesOn();
			Tap(5.8f);
			Tap(6.6f);
			WaitForScore();

			// All nine notes grade Perfect, including the six played while the round was paused.
			Assert.Equal(9, result.result_perfect);
			Assert.Empty(Host.Errors);
		}

		/// <summary>
		/// Runs the recognizer without a scene. Each gesture it finds is reported through
		/// OnToggleAction and collected in order.
		/// </summary>
		[Fact]
		public void InputReconizerTurnsTouchesIntoGestures()
		{
			RhythmInputReconizer input = new GameObject("input").AddComponent<RhythmInputReconizer>();
			List<Gesture> seen = new List<Gesture>();
			input.OnToggleAction += seen.Add;

			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Ended));
			Frame(Finger(TouchPhase.Began), Finger(TouchPhase.Began, 0f, 1));
			Frame(Finger(TouchPhase.Ended), Finger(TouchPhase.Ended, 0f, 1));
			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Ended, 100f));
			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Ended, -100f));
			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Stationary));
			// A finger kept down for 0.4 s becomes a hold. HoldStart is reported and IsHold stays
			// true until the finger lifts.
			Host.Run(0.4f);
			Assert.True(input.IsHold);
			Frame(Finger(TouchPhase.Ended));
			Frame();
			Assert.False(input.IsHold);
			// A slide sideways is no swipe, and a slow lift is no tap.
			Frame(Finger(TouchPhase.Began));
			Frame(new Touch { phase = TouchPhase.Moved, position = new Vector2(500f, 300f) });
			Frame(new Touch { phase = TouchPhase.Ended, position = new Vector2(500f, 400f) });
			Frame(Finger(TouchPhase.Began));
			Frame(Finger(TouchPhase.Moved));
			Host.Run(0.2f);
			Frame(Finger(TouchPhase.Ended));

			// One gesture for each touch sequence before the sideways slide: HoldStart comes from
			// the 0.4 s wait and HoldEnd from the lift after it. The last two sequences add none.
			Assert.Equal(new[] { Gesture.Tap, Gesture.TwoFingerTap, Gesture.SwipeUp, Gesture.SwipeDown, Gesture.HoldStart, Gesture.HoldEnd }, seen);
		}

		[Fact]
		public void AFlashAppearsAfterItsDelayAtTheScaleSet()
		{
			FlashEffectSpawner spawner = new GameObject("spawner").AddComponent<FlashEffectSpawner>();
			spawner.FlashObjectPrefab = new GameObject("Flash");
			spawner.Delay = 0.5f;
			spawner.ScaleInputType = InputType.Vector3;
			spawner.Vector3Scale = new Vector3(2f, 2f, 1f);
			// The spawn waits Delay seconds, so after 0.6 s the clone exists with the Vector3
			// scale applied.
			spawner.SpawnFlashObject();
			Host.Run(0.6f);
			Assert.Equal(new Vector3(2f, 2f, 1f), GameObject.Find("Flash(Clone)").transform.localScale);
		}

		[Fact]
		public void SongPlayerWithANegativeStartTimeStartsTheAudioAfterTheDelay()
		{
			LeadInSongPlayer song = new GameObject("song").AddComponent<LeadInSongPlayer>();
			song.SetSong(Resources.Load<RhythmSongData>("Rhythm/MorningSong_Easy"));
			song.StartAt(-2f);
			song.Play();
			Host.Run(1f);
			Assert.False(song.audio.isPlaying);
			Assert.InRange(song.GetCurrentTime(), -1.05f, -0.95f);
			Host.Run(1.5f);
			Assert.True(song.audio.isPlaying);
			Assert.InRange(song.audio.time, 0.45f, 0.55f);
			Assert.InRange(song.GetCurrentTime(), 0.45f, 0.55f);
			// A stop during the lead-in drops the pending start.
			song.Stop();
			song.StartAt(-1f);
			song.Play();
			Host.Run(0.5f);
			song.Stop();
			// This runs past the point where the 1 s lead-in would have ended, so a start left
			// pending after Stop would show in isPlaying.
			Host.Run(1f);
			Assert.False(song.audio.isPlaying);
			Assert.Empty(Host.Errors);
		}
	}
}
