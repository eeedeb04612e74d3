/*
 * Builds the "Karaoke game" scene by hand, with an inactive prefab root and a scene root, and runs
 * rounds against the first song. Sing writes the song's sheet as sine tones into a WAV file.
 * WithMicrophone sets the RALNELIN_MICROPHONE environment variable to that file for one round and
 * then restores it. The round tests check the order of movie, countdown, recording, music and
 * score screen, plus the pause and cancel paths. The other tests call ScoreController through Word
 * to check word grades, points per difficulty and the chain multiplier, and cover lyric rows,
 * pitch names and decibels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ralnelin;
using ralnelin.Common.NGUI;
using ralnelin.data;
using ralnelin.template;
using ralnelin.ui;
using ralnelin.util;
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	public class KaraokeTests : WorldTest
	{
		/// <summary>
		/// Kept by BuildScene so the chain test can count the effects spawned under the timeline
		/// and centre roots.
		/// </summary>
		KaraokeEffectController effects;

		static ResultPoint Points(int perfect, int great, int good)
		{
			ResultPoint points = new ResultPoint();
			points.perfect = perfect;
			points.great = great;
			points.good = good;
			return points;
		}

		static Transform Node(GameObject parent, string name)
		{
			Transform node = new GameObject(name).transform;
			node.parent = parent.transform;
			return node;
		}

		static UILabel Label(GameObject parent) { return Child<UILabel>(parent, "Label"); }

		/// <summary>The "Karaoke game" scene for the first song, reached from level select with the given difficulty.</summary>
		KaraokeGameplay BuildScene(LEVEL_DIFFICULTY difficulty, int lyricRows = 2, bool microphoneController = true)
		{
			new GameObject("[ATInternet Manager]").AddComponent<ATInternetManager>(); // left by the app start
			SConf_InGameLevel config = new SConf_InGameLevel();
			// The config is cleaned before songIndex and difficulty are set, and it is set on the
			// loading manager before the scene exists.
			config.InitialCleanConfig();
			config.songIndex = 0;
			config.difficulty = difficulty;
			SceneLoadingManager.Instance.SetSceneConfig(config);

			GameObject prefabs = SceneRoot("Prefabs"); // never activated: the prefabs the scene refers to
			GameObject root = SceneRoot("Karaoke game");
			KaraokeGameplay game = Child<KaraokeGameplay>(root, "Gameplay"); // wakes before the movie player it hooks
			game.tag = "GameController";
			game.songData = Resources.Load<SongData>("SongData");
			game.karaokeDataObject = Resources.Load<KaraokeDataScriptableObject>("KaraokeData");
			AudioSource music = game.musicSource = Child<AudioSource>(root, "Music");
			music.playOnAwake = false;
			game.microphoneSource = Child<AudioSource>(root, "[Microphone Controller]");
			game.microphoneSource.playOnAwake = false;
			// Left out when the cancel test wants the round to create its own microphone
			// controller.
			if (microphoneController) game.microphoneSource.gameObject.AddComponent<MicrophoneController>();

			game.moviePlayer = Child<MoviePlayer>(root, "Movie");
			game.moviePlayer.movieScreen = Child<MediaPlayerCtrl>(root, "Screen").gameObject;
			game.moviePlayer.movieScreen.AddComponent<Renderer>();
			CountDownController countdown = game.countdownController = Child<CountDownController>(root, "Countdown");
			countdown.audio.playOnAwake = false;
			countdown.audio.clip = Resources.Load<AudioClip>("Audio/Countdown");
			countdown.countDownTexture = Child<UITexture>(root, "CountdownTexture");
			// Textures Countdown3, Countdown2 and Countdown1 show at 0, 1 and 2 s of the countdown
			// audio. The round test finds Countdown2 after 1.1 s.
			for (int i = 0; i < 3; i++)
				countdown.countDownTextureInfos.Add(new CountDownTextureInfo { textureResourcePath = "Countdown/Countdown" + (3 - i), audioTimeToShowThisTexture = i });
			game.tutorialSoundCheering = Child<RandomAudioPlayer>(root, "Cheering");
			game.pauseButton = Child<UIAnimatedButton>(root, "PauseButton");
			game.pauseButton.gameObject.AddComponent<BoxCollider>();
			game.pauseButton.ButtonBackground = Child<UISprite>(game.pauseButton.gameObject, "Background");
			UIButtonMessage message = game.pauseButton.gameObject.AddComponent<UIButtonMessage>();
			message.target = game.gameObject;
			message.functionName = "OnClickPauseButton";

			KaraokeDifficultyController difficultyController = game.difficultyController = Child<KaraokeDifficultyController>(root, "Difficulty");
			difficultyController.KaraokeDifficultyData = Resources.Load<KaraokeDifficultyData>("KaraokeDifficultyData");
			ResultText resultText = Child<ResultText>(prefabs, "ResultText");
			resultText.Label = resultText.gameObject.AddComponent<UILabel>();
			resultText.tweenAlpha = resultText.gameObject.AddComponent<TweenAlpha>();
			resultText.tweenAlpha.to = 0f;
			resultText.tweenAlpha.eventReceiver = resultText.gameObject;
			resultText.tweenAlpha.callWhenFinished = "OnFadeOutCompleted";
			resultText.tweenEvent = resultText.gameObject.AddComponent<iTweenEvent>();
			ScoreController score = game.scoreController = Child<ScoreController>(root, "Score");
			// Perfect, great and good points for each difficulty, Easy first. The chain test
			// scores 50 per Easy perfect word, and the grading test expects Hard's 150, 90 and 45.
			score.resultPoints = new ResultPoint[] { Points(50, 30, 10), Points(100, 60, 30), Points(150, 90, 45) };
			score.resultTextPrefab = resultText;
			score.scoreLabel = Label(score.gameObject).gameObject.AddComponent<UINumberUpwardRoller>();
			score.resultTextParent = Node(root, "Results");
			score.difficultyController = difficultyController;
			score.wordResultLabel = Label(score.gameObject);
			PitchRecognizer recognizer = game.pitchRecognizer = Child<PitchRecognizer>(root, "PitchRecognizer");
			recognizer.musicSource = music;
			recognizer.microphoneSource = game.microphoneSource;
			recognizer.scoreController = score;
			recognizer.musicPitchLabel = Label(recognizer.gameObject);
			recognizer.playerPitchLabel = Label(recognizer.gameObject);
			recognizer.offsetLabel = Label(recognizer.gameObject);
			recognizer.decibelLabel = Label(recognizer.gameObject);

			effects = Child<KaraokeEffectController>(root, "Effects");
			effects.timelineRoot = Node(root, "Timeline");
			effects.centerScreenRoot = Node(root, "Center");
			// All four effects share one prefab, so the tests count copies under each root rather
			// than telling the effects apart.
			effects.lwfResource_Perfect = effects.lwfResource_TenWordsPerfectCombo = effects.lwfResource_FiveWordsGoodCombo =
				effects.lwfResource_TwentyWordsGoodCombo = Child<UILWFObject>(prefabs, "Effect");
			effects.lwfCriteriaBar = Child<UILWFObject>(root, "CriteriaBar");

			UILyric uiLyric = Child<UILyric>(prefabs, "Lyric");
			uiLyric.gameObject.AddComponent<UIPanel>();
			Label(uiLyric.gameObject).font = Child<UIFont>(prefabs, "Font");
			LyricController lyrics = game.lyricController = Child<LyricController>(root, "Lyrics");
			lyrics.spacePixel = 8f;
			// A line appears 0.3 s before its first word is sung. The lyric test expects the first
			// line, sung at 0.5 s, to show by 0.25 s.
			lyrics.showLyricBeforeActualSingingTime = 0.3f;
			lyrics.uiLyricPrefab = uiLyric;
			lyrics.musicSource = music;
			lyrics.lyricsBackgroundBox = Child<iTweenEvent>(root, "LyricsBox").gameObject;
			// lyricRows sets how many lyric lines can be on screen at once.
			lyrics.lyricLineControllers = new LyricLineController[lyricRows];
			for (int i = 0; i < lyricRows; i++) lyrics.lyricLineControllers[i] = Child<LyricLineController>(lyrics.gameObject, "Row");

			PitchController pitches = game.pitchController = Child<PitchController>(root, "Pitches");
			pitches.pitchSpeed = 200f;
			pitches.bluePitchPanel = Node(pitches.gameObject, "Blue");
			pitches.greyPitchPanel = Node(pitches.gameObject, "Grey");
			pitches.pitchAreaVerticalBegin = Node(pitches.gameObject, "Bottom");
			pitches.pitchAreaVerticalEnd = Node(pitches.gameObject, "Top");
			// The pitch area's end nodes lie 160 above the bottom and 800 to the right of Now.
			pitches.pitchAreaVerticalEnd.localPosition = new Vector3(0f, 160f, 0f);
			pitches.pitchAreaHorizontalBegin = Node(pitches.gameObject, "Right");
			pitches.pitchAreaHorizontalBegin.localPosition = new Vector3(800f, 0f, 0f);
			pitches.pitchAreaHorizontalEnd = Node(pitches.gameObject, "Now");
			pitches.pitchHeadPrefab = pitches.pitchBodyPrefab = pitches.pitchTailPrefab = Child<UISprite>(prefabs, "Bar");
			pitches.musicSource = music;

			// Nothing under the root wakes until this point, when all the references above are in
			// place.
			root.SetActive(true);
			return game;
		}

		/// <summary>A WAV in DataPath of the first song's sheet sung into the microphone, each word shifted by the given
		/// semitones (null: not sung), starting when the music does: the given delay after the recording.</summary>
		string Sing(float delay, params int?[] shifts)
		{
			// Samples per second. The header below writes it both as the sample rate and, doubled,
			// as the byte rate for 16-bit mono.
			const int rate = 44100;
			TextAsset sheet = Resources.Load<TextAsset>("Songs/MorningSong_Sheet");
			List<PitchData> notes = PitchHelper.GetPitchDatas(CSVReader.SplitCsvGrid(sheet.text));
			// Eight seconds of 16-bit mono samples. Any tone that runs past delay + 8 s would fall
			// outside this array.
			short[] samples = new short[8 * rate];
			for (int n = 0; n < notes.Count; n++)
			{
				// shifts needs one entry per sheet note. A null entry leaves that word's span
				// silent.
				if (shifts[n] == null) continue;
				// Semitones from A4: the pitch's index in ascendingOrderPitches minus 9, plus 12
				// per level above 4, plus the shift. For a pitch at index 9 on level 4 with no
				// shift this is 0, which gives 440 Hz. One level up adds 12 and doubles the
				// frequency.
				int semitones = PitchHelper.ascendingOrderPitches.IndexOf(notes[n].pitch) - 9 + 12 * (notes[n].pitchLevel - 4) + shifts[n].Value;
				double frequency = 440.0 * Math.Pow(2.0, semitones / 12.0);
				// Each tone starts 70 ms before the word's start time and runs to its end time,
				// both moved by delay so the tones line up with when the music begins. The
				// amplitude is 16000 of the 32767 a short can hold.
				for (int k = (int)((delay + notes[n].startTime - 0.07f) * rate); k < (delay + notes[n].endTime) * rate; k++)
					samples[k] = (short)(16000 * Math.Sin(2 * Math.PI * frequency * k / rate));
			}
			string path = Path.Combine(DataPath, "singing.wav");
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				// The standard 44-byte PCM header. BinaryWriter writes these ASCII char arrays one
				// byte per char. The RIFF size is 36 plus the data bytes, and the fmt chunk is 16
				// bytes: format 1, one channel, the rate, the byte rate, block align 2 and 16 bits
				// per sample.
				w.Write("RIFF".ToCharArray());
				w.Write(36 + samples.Length * 2);
				w.Write("WAVEfmt ".ToCharArray());
				w.Write(16);
				w.Write((short)1);
				w.Write((short)1);
				w.Write(rate);
				w.Write(rate * 2);
				w.Write((short)2);
				w.Write((short)16);
				w.Write("data".ToCharArray());
				w.Write(samples.Length * 2);
				foreach (short s in samples) w.Write(s);
			}
			return path;
		}

		static void WithMicrophone(string wav, Action round)
		{
			// The previous value is restored in finally, so a failing round does not carry its WAV
			// into later tests.
			string previous = Environment.GetEnvironmentVariable("RALNELIN_MICROPHONE");
			Environment.SetEnvironmentVariable("RALNELIN_MICROPHONE", wav);
			try { round(); }
			finally { Environment.SetEnvironmentVariable("RALNELIN_MICROPHONE", previous); }
		}

		/// <summary>
		/// Null until the round hands the score screen its config. The `as` cast turns any other
		/// config into null as well.
		/// </summary>
		static SConf_ScoreScreen ScoreConfig() { return SceneLoadingManager.Instance.GetSceneConfig() as SConf_ScoreScreen; }

		static void Word(ScoreController score, params int[] frameOffsets)
		{
			// Each offset is one frame's pitch offset in semitones. CalculateWordResult then
			// closes the word and grades it from those frames.
			foreach (int offset in frameOffsets) score.CalculateResultByPitchOffset(offset);
			score.CalculateWordResult();
		}

		[Fact]
		public void ARoundStartsAfterTheMovieAndCountdownEndsWithTheMusicAndScoresWhatWasSung()
		{
			// The song's audioDelayTime is both the gap Sing leaves before the tones and the gap
			// the round should leave between recording and music.
			float delay = Resources.Load<KaraokeDataScriptableObject>("KaraokeData").GetKaraokeDataBySong(ralnelin.Enum.Song.MorningSong).audioDelayTime;
			// Words 1 to 5 sung right, word 6 two semitones sharp, word 7 not sung, word 8 right.
			WithMicrophone(Sing(delay, 0, 0, 0, 0, 0, 2, null, 0), delegate
			{
				KaraokeGameplay game = BuildScene(LEVEL_DIFFICULTY.Medium);
				CountDownController countdown = game.countdownController;
				// The countdown audio starts within a second. By then the movie has been written
				// to DataPath as download.mp4.
				Assert.True(Host.RunUntil(() => countdown.audio.isPlaying, 1f));
				Assert.True(File.Exists(Path.Combine(DataPath, "download.mp4")));
				float countdownStart = Time.time;
				Assert.True(Host.RunUntil(() => countdown.audio.time >= 1.1f));
				Assert.Equal("Countdown2", countdown.countDownTexture.mainTexture.name);
				// Recording has not started at 1.1 s of the countdown. It starts within 3 s, once
				// CountDownLength has passed and the countdown texture is cleared.
				Assert.False(Microphone.IsRecording(null));
				Assert.True(Host.RunUntil(() => Microphone.IsRecording(null), 3f));
				Assert.Null(countdown.countDownTexture.mainTexture);
				Assert.True(Time.time - countdownStart >= countdown.CountDownLength);
				float recordingStart = Time.time;
				Assert.True(Host.RunUntil(() => game.musicSource.isPlaying, 2f));
				// The music starts audioDelayTime after recording, within 40 ms, which lines the
				// synthesized words up with the sheet.
				Assert.InRange(Time.time - recordingStart, delay - 0.04f, delay + 0.04f);
				float musicStart = Time.time;
				Host.Run(1f);
				Assert.True(game.pitchController.bluePitchPanel.childCount > 0);
				Assert.True(Host.RunUntil(() => ScoreConfig() != null, 9f));
				// The config is handed on at the end of the 8 s music, within 70 ms.
				Assert.InRange(Time.time - musicStart, 7.99f, 8.07f);
				Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Score", 5f));

				SConf_ScoreScreen result = ScoreConfig();
				Assert.Equal(GAMETYPE.KARAOKE, result.gameType);
				Assert.Equal(LEVEL_DIFFICULTY.Medium, result.difficulty);
				// Words 1 to 5 and 8 grade Perfect, the sharp word 6 grades Great, and the unsung
				// word 7 misses.
				Assert.Equal(new int[] { 6, 1, 0, 1 }, new int[] { result.result_perfect, result.result_great, result.result_good, result.result_miss });
				// Medium's points (100, 60) times the chain: 1.5 from the fifth good word on, reset by the miss.
				int expected = 4 * 100 + 150 + 90 + 100;
				Assert.Equal(expected, result.result_score);
				Assert.Equal(84, result.result_percent); // (6 + 0.75) of 8 words
				// (expected + 9) / 10 is the score divided by 10, rounded up: 740 gives 74.
				Assert.Equal((expected + 9) / 10, result.result_coin);
				Assert.NotNull(result.karaokeRecordClip);
				Assert.True(result.isPlayedUtilFinishGame);
			});
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PauseAndResumeKeepTheRoundGoingAndASilentMicrophoneGivesOnlyMisses()
		{
			WithMicrophone(null, delegate
			{
				KaraokeGameplay game = BuildScene(LEVEL_DIFFICULTY.Easy);
				AudioSource music = game.musicSource;
				Assert.True(Host.RunUntil(() => music.isPlaying, 6f));
				Host.Run(2f);
				UICamera.Click(game.pauseButton.gameObject);
				float pausedAt = music.time;
				Host.Run(0.3f);
				// While paused, the music stops and its position stays where it was.
				Assert.False(music.isPlaying);
				Assert.Equal(pausedAt, music.time);
				Assert.Null(ScoreConfig());
				UICamera.Click(game.pauseButton.gameObject);
				// The second click resumes the music at once, within the same frame.
				Assert.True(music.isPlaying);
				float resumedAt = Time.time;
				Assert.True(Host.RunUntil(() => ScoreConfig() != null, 7f));
				// The rest of the 8 s song plays out from where it paused, so the round ends about
				// 8 - pausedAt seconds after resuming.
				Assert.InRange(Time.time - resumedAt, 8f - pausedAt - 0.01f, 8f - pausedAt + 0.07f);

				SConf_ScoreScreen result = ScoreConfig();
				// With no WAV set, nothing is heard. All eight words miss, and score, percent and
				// coin stay 0.
				Assert.Equal(new int[] { 0, 0, 0, 8, 0, 0, 0 }, new int[] { result.result_perfect, result.result_great,
					result.result_good, result.result_miss, result.result_score, result.result_percent, result.result_coin });
			});
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void CancelGameStopsTheRoundAndReturnsToLevelSelectKaraoke()
		{
			// Without a controller in the scene the round records through the one it makes.
			KaraokeGameplay game = BuildScene(LEVEL_DIFFICULTY.Easy, microphoneController: false);
			Assert.True(Host.RunUntil(() => game.musicSource.isPlaying, 6f));
			Assert.True(MicrophoneController.Instance.audio.isPlaying);
			// The gameplay is found by its GameController tag, and CancelGame stops the music and
			// the recording in the same call.
			GameObject.FindGameObjectWithTag("GameController").SendMessage("CancelGame");
			Assert.False(game.musicSource.isPlaying);
			Assert.False(Microphone.IsRecording(null));
			Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Level select karaoke", 5f));
			// No score config is handed on when the round is cancelled.
			Assert.Null(ScoreConfig());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AWordsGradeIsTheRoundedMeanOfItsFramesGradesAgainstTheDifficultysWindows()
		{
			ScoreController score = BuildScene(LEVEL_DIFFICULTY.Hard).scoreController;
			// One step runs the scene's first frame before any word is graded.
			Host.Step();
			// Hard: perfect 0, great 1, good 2 semitones off.
			Word(score, 0, 0, 1); // 3, 3, 2: Perfect
			Word(score, 1, 1, 6); // 2, 2, 0: Good
			Word(score, 2, 6, 6); // 1, 0, 0: Missing
			Word(score, 0, 2, 2); // 3, 1, 1: Great
			Assert.Equal(new int[] { 1, 1, 1, 1 }, new int[] { score.PerfectWordResultCount, score.GreatWordResultCount, score.GoodWordResultCount, score.MissingWordResultCount });
			// Hard's points: Perfect 150, Good 45 and Great 90. The missing word adds 0, and with
			// fewer than five good words in a row the chain stays at 1.
			Assert.Equal(150 + 45 + 90, score.Score);
			List<string> shown = new List<string>();
			foreach (ResultText text in score.resultTextParent.GetComponentsInChildren<ResultText>()) shown.Add(text.Text);
			// Every word except the missing one shows a result text under resultTextParent, in
			// grading order.
			Assert.Equal(new string[] { "Perfect", "Good", "Great" }, shown);
			Host.Run(1.5f);
			// The texts fade out and are gone from the parent after 1.5 s.
			Assert.Empty(score.resultTextParent.GetComponentsInChildren<ResultText>());

			score.difficultyController.difficultyLevel = 0; // Easy: perfect 0 to 1, great 2 to 3, good 4 to 5
			Word(score, 1, 2, 5); // 3, 2, 1: Great
			Word(score, 6, 6, 4); // 0, 0, 1: Missing
			Assert.Equal(new int[] { 2, 2 }, new int[] { score.GreatWordResultCount, score.MissingWordResultCount });
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheChainMultiplierStepsAtFiveTenFifteenTwentyAndTwentyFiveGoodWordsAndResetsOnAMiss()
		{
			ScoreController score = BuildScene(LEVEL_DIFFICULTY.Easy).scoreController;
			Host.Step();
			List<float> multipliers = new List<float>();
			int expected = 0;
			for (int word = 0; word < 26; word++)
			{
				Word(score, 0);
				multipliers.Add(score.ChainMultiplier);
				// Each Perfect word at Easy is worth 50 times the multiplier read just after it,
				// rounded. So the fifth word already counts at 1.5.
				expected += Mathf.RoundToInt(50 * score.ChainMultiplier);
			}
			// The indices are word numbers minus one. The 5th, 10th, 15th, 20th and 25th words
			// each raise the multiplier, and the 26th keeps 5.
			Assert.Equal(new float[] { 1f, 1.5f, 1.5f, 2f, 2f, 3f, 3f, 4f, 4f, 5f, 5f }, new float[] { multipliers[3], multipliers[4],
				multipliers[8], multipliers[9], multipliers[13], multipliers[14], multipliers[18], multipliers[19], multipliers[23], multipliers[24], multipliers[25] });
			Assert.Equal(expected, score.Score);
			// A word 6 semitones off misses at Easy and resets the chain, so the next Perfect word
			// adds a plain 50.
			Word(score, 6);
			Assert.Equal(1f, score.ChainMultiplier);
			Word(score, 0);
			Assert.Equal(expected + 50, score.Score);
			// Effects: every perfect word on the timeline; at the centre, five good words (x5), ten perfect (x2), twenty good (x1).
			Assert.Equal(27, effects.timelineRoot.GetComponentsInChildren<UILWFObject>().Length);
			// Five good-word effects at 5, 10, 15, 20 and 25 words, two ten-perfect effects at 10
			// and 20, and one twenty-good effect at 20 make 8.
			Assert.Equal(8, effects.centerScreenRoot.GetComponentsInChildren<UILWFObject>().Length);
			Assert.Equal("Blink", effects.lwfCriteriaBar.lwfObject.currentLabel);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LyricLinesBreakAtEachNFlagShowAheadWipeEachWordAndFreeTheirRow()
		{
			// One row: a line can only take it once the line before is sung.
			KaraokeGameplay game = BuildScene(LEVEL_DIFFICULTY.Easy, 1);
			LyricLineController row = game.lyricController.lyricLineControllers[0];
			AudioSource music = game.musicSource;
			Assert.True(Host.RunUntil(() => music.isPlaying, 6f));
			Assert.Equal(-1, row.lyricLineIndex); // the first line sings at 0.5 s, shown 0.3 s ahead
			Host.RunUntil(() => music.time >= 0.25f);
			Assert.Equal(0, row.lyricLineIndex);
			Assert.Equal(6, row.transform.childCount); // "Good mor-ning": a copy to wipe and a sung copy per word
			// Children come in pairs per word, a copy to wipe and a sung copy, so child 2 is the
			// first copy of the second word.
			UIPanel mor = row.transform.GetChild(2).GetComponent<UIPanel>(); // sung from 1.35 s to 1.8 s
			// The wipe moves the clip range's x from its start to its width plus 1 beyond it.
			float from = mor.clipRange.x, to = from + mor.clipRange.z + 1f;
			Host.RunUntil(() => music.time >= 1.575f);
			// At 1.575 s, halfway through the word, the wipe is between 40% and 60% of the way.
			// Once the word is sung it rests at the end.
			Assert.InRange(mor.clipRange.x, from + (to - from) * 0.4f, from + (to - from) * 0.6f);
			Host.RunUntil(() => music.time >= 2f);
			Assert.InRange(mor.clipRange.x, to - 0.01f, to + 0.01f);
			Host.RunUntil(() => music.time >= 2.7f); // the line was sung at 2.65 s; the next is due at 2.75 s
			Assert.Equal(0, row.lyricLineIndex);
			Host.RunUntil(() => music.time >= 2.8f);
			Assert.Equal(1, row.lyricLineIndex);
			// Row 0 now shows the second line, whose first word is "sun".
			Assert.Equal("sun", row.transform.GetChild(0).GetComponent<UILyric>().Text);
			Host.RunUntil(() => music.time >= 5.4f);
			Assert.Equal(2, row.lyricLineIndex);
			Assert.Equal(4, row.transform.childCount); // "and sing"
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ASheetMayOpenAndCloseWithAnNFlagAndSeekingBackShowsItsLinesAgain()
		{
			KaraokeGameplay game = BuildScene(LEVEL_DIFFICULTY.Easy);
			LyricLineController[] rows = game.lyricController.lyricLineControllers;
			AudioSource music = game.musicSource;
			Host.Step();
			// The first word flagged 'n' starts no empty line; the last one makes a line of its own.
			string sheet = Resources.Load<TextAsset>("Songs/MorningSong_Sheet").text.Replace("Good,", "Good,n").Replace("sing,", "sing,n");
			// The edited lines replace the ones read at start, before the music plays.
			game.lyricController.SetLyricDatas(LyricHelper.GetLyricDatas(CSVReader.SplitCsvGrid(sheet)));
			Assert.True(Host.RunUntil(() => music.isPlaying, 6f));
			Host.RunUntil(() => music.time >= 5.7f);
			Assert.Equal(new int[] { 2, 1 }, new int[] { rows[0].lyricLineIndex, rows[1].lyricLineIndex });
			// After this seek the rows run through the lines again and are back in the same state
			// by 5.7 s.
			music.time = 1f; // back into the first line while both rows show later ones
			Host.RunUntil(() => music.time >= 5.7f);
			Assert.Equal(new int[] { 2, 1 }, new int[] { rows[0].lyricLineIndex, rows[1].lyricLineIndex });
			Host.RunUntil(() => music.time >= 6.5f);
			// The closing "sing" flagged 'n' makes a fourth line of its own, at index 3.
			Assert.Equal(3, rows[1].lyricLineIndex);
			Assert.Equal("sing", rows[1].transform.GetChild(0).GetComponent<UILyric>().Text);
			Assert.Empty(Host.Errors);
		}

		static AudioClip Tone(float frequency)
		{
			// One second of a sine of amplitude 0.5 at 44100 Hz. Frequency 0 gives all zeros, used
			// for the silence case.
			AudioClip clip = AudioClip.Create("Tone", 44100, 1, 44100, false, false);
			float[] samples = new float[44100];
			for (int k = 0; k < samples.Length; k++) samples[k] = frequency == 0f ? 0f : 0.5f * Mathf.Sin(2 * Mathf.PI * frequency * k / 44100);
			clip.SetData(samples, 0);
			return clip;
		}

		[Fact]
		public void PitchHelperNamesTheSungNoteAndFloorsTheDecibelOfSilence()
		{
			AudioSource voice = new GameObject("Voice").AddComponent<AudioSource>();
			string[] heard = new string[2];
			float[] decibels = new float[3];
			float[] frequencies = { 440f, 369.99f, 0f }; // A4, F#4, silence
			for (int i = 0; i < 3; i++)
			{
				voice.clip = Tone(frequencies[i]);
				voice.Play();
				// Each clip plays for half a second before PitchHelper reads the source.
				Host.Run(0.5f);
				if (i < 2) heard[i] = PitchHelper.GetPitchByFrequency(PitchHelper.CalculatePitchFrequency(voice));
				decibels[i] = PitchHelper.CalculateDecibel(voice);
			}
			// 440 Hz is named "A" and 369.99 Hz "F#".
			Assert.Equal(new string[] { "A", "F#" }, heard);
			Assert.InRange(decibels[0], 10.5f, 11.5f); // a sine of amplitude 0.5 against the 0.1 reference
			// Silence gives the floor value of -160 rather than a level computed from zero
			// samples.
			Assert.Equal(-160f, decibels[2]);
		}
	}
}
