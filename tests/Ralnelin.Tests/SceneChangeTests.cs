/*
 * Drives SceneLoadingManager through the test clock and checks scene changes against a trace of
 * events. The constructor registers three scene builders that only record their names, plus
 * permanent listeners for the begin and end events, so the trace shows their order. The tests
 * cover a change through the Loading scene with the config handed on, an even morph, and a second
 * request dropped mid-change.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	public class SceneChangeTests : WorldTest
	{
		/// <summary>A scene's state object, as the level scenes have, reading the handed-on config.</summary>
		class ConfigReader : SceneState
		{
			/// <summary>
			/// Opens the protected GetInitializedConfig to the tests.
			/// </summary>
			public T Read<T>() where T : SceneConfig, new() { return GetInitializedConfig<T>(); }
		}

		readonly List<string> trace = new List<string>();

		public SceneChangeTests()
		{
			Host.Scenes["Loading"] = () => trace.Add("scene Loading");
			Host.Scenes["Store"] = () => trace.Add("scene Store");
			Host.Scenes["Main menu"] = () => trace.Add("scene Main menu");
			// Marked permanent so these listeners outlive the change that drops plain ones, as the
			// last test shows.
			EventManager.MarkAsPermanent("ON_BEGINSCENE");
			EventManager.MarkAsPermanent("ON_ENDEDSCENE");
			EventManager.AddListener("ON_BEGINSCENE", () => trace.Add("ON_BEGINSCENE in " + Application.loadedLevelName));
			EventManager.AddListener("ON_ENDEDSCENE", () => trace.Add("ON_ENDEDSCENE"));
		}

		[Fact]
		public void LoadNextSceneCoversLoadsWaitsAndHandsTheConfigOn()
		{
			SConf_InGameLevel config = new SConf_InGameLevel();
			config.InitialCleanConfig();
			config.songIndex = 2;
			SceneLoadingManager.Instance.SetSceneConfig(config);

			SceneLoadingManager.Instance.LoadNextScene("Store");
			// The end event fires at once, before any scene loads.
			Assert.Equal(new[] { "ON_ENDEDSCENE" }, trace);

			Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Loading", 2f));
			float loadingShownAt = Time.time;
			Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Store", 3f));
			// The Loading scene stays up for at least one second.
			Assert.True(Time.time - loadingShownAt >= 1f);
			Host.Run(1f);
			Assert.Equal(new[] { "ON_ENDEDSCENE", "scene Loading", "scene Store", "ON_BEGINSCENE in Store" }, trace);

			ConfigReader reader = new GameObject("state").AddComponent<ConfigReader>();
			Assert.Same(config, reader.Read<SConf_InGameLevel>());
			// A type other than the one handed on comes back fresh, with songIndex -1 and
			// isPlayedUtilFinishGame true.
			SConf_ScoreScreen other = reader.Read<SConf_ScoreScreen>();
			Assert.Equal(-1, other.songIndex);
			Assert.True(other.isPlayedUtilFinishGame);
		}

		[Fact]
		public void AMorphWithNoEasedPartsMovesEvenly()
		{
			MorphNode node = new MorphNode();
			// 100 over 2.0 gives 50 per unit; two one-second frames reach 100.
			node.SetMorph(0.0, 100.0, 2.0, 0, 0);
			Assert.Equal(50.0, node.MovingRate);
			Morph.SetFrameTime(1f);
			node.UpdateProp();
			node.UpdateProp();
			Assert.Equal(100.0, node.fVal);
		}

		[Fact]
		public void RequestsDuringAChangeAreDroppedAndSceneListenersCleared()
		{
			int heard = 0;
			EventManager.AddListener("SCENE_EVENT", () => heard++);

			SceneLoadingManager.Instance.LoadNextScene("Store");
			// One step so the first change is under way before the second request arrives.
			Host.Step();
			SceneLoadingManager.Instance.LoadNextScene("Main menu");
			Host.Run(4f);

			Assert.Equal("Store", Application.loadedLevelName);
			Assert.DoesNotContain("scene Main menu", trace);
			EventManager.Broadcast("SCENE_EVENT");
			Assert.Equal(0, heard);

			SceneLoadingManager.Instance.LoadNextScene("Main menu");
			Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Main menu", 4f));
		}
	}
}
