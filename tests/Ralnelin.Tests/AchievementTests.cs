/*
 * Drives the achievement rules through PlayerPrefs: each step writes saved counters or flags, asks
 * AchievementManager.Instance to check, and reads which rule indices the AchievementUnlockQueue
 * gained and which of them reached the platform. Other tests check that a manager reached only
 * through Instance still saves an unlock, and click the icons of a built achievements screen. The
 * constructor runs before every test, supplying the platform from StartServices and the data from
 * Achievements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using ralnelin;
using ralnelin.Common.NGUI;
using ralnelin.data;
using ralnelin.ui;
using UnityEngine;
using Xunit;
using static Ralnelin.Tests.Stage;

namespace Ralnelin.Tests
{
	public class AchievementTests : WorldTest
	{
		/// <summary>
		/// The tests read posted achievements back from its Achievements keys, written as "ach-"
		/// followed by the rule index.
		/// </summary>
		readonly PlayGamesPlatform platform;
		readonly AchievementData data;

		public AchievementTests()
		{
			platform = StartServices();
			// The two item names reappear in the STOREITEM_SOLD keys below, where selling Sofa
			// unlocks 6 and selling Lamp unlocks 7.
			data = Achievements("Lamp", "Sofa");
		}

		[Fact]
		public void EachRuleUnlocksOnceIsPostedOnceShownAndRememberedAfterLoadData()
		{
			// A scene where purchases or room choices are made: the manager checks, the queue shows.
			GameObject root = SceneRoot("Room objects");
			GameObject popups = Obj(root, "Popups");
			AchievementUnlockQueue queue = Unlocks<AchievementUnlockQueue>(root, data, popups);
			root.SetActive(true);
			// Notes the queue length before the save and returns only the entries after it, so
			// each assertion sees just that step's unlocks; raising the cumulative score to 100000
			// adds two entries, giving 3 and 4.
			Func<Action, int[]> newly = save =>
			{
				int before = queue.UnlockedAchievements.Count;
				save();
				AchievementManager.Instance.CheckAccomplishAchievements();
				return queue.UnlockedAchievements.Skip(before).ToArray();
			};
			Assert.Empty(newly(() => { }));
			Assert.Equal(new[] { 0 }, newly(() => PlayerPrefs.SetInt("TEMP_PLACE_FIRST_OBJECT", 1)));
			Assert.Equal(new[] { "ach-0" }, platform.Achievements.Keys);
			platform.Achievements.Clear();
			Assert.Equal(new[] { 1 }, newly(() => PlayerPrefs.SetInt("TEMP_MISS_ONE_NOTE", 1)));
			// 9999 unlocks nothing and 10000 unlocks 2, which pins the boundary at exactly 10000.
			Assert.Empty(newly(() => PlayerPrefs.SetInt("SCORE_CUMULATIVE", 9999)));
			Assert.Equal(new[] { 2 }, newly(() => PlayerPrefs.SetInt("SCORE_CUMULATIVE", 10000)));
			Assert.Equal(new[] { 3, 4 }, newly(() => PlayerPrefs.SetInt("SCORE_CUMULATIVE", 100000)));
			Assert.Empty(newly(() => PlayerPrefs.SetInt("CURRENT_COIN", 999)));
			Assert.Equal(new[] { 5 }, newly(() => PlayerPrefs.SetInt("CURRENT_COIN", 1000)));
			Assert.Equal(new[] { 6 }, newly(() => PlayerPrefs.SetInt("STOREITEM_SOLDSofa", 1)));
			Assert.Equal(new[] { 7 }, newly(() => PlayerPrefs.SetInt("STOREITEM_SOLDLamp", 1)));
			Assert.Equal(new[] { 8 }, newly(() => PlayerPrefs.SetInt("LEVEL_RANKKARAOKEMorning SongEasy", 3)));
			// Raising the same rank key from 3 to 4 gives only 10, and 8, already unlocked, is not
			// repeated.
			Assert.Equal(new[] { 10 }, newly(() => PlayerPrefs.SetInt("LEVEL_RANKKARAOKEMorning SongEasy", 4)));
			Assert.Equal(new[] { 9, 13 }, newly(() => PlayerPrefs.SetInt("LEVEL_RANKRHYTHMStarlight WaltzHard", 1)));
			Assert.Equal(new[] { 12 }, newly(() => PlayerPrefs.SetInt("LEVEL_RANKKARAOKESummer BreezeHard", 2)));
			Assert.Equal(new[] { 11 }, newly(() => PlayerPrefs.SetInt("LEVEL_RANKRHYTHMSummer BreezeMedium", 4)));
			// While Talia's group is still empty nothing unlocks; filling it in the next step
			// gives 14.
			Assert.Empty(newly(() =>
			{
				PlayerPrefs.SetString("IrisCostumeGroup_BUTTON_GROUP", "Iris2");
				PlayerPrefs.SetString("AurianaCostumeGroup_BUTTON_GROUP", "Auriana1");
				PlayerPrefs.SetString("TaliaCostumeGroup_BUTTON_GROUP", string.Empty);
			}));
			Assert.Equal(new[] { 14 }, newly(() => PlayerPrefs.SetString("TaliaCostumeGroup_BUTTON_GROUP", "Talia3")));
			// Posted as each unlocked; the first, cleared above, not again.
			Assert.Equal(Enumerable.Range(1, 14).Select(i => "ach-" + i), platform.Achievements.Keys.OrderBy(k => int.Parse(k.Substring(4))));
			// Popup names run one above the index, as icon 2 shows Achievement_03 in the screen
			// test, so these are the popups of indices 0 and 1.
			Assert.Equal(new[] { "Achievement_01", "Achievement_02" }, WatchPopups(popups, 2, 3f));
			Assert.Empty(Host.Errors);

			// After Host.Reset, a freshly loaded AchievementData must find every rule unlocked in
			// both language lists, so the unlocks outlived the reset.
			Host.Reset(DataPath);
			AchievementData reloaded = Resources.Load<AchievementData>("AchievementData");
			reloaded.LoadData();
			Assert.True(reloaded.AchievementsEnglishVersion.Concat(reloaded.AchievementsFrenchVersion).All(a => a.Unlock));
		}

		[Fact]
		public void AManagerMadeOnDemandSavesAnUnlock()
		{
			// No scene is built here; the manager exists only through Instance, and index 0 must
			// still be saved as ACHIEVEMENT_0.
			PlayerPrefs.SetInt("TEMP_PLACE_FIRST_OBJECT", 1);
			AchievementManager.Instance.CheckAccomplishAchievements();
			Assert.Equal(1, PlayerPrefs.GetInt("ACHIEVEMENT_0", 0));
			Assert.Equal(new[] { "ach-0" }, platform.Achievements.Keys);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheScreenShowsTheChosenAchievementAndHidesItOnASecondClick()
		{
			PlayerPrefs.SetInt("ACHIEVEMENT_2", 1);
			AchievementSceneController controller = null;
			List<GameObject> icons = new List<GameObject>();
			// The builder registered for "Achievements" fills in the captured controller and
			// icons, which the assertions use after the load.
			Host.Scenes["Achievements"] = () =>
			{
				GameObject root = SceneRoot("Achievements");
				controller = Child<AchievementSceneController>(root);
				controller.AchievementData = data;
				controller.AchievementSidebar = Obj(root, "Sidebar");
				GameObject info = controller.achievementInfo = Obj(root, "Info");
				Tween(info, "MoveUp", "position", new Vector3(0f, 100f, 0f), "time", 0.3f);
				Tween(info, "MoveDown", "position", new Vector3(0f, -100f, 0f), "time", 0.3f);
				controller.AchievementSidebarSprite = Add<UISprite>(controller.AchievementSidebar, "Icon");
				controller.AchievementSidebarSprite.gameObject.AddComponent<TweenAlpha>().enabled = false;
				controller.AchievementShine = Add<UITexture>(controller.AchievementSidebar, "Shine");
				controller.AchievementTitle = Add<UILabel>(info, "Title");
				controller.AchievementDescription = Add<UILabel>(info, "Description");
				controller.achivementButtonGroupNames = new string[0];
				for (int i = 0; i < 3; i++)
				{
					AchievementIcon icon = Add<UISprite>(root, "Achievement" + i).gameObject.AddComponent<AchievementIcon>();
					icon.gameObject.AddComponent<UIAnimatedButton>();
					icon.Index = i;
					icon.AchievementData = data;
					icons.Add(icon.gameObject);
				}
				root.SetActive(true);
			};
			SceneLoadingManager.Instance.LoadNextScene("Achievements");
			Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Achievements", 4f));
			Host.Run(1f);
			// A locked icon is dimmed to alpha 0.3, compared to three decimal places, while the
			// unlocked icon 2 stays white.
			Assert.Equal(0.3f, icons[0].GetComponent<UISprite>().color.a, 3);
			Assert.Equal(Color.white, icons[2].GetComponent<UISprite>().color);

			UICamera.Click(icons[2]);
			Assert.Equal("Rising Star", controller.AchievementTitle.text);
			Assert.Equal("Reach a cumulative score of 10,000 points.", controller.AchievementDescription.text);
			Assert.Equal("Achievement_03", controller.AchievementSidebarSprite.spriteName);
			Assert.Equal(Color.white, controller.AchievementSidebarSprite.color);
			Assert.False(controller.AchievementShine.gameObject.activeSelf);
			Host.Run(0.5f);
			// Half a second outlasts the 0.3 second MoveUp tween, so the panel rests at its end
			// position, 100.
			Assert.Equal(100f, controller.achievementInfo.transform.localPosition.y);

			UICamera.Click(icons[0]);
			Assert.Equal("Moving In", controller.AchievementTitle.text);
			Assert.Equal(Color.black, controller.AchievementSidebarSprite.color);
			Assert.True(controller.AchievementShine.gameObject.activeSelf);

			UICamera.Click(icons[0]);
			Assert.Equal(string.Empty, controller.AchievementTitle.text);
			Assert.Equal(string.Empty, controller.AchievementDescription.text);
			Host.Run(0.5f);
			Assert.Equal(-100f, controller.achievementInfo.transform.localPosition.y);

			// The language is switched on the shared data object, so the next click shows the
			// French texts.
			data.currentLanguage = LANGUAGE.French;
			UICamera.Click(icons[2]);
			Assert.Equal("Étoile montante", controller.AchievementTitle.text);
			Assert.Equal("Atteins un score cumulé de 10 000 points.", controller.AchievementDescription.text);
			Assert.Empty(Host.Errors);
		}
	}
}
