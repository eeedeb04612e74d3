/*
 * Tests the game's start-up, the full-game purchase, Play Games syncing and the portal login by
 * building each scene in code and driving it with simulated frames and clicks. Launch registers a
 * "Splash Screen" builder with Host.Scenes, loads it and steps frames until "Main menu" is loaded.
 * Tests that need menu objects register their own "Main menu" builder before calling Launch. Lay
 * and Fill create components whose unset public object fields are filled by reflection, Wire makes
 * UICamera.Click reach a handler, and Tap clicks and then lets time pass. Every test ends by
 * checking that Host.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using ralnelin;
using ralnelin.ui;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Ralnelin.Tests
{
	/// <summary>The app start (JOBS 1), the full-game purchase (13), Play Games (17) and the portal (18).</summary>
	public class StartTests : WorldTest
	{
		/// <summary>
		/// Filled in order by Launch's scene builder, so the French test's per-frame probe can read
		/// splash i as splashTextures[i].
		/// </summary>
		readonly List<UITexture> splashTextures = new List<UITexture>();

		/// <summary>
		/// The object is made inactive, so the component's Awake waits until the fields are set and
		/// the object is activated in Launch.
		/// </summary>
		static T Root<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		/// <summary>Loads the "Splash Screen" scene as the start does (with that many splash images, each fading
		/// in and out through its own TweenAlpha), then runs until "Main menu" is loaded, calling eachFrame
		/// between frames.</summary>
		void Launch(int splashImages = 0, Action eachFrame = null)
		{
			// The builder is registered before LoadLevel, so it runs when the host loads the scene
			// and not at once.
			Host.Scenes["Splash Screen"] = () =>
			{
				SocialData socialData = Resources.Load<SocialData>("SocialData");
				MainApp mainApp = Root<MainApp>("MainApp");
				mainApp.socialData = socialData;
				SocialHub socialHub = Root<SocialHub>("SocialHub");
				socialHub.socialData = socialData;
				SplashScreenController splash = Root<SplashScreenController>("SplashScreenController");
				splash.localizeData = Resources.Load<LocalizationData>("LocalizationData");
				// With zero images the array is empty, and the English test expects the main menu
				// on the second frame.
				splash.splashScreens = new SplashScreenConfiguration[splashImages];
				for (int i = 0; i < splashImages; i++)
				{
					splashTextures.Add(Child<UITexture>(splash.gameObject, "Splash" + i));
					splashTextures[i].alpha = 0f;
					// Each image gets two disabled TweenAlpha components: FadeIn goes 0→1 (from 0,
					// to 1−0) and FadeOut goes 1→0. Both report "FadeFinished" to the splash
					// object.
					foreach (string fade in new[] { "FadeIn", "FadeOut" })
					{
						TweenAlpha tween = splashTextures[i].gameObject.AddComponent<TweenAlpha>();
						tween.TweenName = fade;
						tween.from = fade == "FadeIn" ? 0f : 1f;
						tween.to = 1f - tween.from;
						tween.duration = 0.5f;
						tween.eventReceiver = splash.gameObject;
						tween.callWhenFinished = "FadeFinished";
						tween.enabled = false;
					}
					// Half a second of fade-in, one second shown and half a second of fade-out
					// make two seconds per image, which is why the two-image test checks Time.time
					// >= 4.
					splash.splashScreens[i] = new SplashScreenConfiguration { duration = 1f, image = splashTextures[i].gameObject };
				}
				// Activation comes only now, so MainApp, SocialHub and the splash controller wake
				// in that order with their data already set.
				foreach (Component c in new Component[] { mainApp, socialHub, splash }) c.gameObject.SetActive(true);
			};
			Application.LoadLevel("Splash Screen");
			Host.Step();
			// Fails the test if "Main menu" is not loaded within the 10-second limit.
			Assert.True(Host.RunUntil(() =>
			{
				// The probe runs before the level check, so the frame on which the menu arrives is
				// probed too.
				if (eachFrame != null) eachFrame();
				return Application.loadedLevelName == "Main menu";
			}, 10f));
		}

		/// <summary>A scene object holding a T, its unset objects, transforms and parts (not popups) made as its
		/// children; as in the scenes, a popup's modal sheet starts hidden and its "popup" shrinks away, then
		/// calls OnPopupScaleDownComplete.</summary>
		static T Lay<T>(GameObject parent) where T : Component
		{
			// Lay passes only the owner to Fill, so fields set afterwards, such as the popup links
			// in the tests, stay as the test sets them.
			T owner = Child<T>(parent);
			Fill(owner);
			return owner;
		}

		/// <summary>
		/// Fill works recursively: a component made for a field is filled in turn, so nested parts
		/// get their own child objects.
		/// </summary>
		static void Fill(Component owner)
		{
			foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				// Because && binds tighter than ||, a field is skipped if it already holds an
				// object, if it is neither a Component nor a GameObject, or if it is a UIPopup.
				// Popups are laid out separately and linked by hand.
				if (f.GetValue(owner) as UnityEngine.Object != null || !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)
					|| typeof(UIPopup).IsAssignableFrom(t)) continue;
				GameObject go = new GameObject(f.Name);
				go.transform.parent = owner.transform;
				// GameObject and Transform fields take the new child itself. Any other component
				// type is added to it.
				if (t == typeof(GameObject)) f.SetValue(owner, go);
				else if (t == typeof(Transform)) f.SetValue(owner, go.transform);
				else
				{
					Component part = go.AddComponent(t);
					Fill(part);
					f.SetValue(owner, part);
				}
				// A modal sheet starts inactive, so the tests read modalSheet.activeSelf as "the
				// popup is open".
				if (f.Name == "modalSheet") go.SetActive(false);
				if (f.Name != "popup" || !(owner is UIPopup)) continue;
				// Only a UIPopup's "popup" child gets the 0.2-second ScaleDown. When it finishes,
				// it calls OnPopupScaleDownComplete on the popup's own object.
				iTweenEvent scaleDown = go.AddComponent<iTweenEvent>();
				scaleDown.tweenName = "ScaleDown";
				scaleDown.Values["time"] = 0.2f;
				scaleDown.Values["oncomplete"] = "OnPopupScaleDownComplete";
				scaleDown.Values["oncompletetarget"] = owner.gameObject;
			}
		}

		/// <summary>The button sends function to target when clicked (NGUI's UIButtonMessage).</summary>
		static void Wire(GameObject button, Component target, string function)
		{
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = target.gameObject;
			message.functionName = function;
		}

		static void Tap(GameObject button, float seconds = 0.5f)
		{
			// The default half second outlasts the 0.2-second scale-down, so a closing popup has
			// finished before the next assert. The login taps pass 1 second.
			UICamera.Click(button);
			Host.Run(seconds);
		}

		[Fact]
		public void EnglishStartSetsUpTheServicesAndGoesStraightToTheMainMenu()
		{
			Launch();

			// With no splash images, the main menu is already loaded on frame 2.
			Assert.Equal(2, Time.frameCount);
			Assert.Equal(LANGUAGE.English, MainApp.ApplicationLanguage);
			Assert.True(SoomlaStore.IabServiceStarted);
			Assert.Equal("inapp.unlock_full", ((PurchaseWithMarket)RalnelinGameAssets.UNLOCK_FULL.PurchaseType).MarketItem.ProductId);
			Assert.Same(PlayGamesPlatform.Instance, Social.Active);
			Assert.True(Social.localUser.authenticated);
			// The Android bridge records every call as a string, so the page sent for the splash
			// screen is checked by its text.
			Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("setPage(Autres_applis::RalneLin::Open::Splashscreen,"));

			// The loading screen built at the start covers the next scene change; MainApp stops the store
			// service for it, then restarts it and sends the page of the new scene.
			SceneLoadingManager.Instance.LoadNextScene("Store");
			// One frame after LoadNextScene is enough for the store service to be stopped and the
			// loading cover to be shown.
			Host.Step();
			Assert.False(SoomlaStore.IabServiceStarted);
			GameObject loading = GameObject.Find("Loading");
			// A BG alpha above zero means the cover is visible.
			Assert.True(loading != null && loading.transform.parent.FindChild("BG").GetComponent<UITexture>().alpha > 0f);
			// The test waits both for the new scene and for the Loading object to be removed.
			Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Store" && GameObject.Find("Loading") == null, 5f));
			Assert.True(SoomlaStore.IabServiceStarted);
			Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("setPage(Autres_applis::RalneLin::Recording Room::Shop,"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FrenchStartFadesEachSplashInAndOutBeforeTheMainMenuWithoutTheStore()
		{
			// The language is set on the localizer asset before launch. The French start is then
			// expected to leave the store service unstarted.
			Resources.Load<AppDataLocalizer>("AppDataLocalizer").CurrentLanguage = LANGUAGE.French;
			List<string> trace = new List<string>();
			Launch(2, () =>
			{
				for (int i = 0; i < splashTextures.Count; i++)
				{
					UITexture t = splashTextures[i];
					// "in i" is recorded when texture i is enabled and fully opaque. "out i" is
					// recorded only after "in i", once the texture is disabled and back to alpha
					// 0. Repeats are dropped, so the trace keeps the order of first sightings.
					string seen = t.enabled && t.alpha >= 1f ? "in " + i : !t.enabled && trace.Contains("in " + i) && t.alpha <= 0f ? "out " + i : null;
					if (seen != null && !trace.Contains(seen)) trace.Add(seen);
				}
			});

			Assert.Equal(new[] { "in 0", "out 0", "in 1", "out 1" }, trace);
			Assert.True(Time.time >= 4f);
			Assert.Equal(LANGUAGE.French, MainApp.ApplicationLanguage);
			Assert.False(SoomlaStore.IabServiceStarted);
			Assert.True(Social.localUser.authenticated);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FullGameUnlocksOnlyOncePaidAndARestoreShowsItsPopupOnlyWhenOwned()
		{
			// These locals are assigned by the builder only when Launch loads the main menu.
			MainMenuController menu = null;
			OptionScreenPopup options = null;
			RestoreConfirmationPopup confirm = null;
			RestoreResponsePopup response = null;
			InAppRestoreButton restore = null;
			Host.Scenes["Main menu"] = () =>
			{
				GameObject scene = SceneRoot("Main menu");
				menu = Lay<MainMenuController>(scene);
				options = Lay<OptionScreenPopup>(scene);
				confirm = Lay<RestoreConfirmationPopup>(scene);
				response = Lay<RestoreResponsePopup>(scene);
				restore = Lay<InAppRestoreButton>(scene);
				// The chained assignment makes the menu and the options popup share one
				// confirmation popup.
				menu.restoreConfirmationPopup = options.restoreConfirmationPopup = confirm;
				menu.restoreResponsePopup = response;
				confirm.optionScreenPopup = options;
				menu.BuyFullGameButton.gameObject.AddComponent<InAppUnlockFullButton>();
				Wire(options.restoreButton, options, "OnClickedRestoreButton");
				Wire(confirm.yesButton, confirm, "OnClickedYesButton");
				scene.SetActive(true);
			};
			Launch();
			Host.Step();
			GameObject buy = menu.BuyFullGameButton.gameObject;

			// Before payment, a tap leaves INAPP_UNLOCK_ALL at 0 and the button shown, and a
			// restore brings up no response popup.
			Tap(buy);
			Assert.Equal(0, PlayerPrefs.GetInt("INAPP_UNLOCK_ALL", 0));
			Assert.True(buy.activeSelf);
			Tap(restore.gameObject);
			Assert.False(response.modalSheet.activeSelf);

			// Once the store marks the item as paid, the same tap sets the flag to 1, saves it to
			// PlayerPrefs.json in this test's folder and hides the button.
			SoomlaStore.MarkPaidForTest(RalnelinGameAssets.UNLOCK_FULL_ItemID);
			Tap(buy);
			Assert.Equal(1, PlayerPrefs.GetInt("INAPP_UNLOCK_ALL", 0));
			Assert.Contains("INAPP_UNLOCK_ALL", File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json")));
			Assert.False(buy.activeSelf);

			// Options, Restore, then Yes on the confirmation: the owned item brings up the restore popup.
			options.ShowPopup();
			Tap(options.restoreButton);
			Assert.True(confirm.modalSheet.activeSelf);
			Tap(confirm.yesButton);
			Assert.True(response.modalSheet.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PlayGamesSyncsAchievementsBothWaysPostsScoresByKeyAndShowsTheBoards()
		{
			// Locally, achievements 1 and 6 are earned. On the server, 05 is complete and 03 and
			// 07 are at half.
			PlayerPrefs.SetInt("ACHIEVEMENT_1", 1);
			PlayerPrefs.SetInt("ACHIEVEMENT_6", 1);
			PlayGamesPlatform.Instance.Achievements["android.achievement.05"] = 100.0;
			PlayGamesPlatform.Instance.Achievements["android.achievement.03"] = 50.0;
			PlayGamesPlatform.Instance.Achievements["android.achievement.07"] = 50.0;
			SocialAchievementButton achievements = null;
			SocialLeaderboardButton leaderboards = null;
			Host.Scenes["Main menu"] = () =>
			{
				GameObject scene = SceneRoot("Main menu");
				achievements = Lay<SocialAchievementButton>(scene);
				leaderboards = Lay<SocialLeaderboardButton>(scene);
				scene.SetActive(true);
			};
			Launch();

			// The expectations pair local ACHIEVEMENT_n with server achievement n+1: server 05 at
			// 100 earns local 4, local 1 posts 02 at 100, and local 6 raises 07 from 50 to 100.
			Assert.Equal(1, PlayerPrefs.GetInt("ACHIEVEMENT_4", 0));
			// Partial progress on the server is not earned locally; a local one still partial there is posted.
			Assert.Equal(0, PlayerPrefs.GetInt("ACHIEVEMENT_2", 0));
			Assert.Equal(new[] { "android.achievement.02 100", "android.achievement.03 50", "android.achievement.05 100", "android.achievement.07 100" },
				PlayGamesPlatform.Instance.Achievements.OrderBy(a => a.Key).Select(a => a.Key + " " + a.Value));

			Tap(leaderboards.gameObject);
			// Adding the enum to "003" gives the key "RHYTHM003", which maps to
			// android.leaderboard.rhythm003. RHYTHM004 reaches no board, so Scores keeps a single
			// entry.
			SocialHub.Instance.PostLeaderboardByKeyname(GAMETYPE.RHYTHM + 3.ToString("000"), 4200);
			SocialHub.Instance.PostLeaderboardByKeyname("RHYTHM004", 1);
			Assert.Equal(new long[] { 4200 }, PlayGamesPlatform.Instance.Scores["android.leaderboard.rhythm003"]);
			Assert.Single(PlayGamesPlatform.Instance.Scores);
			// The first tap, before any score, shows all boards. This one opens the rhythm003
			// board that took the 4200.
			Tap(leaderboards.gameObject);
			Tap(achievements.gameObject);
			Assert.Equal(new[] { "leaderboard", "leaderboard:android.leaderboard.rhythm003", "achievements" }, PlayGamesPlatform.Instance.Shown);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PortalLoginShowsTheErrorOnEmptyFieldsThenTheBoardWithThePlayerMarkedUntilLogout()
		{
			// "rival" logs in, scores 900 and logs out, leaving one row on the portal board.
			AlvoFenHub hub = AlvoFenHub.Instance;
			hub.Login("rival", "pw");
			Host.Step();
			hub.ReportScore(900);
			hub.Logout();

			GameObject scene = SceneRoot("Main menu");
			AlvoFenButton button = Lay<AlvoFenButton>(scene);
			AlvoFenLoginPopup login = button.alvoFenLoginPopup = Lay<AlvoFenLoginPopup>(scene);
			AlvoFenLoginLoadingPopup loading = login.alvoFenLoginLoadingPopup = Lay<AlvoFenLoginLoadingPopup>(scene);
			AlvoFenLoginErrorMessagePopup error = loading.alvoFenLoginErrorMessagePopup = Lay<AlvoFenLoginErrorMessagePopup>(scene);
			AlvoFenLeaderboardPopup board = button.alvoFenLeaderboardPopup = loading.alvoFenLeaderboardPopup = Lay<AlvoFenLeaderboardPopup>(scene);
			// rows() reports a row as marked when its rank label is red, the colour given here to
			// leaderboardPlayerInfo2's label.
			board.leaderboardPlayerInfo2.rankingNumberLabel.color = Color.red;
			Wire(login.yesButton, login, "OnClickedYesButton");
			Wire(error.yesButton, error, "OnClickedYesButton");
			Wire(board.yesButton, board, "OnClickedYesButton");
			Wire(board.logoutButton, board, "OnClickedLogoutButton");
			scene.SetActive(true);
			Func<string[]> rows = () => board.grid.GetComponentsInChildren<AlvoFenLeaderboardPlayerInfo>()
				.Select(r => r.RankingNumber + " " + r.PlayerName + " " + r.Score + (r.rankingNumberLabel.color == Color.red ? " marked" : "")).ToArray();

			Tap(button.gameObject);
			// With empty fields, the login ends on the error popup, not on the board.
			Tap(login.yesButton, 1f);
			Assert.True(error.modalSheet.activeSelf);
			Assert.False(board.modalSheet.activeSelf);
			Tap(error.yesButton);

			Tap(button.gameObject);
			login.usernameInput.text = "player";
			login.passwordInput.text = "secret";
			Tap(login.yesButton, 1f);
			Assert.True(board.modalSheet.activeSelf);
			// A successful login clears the username field.
			Assert.Equal("", login.usernameInput.text);
			Assert.Equal(new[] { "1. rival 900" }, rows());
			hub.ReportScore(500);
			Tap(board.yesButton);
			Tap(button.gameObject);
			Assert.Equal(new[] { "1. rival 900", "2. player 500 marked" }, rows());
			// Ten more players signed in at the portal: the grid lays the twelve rows out in rank order.
			Tap(board.yesButton);
			// The handler is cleared before the ten logins below. Fan i reports 400−i, so fan0 to
			// fan9 score 400 down to 391, all below rival's 900 and the player's 500.
			hub.OnAuthenticateReturnHandler = null;
			for (int i = 0; i < 10; i++) { hub.Login("fan" + i, "pw"); Host.Step(); hub.ReportScore(400 - i); }
			Tap(button.gameObject);
			// Ordering the rows by x position must give ranks 1 to 12, so the layout follows the
			// ranking.
			Assert.Equal(Enumerable.Range(1, 12).Select(r => r + "."), board.grid.GetComponentsInChildren<AlvoFenLeaderboardPlayerInfo>().OrderBy(r => r.transform.localPosition.x).Select(r => r.RankingNumber));

			// Logging out clears the grid, and the next tap on the button opens the login again.
			Tap(board.logoutButton);
			Assert.False(hub.IsAuthenticated());
			Assert.Empty(rows());
			Tap(button.gameObject);
			Assert.True(login.modalSheet.activeSelf);
			Assert.Empty(Host.Errors);
		}
	}
}
