/*
 * Checks the performance record screen and the developer screens against WAV files written into
 * DataPath. Record writes a two-second take under the game's SongName_PERFORMANCE_RECORD.wav
 * naming. The record controller is expected to show three record buttons, drop takes of songs it
 * does not list, and play, pause, resume and delete a take while the BGM-tagged music pauses and
 * resumes. The developer test drives immediate-mode GUI screens through Host's button, typing and
 * text helpers.
 */
using System.IO;
using ralnelin;
using ralnelin.Common.NGUI;
using ralnelin.test;
using ralnelin.ui;
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	public class RecordTests : RoomWorldTest
	{
		/// <summary>A two-second take saved as the score screen saves one.</summary>
		static void Record(string fileName)
		{
			// 16000 samples at 8000 Hz on one channel make two seconds; Save gets the bare name
			// and Exists looks for it in DataPath.
			SavWav.Save(fileName, AudioClip.Create(fileName, 16000, 1, 8000, false, false));
		}

		bool Exists(string fileName) { return File.Exists(Path.Combine(DataPath, fileName)); }

		[Fact]
		public void ARecordPlaysPausesAndIsDeletedAndUnlistedFilesGo()
		{
			Record("MorningSong_PERFORMANCE_RECORD.wav");
			Record("OldSong_PERFORMANCE_RECORD.wav");

			GameObject root = SceneRoot("Performance records");
			AudioSource music = Child<AudioSource>(root, "Music");
			music.tag = "BGM";
			// 80000 samples at 8000 Hz make ten looping seconds, so the music is still going
			// whenever its time is compared.
			music.clip = AudioClip.Create("Music", 80000, 1, 8000, false, false);
			music.loop = true;
			KaraokePerformanceRecordController records = Child<KaraokePerformanceRecordController>(root);
			records.buttonParent = Empty(root, "Buttons");
			// One position per button, the same for both layouts.
			records.buttonPositions = records.buttonPositionsForFrance = new[] { Vector3.zero, Vector3.right, Vector3.up };
			records.songNameLabel = Child<UILabel>(root, "SongName");
			records.songNameLabel.gameObject.AddComponent<UILocalize>();
			records.performanceRecordAudio = Child<AudioSource>(root, "Take");
			records.performanceRecordAudio.playOnAwake = false;
			UIButtonMessage delete = Button<UIButtonMessage>(root, "Delete");
			delete.target = records.gameObject;
			delete.functionName = "DeletePerformanceRecordFile";
			delete.gameObject.AddComponent<UIAnimatedButton2>();
			records.deleteButton = delete.gameObject;

			GameObject prefabs = SceneRoot("Prefabs");
			PerformanceRecordButton prefab = Child<PerformanceRecordButton>(prefabs, "RecordButton");
			prefab.gameObject.AddComponent<BoxCollider>();
			prefab.background = Child<UISprite>(prefab.gameObject, "Background");
			prefab.playStateSprite = Child<UISprite>(prefab.gameObject, "PlayState");
			prefab.numberLabel = Child<UILabel>(prefab.gameObject, "Number");
			prefab.comingSoonLabel = Child<UILabel>(prefab.gameObject, "ComingSoon");
			records.performanceRecordButtonPrefab = prefab;
			root.SetActive(true);
			Host.Run(0.2f);
			Assert.Empty(Host.Errors);

			// The OldSong take is gone after start, as no listed song owns it.
			Assert.False(Exists("OldSong_PERFORMANCE_RECORD.wav"));
			PerformanceRecordButton[] buttons = records.buttonParent.GetComponentsInChildren<PerformanceRecordButton>();
			// Only the first song has a take, so only its button is enabled; the third is marked
			// coming soon.
			Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(buttons, b => b.IsEnabled));
			Assert.Equal(new[] { "1", "2", "3" }, System.Array.ConvertAll(buttons, b => b.numberLabel.text));
			Assert.True(buttons[2].comingSoonLabel.gameObject.activeSelf);
			Assert.False(delete.enabled);

			// A song without a take shows its name and plays nothing.
			UICamera.Click(buttons[1].gameObject);
			Host.Run(0.2f);
			Assert.Equal("Summer Breeze", records.songNameLabel.text);
			Assert.False(records.performanceRecordAudio.isPlaying);

			UICamera.Click(buttons[0].gameObject);
			Host.Run(0.2f);
			// While a take plays, the music's time must stand still and the take's advance;
			// pausing reverses both.
			float musicAt = music.time, takeAt = records.performanceRecordAudio.time;
			Host.Run(0.5f);
			Assert.Equal(musicAt, music.time);
			Assert.True(records.performanceRecordAudio.time > takeAt);
			Assert.Equal("button_pause", buttons[0].playStateSprite.spriteName);
			Assert.True(delete.enabled);

			UICamera.Click(buttons[0].gameObject);
			takeAt = records.performanceRecordAudio.time;
			Host.Run(0.5f);
			Assert.Equal(takeAt, records.performanceRecordAudio.time);
			Assert.True(music.time > musicAt);
			Assert.Equal("button_play", buttons[0].playStateSprite.spriteName);

			// Resumed and played to its end, the take can still be deleted.
			UICamera.Click(buttons[0].gameObject);
			// Two seconds covers what is left of the two-second take.
			Host.Run(2f);
			Assert.False(records.performanceRecordAudio.isPlaying);
			UICamera.Click(delete.gameObject);
			Host.Run(0.2f);
			Assert.False(Exists("MorningSong_PERFORMANCE_RECORD.wav"));
			Assert.False(buttons[0].IsEnabled);
			Assert.False(delete.enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheDeveloperScreensRun()
		{
			Record("MorningSong_PERFORMANCE_RECORD.wav");
			Record("SummerBreeze_PERFORMANCE_RECORD.wav");
			GameObject root = SceneRoot("Developer");
			KaraokePerformanceTest records = Child<KaraokePerformanceTest>(root);
			// The take is played through an AudioSource on this object; playOnAwake off keeps it
			// silent until one is picked.
			records.gameObject.AddComponent<AudioSource>().playOnAwake = false;
			Child<AndroidPathTest>(root);
			RhythmDebug rhythm = Child<RhythmDebug>(root);
			rhythm.SongPlayer = Child<RhythmSongPlayer>(root);
			rhythm.inputRec = Child<RhythmInputReconizer>(root);
			Child<TestAlvoFen>(root);
			Child<TestATInternetPlugin>(root);
			Child<ClassA>(root);
			Child<ClassB>(root);
			root.SetActive(true);
			Host.Run(0.5f);

			Assert.True(AlvoFenHub.Instance.IsAuthenticated());
			Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("setPage(TestPage"));
			// Buttons read a number, a dot and a space before the file name, so Substring(3) gives
			// the name, matched against the clip name plus .wav.
			string first = Host.GuiButtons.Find(b => b.StartsWith("1. "));
			Assert.Contains("2. ", string.Join("|", Host.GuiButtons));
			Host.ClickGui(first);
			Host.Run(0.2f);
			Assert.True(records.audio.isPlaying);
			Assert.Equal(first.Substring(3), records.audio.clip.name + ".wav");

			// Typing the search text then clicking Test reports a found .mp4; messages are listed
			// newest first.
			Host.TypeGui("MorningSong");
			Host.ClickGui("Test");
			Host.Step();
			Assert.Contains("Found: MorningSong.mp4", Host.GuiTexts[0]);
			Host.TypeGui("NoSuchSong");
			Host.ClickGui("Test");
			Host.Step();
			Assert.StartsWith("Message 2: +++ Finish Test +++\nMessage 1: +++ Finish Test +++\nMessage 0: Found", Host.GuiTexts[0]);
			Host.ClickGui("Delete all performance records.");
			Host.Run(0.1f);
			Assert.Empty(Directory.GetFiles(DataPath, "*.wav"));
			// After deletion no WAV remains in DataPath and exactly these three buttons are
			// offered.
			Assert.Equal(new[] { "Delete all performance records.", "Back", "Test" }, Host.GuiButtons);
			// Back loads the Room objects scene.
			Host.ClickGui("Back");
			Host.Step();
			Assert.Equal("Room objects", Application.loadedLevelName);
			Assert.Empty(Host.Errors);
		}
	}
}
