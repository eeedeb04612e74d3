/*
 * Drives the main menu, the options, restore and delete-profile popups, the level select screens
 * and localization, building each scene by hand from components and then clicking through it. Open
 * records a builder in Host.Scenes under a scene name before loading that name, so a test must
 * record the builder for any scene a click will lead to. The builders keep the popups and
 * controllers they make in instance fields, which the test methods then assert on. The field
 * handed is filled only when the level scene behind a level select loads. Each test starts from
 * App, and Dispose resets the host and leaves the language English.
 */
using System;
using System.IO;
using System.Reflection;
using ralnelin;
using ralnelin.config;
using ralnelin.data;
using ralnelin.statistic;
using ralnelin.ui;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	/// <summary>
	/// Uses WorldTest's SceneRoot, Child, Host and DataPath helpers; as an IDisposable test class
	/// it gets its cleanup after each test.
	/// </summary>
	public class MenuTests : WorldTest, IDisposable
	{
		/// <summary>
		/// Derives from SceneState only so that GetInitializedConfig can be called from inside one,
		/// reading the SConf_InGameLevel a level select handed to the next scene.
		/// </summary>
		class ConfigReader : SceneState
		{
			public SConf_InGameLevel Read() { return GetInitializedConfig<SConf_InGameLevel>(); }
		}

		class Game : MonoBehaviour
		{
			/// <summary>
			/// Counts each CancelGame message that reaches this tagged game controller.
			/// </summary>
			public int cancels;
			void CancelGame() { cancels++; }
		}

		/// <summary>
		/// Filled each time MainMenuScene or Options builds a scene, so they point at the objects
		/// of the latest scene.
		/// </summary>
		OptionScreenPopup options;
		MainMenuController menu;
		RestoreConfirmationPopup restore;
		RestoreResponsePopup response;
		DeleteProfileConfirmationPopup deletion;
		GameObject iPhone5Layout, otherLayout;
		/// <summary>
		/// Set when the level scene loads, from the config the level select left behind; null until
		/// then.
		/// </summary>
		SConf_InGameLevel handed;

		/// <summary>MainApp keeps the language in a static: leave it English for the tests that follow.</summary>
		void IDisposable.Dispose()
		{
			Host.Reset(DataPath);
			App(LANGUAGE.English);
			// Resolves to the public Dispose inherited from WorldTest, not to this explicit
			// interface method, so it does not recurse.
			Dispose();
		}

		/// <summary>The app as the splash screen left it: its Awake reads the language; its Start (loading
		/// screen, sign-in, store) is the start job's and stays off here.</summary>
		static MainApp App(LANGUAGE? language = null)
		{
			// A null language leaves the localizer as it is, as App() relies on in the
			// localization test.
			if (language != null) Resources.Load<AppDataLocalizer>("AppDataLocalizer").CurrentLanguage = language.Value;
			MainApp app = new GameObject("MainApp").AddComponent<MainApp>();
			// Disabled right after AddComponent, so Start does not run, while Awake has already
			// run during AddComponent.
			app.enabled = false;
			return app;
		}

		/// <summary>The store as MainApp.Start sets it up outside France.</summary>
		static void Store(MainApp app)
		{
			RalnelinGameAssets assets = new RalnelinGameAssets();
			assets.InitializeUnlockFull("full_game");
			SoomlaStore.Initialize(assets);
			// These subscriptions let the store's purchase and restore events reach MainApp's
			// handlers, through which the tests expect INAPP_UNLOCK_ALL to be set.
			StoreEvents.OnMarketPurchase += app.OnMarketPurchase;
			StoreEvents.OnRestoreTransactionsFinished += app.OnRestoreTransactionsFinished;
		}

		static T New<T>() where T : ScriptableObject { return ScriptableObject.CreateInstance<T>(); }

		static void Open(string scene, Action build)
		{
			// The builder is recorded before the load so the load can find it by name; the
			// 0.1-second run lets the first frames pass before the caller asserts.
			Host.Scenes[scene] = build;
			Application.LoadLevel(scene);
			Host.Run(0.1f);
		}

		static void Arrive(string scene)
		{
			// For loads started by a click or by SceneLoadingManager: waits up to 5 seconds for
			// the scene name, failing the test otherwise, then runs one more second.
			Assert.True(Host.RunUntil(() => Application.loadedLevelName == scene, 5f));
			Host.Run(1f);
		}

		static void Set(object o, string field, object value)
		{
			// Finds the field whatever its access and ignoring case, so builders can fill private
			// fields such as popup and modalSheet; a name with no match returns null and the call
			// throws NullReferenceException.
			o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase).SetValue(o, value);
		}

		static GameObject Plain(GameObject parent, string name, bool active = true)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			// Passing false builds the object hidden, as the layout objects need.
			go.SetActive(active);
			return go;
		}

		static GameObject Button(GameObject parent, string name, Component target, string function)
		{
			// Clicking the child calls function on target's GameObject.
			UIButtonMessage button = Child<UIButtonMessage>(parent, name);
			button.target = target.gameObject;
			button.functionName = function;
			return button.gameObject;
		}

		/// <summary>A popup as the scenes hold it: its visual, which shrinks and then reports back, its modal
		/// sheet and its buttons, each sending its click to the popup.</summary>
		static T Popup<T>(GameObject root, string shrunk, params string[] buttons) where T : UIPopup
		{
			T popup = Child<T>(root);
			// ScaleDown is the tween played on close; its oncomplete names the popup method called
			// when it ends, which differs by popup type.
			iTweenEvent scaleDown = Plain(popup.gameObject, "Popup").AddComponent<iTweenEvent>();
			scaleDown.tweenName = "ScaleDown";
			// The 0.3-second shrink is why tests run the host 0.5 seconds after closing a popup
			// before asserting on what follows.
			scaleDown.Values["time"] = 0.3f;
			scaleDown.Values["scale"] = Vector3.zero;
			scaleDown.Values["oncomplete"] = shrunk;
			scaleDown.Values["oncompletetarget"] = popup.gameObject;
			Set(popup, "popup", scaleDown.gameObject);
			Set(popup, "modalSheet", Button(popup.gameObject, "Sheet", popup, "OnClickedModalSheet"));
			// Each field name maps to OnClicked plus the name with its first letter upper-cased,
			// so yesButton calls OnClickedYesButton; an empty name would throw at b[0].
			foreach (string b in buttons)
				Set(popup, b, Button(popup.gameObject, b, popup, "OnClicked" + char.ToUpper(b[0]) + b.Substring(1)));
			return popup;
		}

		static OptionScreenPopup Options(GameObject root)
		{
			OptionScreenPopup o = Popup<OptionScreenPopup>(root, "OnPopupScaleDownComplete", "deleteProfileButton", "exitGameButton", "restoreButton");
			// Yes is a plain object with no button behind it.
			o.yesButton = Plain(o.gameObject, "Yes");
			// Both lyrics buttons send their handler name to the options popup and also carry
			// UIAnimatedButton, whose red OnPressColor the lyrics test expects on the background.
			o.lyricsOnButton = Lyrics(o, "OnClickedLyricsOnButton");
			o.lyricsOffButton = Lyrics(o, "OnClickedLyricsOffButton");
			o.musicVolumeSlider = Child<UISlider>(o.gameObject, "Volume");
			o.minimumAcceptableDecibelSlider = Child<UISlider>(o.gameObject, "Threshold");
			return o;
		}

		static ralnelin.Common.NGUI.UIAnimatedButton Lyrics(OptionScreenPopup o, string function)
		{
			GameObject go = Button(o.gameObject, function, o, function);
			var button = go.AddComponent<ralnelin.Common.NGUI.UIAnimatedButton>();
			button.OnPressColor = Color.red;
			button.ButtonBackground = Child<UISprite>(go);
			button.ButtonLabel = Child<UILabel>(go);
			return button;
		}

		/// <summary>
		/// Builds the main menu: the options popup and the popups it leads to, linked both ways,
		/// the MainMenuController, and a MainMenu layout choosing between two hidden objects.
		/// </summary>
		void MainMenuScene()
		{
			GameObject root = SceneRoot("Main menu");
			options = Options(root);
			restore = Popup<RestoreConfirmationPopup>(root, "OnPopupScaleDownComplete", "yesButton", "noButton");
			response = Popup<RestoreResponsePopup>(root, "OnPopupScaleDownComplete", "yesButton");
			deletion = Popup<DeleteProfileConfirmationPopup>(root, "OnPopupScaleDownComplete", "yesButton", "noButton");
			// Both confirmation popups return to the options popup, which in turn opens each of
			// them.
			restore.optionScreenPopup = deletion.optionScreenPopup = options;
			options.deleteProfileConfirmationPopup = deletion;
			options.restoreConfirmationPopup = restore;

			// The delete confirmation reaches the controller, which the profile test gives the
			// store and achievement data to reset.
			menu = deletion.mainMenuController = Child<MainMenuController>(root);
			menu.restoreConfirmationPopup = restore;
			menu.restoreResponsePopup = response;
			menu.alvoFenButton = Plain(root, "AlvoFen");
			// The tests open the options by clicking this button, which sends ShowPopup to the
			// options popup.
			UIButtonSendMessage settings = Child<UIButtonSendMessage>(root, "Settings");
			settings.target = options.gameObject;
			settings.message = "ShowPopup";
			menu.SettingButton = settings.transform;
			menu.AchievementButton = Plain(root, "Achievements").transform;
			menu.BuyFullGameButton = Child<InAppUnlockFullButton>(root, "BuyFullGame").transform;
			// The restore test expects MoreGamesButton at this same (300, -200, 0) once the unlock
			// button is hidden.
			menu.BuyFullGameButton.localPosition = new Vector3(300f, -200f, 0f);
			menu.MoreGamesButton = Plain(root, "MoreGames").transform;
			menu.songData = Resources.Load<SongData>("SongData");

			MainMenu layout = Child<MainMenu>(root);
			// Both layout objects start inactive so a test sees which one MainMenu turns on:
			// iPhone5 at 1136 by 640, Other at the default resolution.
			layout.IPhone5Components = new[] { iPhone5Layout = Plain(root, "iPhone5", false) };
			layout.OtherwiseComponents = new[] { otherLayout = Plain(root, "Other", false) };
			layout.SettingButton = menu.SettingButton;
			layout.StartAnimation = Plain(root, "StartAnimation").transform;
			// Activated once every reference above is assigned.
			root.SetActive(true);
		}

		/// <summary>A level select scene: its back button and its level tile (levelPrefab).</summary>
		void LevelSelectScene(string scene, GAMETYPE gameType, Func<GameObject, UIPopup> tutorial = null, string levelScene = "Karaoke game")
		{
			// The level scene is recorded first; its builder reads the handed-over config into
			// handed when the level select loads it.
			Host.Scenes[levelScene] = () => handed = new GameObject("State").AddComponent<ConfigReader>().Read();
			Open(scene, () =>
			{
				GameObject root = SceneRoot(scene);
				LevelSelectController select = Child<LevelSelectController>(root);
				select.gameType = gameType;
				select.songInfo = Resources.Load<SongData>("SongData");
				// Four entries for song indexes 0 to 3, all loading levelScene and sharing one
				// tutorial popup, or none.
				select.levelInfo = new LevelInfo[4];
				UIPopup popup = tutorial == null ? null : tutorial(root);
				for (int i = 0; i < 4; i++)
					select.levelInfo[i] = new LevelInfo { songIndex = i, loadSceneName = levelScene, showPopup = popup };
				UIPanel panel = Child<UIPanel>(root, "Panel");
				panel.clipRange = new Vector4(0f, 0f, 800f, 400f);
				select.dragblePanel = panel.gameObject.AddComponent<UIDraggablePanel>();
				select.tweenPosPanel = panel.gameObject.AddComponent<TweenPosition>();
				select.uiGrid = Child<UIGrid>(panel.gameObject, "Grid");
				select.tweenPosCharacter = Child<TweenPosition>(root, "Character");
				select.tweenPosLogo = Child<TweenPosition>(root, "Logo");
				select.tweenPosBackButton = Child<TweenPosition>(root, "Back");
				// The back object also loads the main menu, so clicking Back leaves the scene.
				select.tweenPosBackButton.gameObject.AddComponent<UIButtonLoadScene>().sceneToLoad = "Main menu";

				// The tile is built inactive; the tiles the tests read are those found under
				// uiGrid.
				LevelInfoObject level = select.levelPrefab = Child<LevelInfoObject>(root, "Level");
				level.gameObject.SetActive(false);
				level.levelSong = Child<UILabel>(level.gameObject, "Song");
				level.levelNumber = Child<UILabel>(level.gameObject, "Number");
				level.songCover = Child<UITexture>(level.gameObject, "Cover");
				level.modalSheet = Plain(level.gameObject, "Sheet");
				level.locker = Plain(level.gameObject, "Locker");
				level.levelDifficultyButton = new LevelInfoRankButton[3];
				// Index i becomes the difficulty, so button 1 is Medium and button 2 Hard; each
				// gets a BoxCollider whose enabled state shows whether the song is locked.
				for (int i = 0; i < 3; i++)
				{
					LevelInfoRankButton button = level.levelDifficultyButton[i] = Child<LevelInfoRankButton>(level.gameObject, "Difficulty" + i);
					button.gameObject.AddComponent<BoxCollider>();
					button.difficulty = (LEVEL_DIFFICULTY)i;
					button.spriteImgButton = button.gameObject.AddComponent<UISprite>();
					button.spriteRank = Child<UISprite>(button.gameObject, "Rank");
					// The rank sprite name is this prefix followed by the stored rank, so rank 3
					// shows Rank_3.
					button.spriteRankName = "Rank_";
				}
				root.SetActive(true);
			});
		}

		static LevelInfoObject[] Levels()
		{
			// Tiles of the current level select in child order, which the tests index as song
			// order.
			return UnityEngine.Object.FindObjectOfType<LevelSelectController>().uiGrid.GetComponentsInChildren<LevelInfoObject>();
		}

		[Fact]
		public void MainMenuHidesTheUnlockButtonOnceOwnedAndShowsThePortalOnlyInFrench()
		{
			// English app with the store ready and the unlock already paid in the store, though no
			// local pref records it yet.
			Store(App(LANGUAGE.English));
			SoomlaStore.MarkPaidForTest(RalnelinGameAssets.UNLOCK_FULL_ItemID);
			Open("Main menu", MainMenuScene);
			Assert.True(menu.BuyFullGameButton.gameObject.activeSelf);
			Assert.False(menu.alvoFenButton.activeSelf);
			// The default resolution picks the Other layout.
			Assert.True(otherLayout.activeSelf);
			Assert.False(iPhone5Layout.activeSelf);

			// Restore through the options: the purchase made elsewhere is found and the button goes.
			UICamera.Click(menu.SettingButton.gameObject);
			Assert.True(options.modalSheet.activeSelf);
			UICamera.Click(options.restoreButton);
			Host.Run(0.5f);
			Assert.False(options.modalSheet.activeSelf);
			Assert.True(restore.modalSheet.activeSelf);
			UICamera.Click(restore.yesButton);
			Host.Run(0.5f);
			Assert.True(response.modalSheet.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("INAPP_UNLOCK_ALL"));
			Assert.False(menu.BuyFullGameButton.gameObject.activeSelf);
			Assert.Equal(new Vector3(300f, -200f, 0f), menu.MoreGamesButton.localPosition);
			Assert.Empty(Host.Errors);

			// Starts over with a cleared host and prefs, a French app and the 1136 by 640
			// resolution.
			Host.Reset(DataPath);
			PlayerPrefs.DeleteAll();
			App(LANGUAGE.French);
			Screen.SetResolution(1136, 640, true);
			Open("Main menu", MainMenuScene);
			// In French the unlock button is hidden with nothing bought, the portal shows, and the
			// options offer profile deletion but no restore.
			Assert.False(menu.BuyFullGameButton.gameObject.activeSelf);
			Assert.True(menu.alvoFenButton.activeSelf);
			Assert.True(iPhone5Layout.activeSelf);
			Assert.False(otherLayout.activeSelf);
			UICamera.Click(menu.SettingButton.gameObject);
			Assert.True(options.deleteProfileButton.activeSelf);
			Assert.False(options.restoreButton.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OptionsSaveVolumeThresholdAndLyricsAndExitCancelsTheGame()
		{
			App(LANGUAGE.English);
			// The stored 0.5 should reach the slider and the music source but not the effects,
			// which stay at 1.
			PlayerPrefs.SetFloat("AUDIO_VOLUME_0", 0.5f);
			AudioSource music = null, effects = null;
			Game game = null;
			Open("Karaoke game", () =>
			{
				GameObject root = SceneRoot();
				options = Options(root);
				options.tag = "Popup";
				music = Child<AudioSource>(root, "Music");
				music.gameObject.AddComponent<AudioConfig>().audioType = AudioConfig.AudioType.Music;
				effects = Child<AudioSource>(root, "Effects");
				effects.gameObject.AddComponent<AudioConfig>().audioType = AudioConfig.AudioType.Sfx;
				game = Child<Game>(root, "Game");
				game.tag = "GameController";
				UIButtonSendMessageToObjectsTagged pause = Child<UIButtonSendMessageToObjectsTagged>(root, "Pause");
				pause.targetsTag = "Popup";
				pause.message = "ShowPopup";
				root.SetActive(true);
			});
			Assert.Equal(0.5f, options.musicVolumeSlider.sliderValue);
			Assert.Equal(0.5f, music.volume);
			Assert.Equal(1f, effects.volume);

			// Moving the slider writes both volume keys at once, but the sources only change after
			// the next frame, so the step comes between the checks.
			options.musicVolumeSlider.sliderValue = 0.2f;
			Assert.Equal(0.2f, PlayerPrefs.GetFloat("AUDIO_VOLUME_0"));
			Assert.Equal(0.2f, PlayerPrefs.GetFloat("AUDIO_VOLUME_2"));
			Assert.Equal(0.5f, music.volume);
			Host.Step();
			Assert.Equal(0.2f, music.volume);
			Assert.Equal(0.2f, effects.volume);

			options.minimumAcceptableDecibelSlider.sliderValue = 0.8f;
			Assert.Equal(0.8f, PlayerPrefs.GetFloat("MINIMUM_ACCEPTABLE_DECIBEL"));
			// Turning lyrics off stores 0 and leaves the off button's background at the red
			// OnPressColor.
			UICamera.Click(options.lyricsOffButton.gameObject);
			Assert.Equal(0, PlayerPrefs.GetInt("ON_OFF_KARAOKE_LYRIC"));
			Assert.Equal(Color.red, options.lyricsOffButton.ButtonBackground.color);
			UICamera.Click(options.lyricsOnButton.gameObject);
			Assert.Equal(1, PlayerPrefs.GetInt("ON_OFF_KARAOKE_LYRIC"));

			// Pause sends ShowPopup to objects tagged Popup; during a game the options show exit
			// but not delete profile.
			UICamera.Click(GameObject.Find("Pause"));
			Assert.True(options.exitGameButton.activeSelf);
			Assert.False(options.deleteProfileButton.activeSelf);
			UICamera.Click(options.exitGameButton);
			// The cancel waits for the popup's 0.3-second shrink, so the count is still 0 until
			// the host runs on.
			Assert.Equal(0, game.cancels);
			Host.Run(0.5f);
			Assert.Equal(1, game.cancels);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DeleteProfileClearsTheProgressButKeepsTheUnlock()
		{
			App(LANGUAGE.English);
			// Every key a profile may hold, each set to 1; only INAPP_UNLOCK_ALL must survive the
			// deletion.
			string[] keys = {
				"LEVEL_RANKKARAOKEMorning SongHard", "LEVEL_RANKRHYTHMStarlight WaltzEasy", "LEVEL_SCOREKARAOKESummer Breeze",
				"LEVEL_SCORERHYTHMMorning Song", "STOREITEM_SOLDHat", "CURRENT_COIN", "SCORE_CUMULATIVE", "SofaGroup_BUTTON_GROUP",
				"GraffitiObjectsGroup_BUTTON_GROUP", "TaliaCostumeGroup_BUTTON_GROUP", "ACHIEVEMENT_1", "TEMP_PLACE_FIRST_OBJECT",
				"TEMP_MISS_ONE_NOTE", "TEMP_SCORE_CUMULATIVE", "AUDIO_VOLUME_0", "AUDIO_VOLUME_2", "ON_OFF_KARAOKE_LYRIC",
				"MINIMUM_ACCEPTABLE_DECIBEL", "INAPP_UNLOCK_ALL" };
			foreach (string key in keys) PlayerPrefs.SetInt(key, 1);
			string[] files = { "Avatar.png", "MorningSong_PERFORMANCE_RECORD.wav", "StarlightWaltz_PERFORMANCE_RECORD.wav" };
			foreach (string file in files) File.WriteAllBytes(Path.Combine(DataPath, file), new byte[4]);
			// Fresh store and achievement data, loaded so the sold hat and the achievements begin
			// from the prefs just written.
			StoreItemData store = New<StoreItemData>();
			store.storeItemList.Add(new StoreItemInfo { itemName = "Hat" });
			store.LoadSoldData();
			AchievementData achievements = New<AchievementData>();
			achievements.AchievementsEnglishVersion.Add(new ralnelin.template.Achievement());
			achievements.AchievementsEnglishVersion.Add(new ralnelin.template.Achievement());
			achievements.LoadData();

			Open("Main menu", () =>
			{
				MainMenuScene();
				menu.storeItemData = store;
				menu.achievementData = achievements;
			});
			UICamera.Click(menu.SettingButton.gameObject);
			UICamera.Click(options.deleteProfileButton);
			Host.Run(0.5f);
			Assert.True(deletion.modalSheet.activeSelf);
			UICamera.Click(deletion.yesButton);

			// Deletion acts on the click itself: keys, files and in-memory flags are checked
			// before any time passes.
			foreach (string key in keys) Assert.True(PlayerPrefs.HasKey(key) == (key == "INAPP_UNLOCK_ALL"), key);
			foreach (string file in files) Assert.False(File.Exists(Path.Combine(DataPath, file)), file);
			// Both the bought flag and the second achievement's unlock must be false.
			Assert.False(store.storeItemList[0].bIsBrought || achievements.AchivementList[1].Unlock);
			Host.Run(0.5f);
			Assert.False(options.modalSheet.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LevelSelectListsShownSongsWithRanksAndLocksPaidOnesUntilTheFullGameIsBought()
		{
			Store(App(LANGUAGE.English));
			// Hiding song 1 leaves two karaoke tiles, numbered 1 and 2 with no gap.
			Resources.Load<SongData>("SongData").SongList[1].isShow = false;
			// Rank 3 on Medium karaoke lights only the middle rank sprite; rank 4 on Easy rhythm
			// is checked in the French half.
			PlayerPrefs.SetInt("LEVEL_RANKKARAOKEMorning SongMedium", 3);
			PlayerPrefs.SetInt("LEVEL_RANKRHYTHMMorning SongEasy", 4);
			LevelSelectScene("Level select karaoke", GAMETYPE.KARAOKE);
			LevelInfoObject[] levels = Levels();
			Assert.Equal(new[] { "1", "2" }, Array.ConvertAll(levels, l => l.levelNumber.text));
			Assert.Equal(new[] { "Morning Song", "Starlight Waltz" }, Array.ConvertAll(levels, l => l.levelSong.text));
			Assert.Equal("MorningSong_Cover", levels[0].songCover.mainTexture.name);
			LevelInfoRankButton[] ranks = levels[0].levelDifficultyButton;
			Assert.Equal(new[] { false, true, false }, Array.ConvertAll(ranks, b => b.spriteRank.gameObject.activeSelf));
			Assert.Equal("Rank_3", ranks[1].spriteRank.spriteName);
			// The second tile stays locked, with its difficulty colliders off, until the full game
			// is bought.
			Assert.Equal(new[] { false, true }, Array.ConvertAll(levels, l => l.locker.activeSelf));
			Assert.False(levels[1].levelDifficultyButton[0].collider.enabled);

			// Back to the main menu, where the unlock button buys the full game: unpaid, then paid.
			Host.Scenes["Main menu"] = MainMenuScene;
			UICamera.Click(GameObject.Find("Back"));
			Arrive("Main menu");
			// Buying while unpaid leaves the flag at 0; once marked paid, a second click sets it
			// to 1.
			UICamera.Click(menu.BuyFullGameButton.gameObject);
			Host.Run(0.2f);
			Assert.Equal(0, PlayerPrefs.GetInt("INAPP_UNLOCK_ALL"));
			SoomlaStore.MarkPaidForTest(RalnelinGameAssets.UNLOCK_FULL_ItemID);
			UICamera.Click(menu.BuyFullGameButton.gameObject);
			Host.Run(0.2f);
			Assert.Equal(1, PlayerPrefs.GetInt("INAPP_UNLOCK_ALL"));
			// The builder Open recorded under this name runs again, now with the full game
			// unlocked.
			SceneLoadingManager.Instance.LoadNextScene("Level select karaoke");
			Arrive("Level select karaoke");
			Assert.False(Levels()[1].locker.activeSelf);
			Assert.True(Levels()[1].levelDifficultyButton[0].collider.enabled);
			Assert.Empty(Host.Errors);

			// A French rhythm select after a reset lists three tiles, only the last locked.
			Host.Reset(DataPath);
			App(LANGUAGE.French);
			LevelSelectScene("Level select rhythm", GAMETYPE.RHYTHM);
			levels = Levels();
			Assert.Equal(new[] { "Chanson du matin", "Brise d'été", "Valse des étoiles" }, Array.ConvertAll(levels, l => l.levelSong.text));
			Assert.Equal("Rank_4", levels[0].levelDifficultyButton[0].spriteRank.spriteName);
			Assert.Equal(new[] { false, false, true }, Array.ConvertAll(levels, l => l.locker.activeSelf));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ADifficultyButtonHandsTheLevelOnWithTheTutorialAnswer()
		{
			App(LANGUAGE.English);
			RhythmTutorialPopup rhythm = null;
			// Rhythm tutorial with yes and no buttons, leading to Rhythm game, where handed is
			// set.
			LevelSelectScene("Level select rhythm", GAMETYPE.RHYTHM, root => rhythm = Popup<RhythmTutorialPopup>(root, "OnPopupScaleDownFinished", "yesButton", "noButton"), "Rhythm game");
			UICamera.Click(Levels()[1].levelDifficultyButton[2].gameObject);
			Assert.True(rhythm.ModalSheet.activeSelf);
			// Closing by the modal sheet cancels: after 4 seconds no level scene has loaded.
			UICamera.Click(rhythm.ModalSheet);
			Host.Run(4f);
			Assert.Null(handed);
			UICamera.Click(Levels()[1].levelDifficultyButton[2].gameObject);
			// No starts song 1 on Hard without the tutorial.
			UICamera.Click(rhythm.NoButton);
			Arrive("Rhythm game");
			Assert.Equal(1, handed.songIndex);
			Assert.Equal(LEVEL_DIFFICULTY.Hard, handed.difficulty);
			Assert.False(handed.showTutorial);

			KaraokeTutorialPopup karaoke = null;
			LevelSelectScene("Level select karaoke", GAMETYPE.KARAOKE, root => karaoke = Popup<KaraokeTutorialPopup>(root, "OnPopupScaleDownFinished", "yesButton"));
			UICamera.Click(Levels()[0].levelDifficultyButton[1].gameObject);
			// Yes starts song 0 on Medium with the tutorial in the default Karaoke game scene.
			UICamera.Click(karaoke.YesButton);
			Arrive("Karaoke game");
			Assert.Equal(0, handed.songIndex);
			Assert.Equal(LEVEL_DIFFICULTY.Medium, handed.difficulty);
			Assert.True(handed.showTutorial);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FrenchOnTheAppDataLocalizerSwitchesEveryDataSetAndTheScreens()
		{
			AppDataLocalizer app = Resources.Load<AppDataLocalizer>("AppDataLocalizer");
			// French on the loaded localizer should swap each data set it holds, checked through
			// translated strings, ids and shared assets.
			app.CurrentLanguage = LANGUAGE.French;
			Assert.Same(Resources.Load<SongData>("SongData"), app.SongData);
			Assert.Equal("Valse des étoiles", app.SongData.SongList[2].songTitle);
			Assert.Equal("Chez soi", app.AchievementData.AchivementList[0].Title);
			Assert.Equal("android.leaderboard.fr.karaoke001", app.SocialData.LeaderboardData[0].LeaderboardID);
			Assert.Equal("Micro", app.StoreItemData.StoreItemList[0].InfoLine1);
			RhythmSongData chart = Resources.Load<RhythmSongData>("Rhythm/MorningSong_Easy");
			Assert.Same(chart, app.RhythmSongLocalizer.SongLocalizeInfo[0].songData);
			Assert.Same(Resources.Load<AudioClip>("Songs/MorningSong"), chart.SongClip);
			Assert.Equal("Débutant", app.RankTitleData.GetRankingTitleByScore(0));
			// UpsightData loaded on its own also reports French, so the switch reaches assets
			// outside the localizer's properties.
			Assert.Equal(LANGUAGE.French, Resources.Load<UpsightData>("UpsightData").currentLanguage);
			Assert.Equal(LANGUAGE.French, app.KaraokeData.currentLanguage);
			Assert.Equal(LANGUAGE.French, app.VideoData.currentLanguage);
			Assert.Equal(LANGUAGE.French, app.IconData.currentLanguage);

			// The app starts in the language pushed into LocalizationData; the screens follow it.
			App();
			GameObject root = SceneRoot();
			UpsightManager ads = Child<UpsightManager>(root);
			ads.upsightData = Resources.Load<UpsightData>("UpsightData");
			UISpriteLocalization sprite = Child<UISprite>(root).gameObject.AddComponent<UISpriteLocalization>();
			UIAtlas frenchAtlas = sprite.atlasFR = Child<UIAtlas>(root, "AtlasFR");
			sprite.atlasUK = Child<UIAtlas>(root, "AtlasUK");
			sprite.spriteNameFR = "Title_FR";
			UITextureLocalization texture = Child<UITexture>(root).gameObject.AddComponent<UITextureLocalization>();
			texture.textureUK = new Texture2D(1, 1);
			Texture french = texture.textureFR = new Texture2D(1, 1);
			UILabelLocalization label = Child<UILabel>(root).gameObject.AddComponent<UILabelLocalization>();
			label.maxWidthEN = 200;
			label.maxWidthFR = 260;
			Localization localization = Child<Localization>(root);
			LocalizeSetter setter = localization.gameObject.AddComponent<LocalizeSetter>();
			root.SetActive(true);
			// One frame lets the localization components apply.
			Host.Step();
			Assert.Same(frenchAtlas, sprite.sprite.atlas);
			Assert.Equal("Title_FR", sprite.sprite.spriteName);
			Assert.Same(french, texture.uiTexture.mainTexture);
			Assert.Equal(260, label.label.lineWidth);
			Assert.Equal("French", localization.currentLanguage);
			// Unity's overloaded == reports a destroyed component as null, so the setter is
			// expected to be gone after applying.
			Assert.True(setter == null);
			Assert.Empty(Host.Errors);
		}
	}
}
