/*
 * Controls the main menu: it sets up buttons, chooses which purchase button to show by language,
 * and hides the buy button once the unlock flag appears. It also handles purchase restores and
 * wipes saved progress. Update polls the PlayerPrefs flag that MainApp writes, and the restore
 * popup's Yes event triggers a store restore, whose result comes back through
 * OnRestoreTransactionsFinished.
 */
using Soomla.Store;
using UnityEngine;

namespace ralnelin.ui
{
	public class MainMenuController : MonoBehaviour
	{
		public GameObject alvoFenButton; 

		public Transform SettingButton;
		public Transform AchievementButton;
		public Transform BuyFullGameButton;
		public Transform MoreGamesButton;

		public ralnelin.data.AchievementData achievementData;
		public ralnelin.data.SongData songData;
		public StoreItemData storeItemData;

		public DeleteProfileConfirmationPopup deleteProfileConfirmationPopup;
		public RestoreConfirmationPopup restoreConfirmationPopup;
		public RestoreResponsePopup restoreResponsePopup;

		/// <summary>
		/// Subscribed in Awake so the popup's Yes already calls RestoreInAppPurchase before Start
		/// runs.
		/// </summary>
		private void Awake()
		{
			restoreConfirmationPopup.OnYesEvent += RestoreInAppPurchase;
		}

		/// <summary>
		/// Once true, Update stops reading PlayerPrefs every frame.
		/// </summary>
		private bool isHideUnlockFullGameButton = false;

		void Start ()
		{
			// X and Y are set to zero with Z kept at 1, so the buttons start collapsed to nothing.
			SettingButton.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			AchievementButton.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			BuyFullGameButton.localScale= new Vector3(0.0f, 0.0f, 1.0f);
			MoreGamesButton.localScale= new Vector3(0.0f, 0.0f, 1.0f);
			
			// The French build has no in-app store, so the unlock button is hidden; other
			// languages lose the alvoFen button instead.
			if (MainApp.ApplicationLanguage == LANGUAGE.French)
			{
				HideUnlockFullGameButton();
			}
			else
			{
				alvoFenButton.SetActive(false);
			}

			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		}

		/// <summary>
		/// Polls each frame until the flag is 1, so a purchase recorded by MainApp hides the button
		/// without reloading the menu.
		/// </summary>
		void Update ()
		{
			if (!isHideUnlockFullGameButton)
			{
				int unlockFull = PlayerPrefs.GetInt("INAPP_UNLOCK_ALL", 0);
				if (unlockFull == 1)
				{
					HideUnlockFullGameButton();
				}
			}
		}

		/// <summary>
		/// Clears per-song, store, room, achievement, settings and file data. INAPP_UNLOCK_ALL is
		/// not deleted, so the paid unlock survives.
		/// </summary>
		public void DeleteProfile ()
		{
			Debug.Log("Delete profile");
			
			// Remove PlayerPrefs related to song
			for(int i=0, cnt=songData.SongList.Count; i<cnt; i++)
			{
				// Remove difficulty data for karaoke
				string keyDifficulty = "LEVEL_RANK" + GAMETYPE.KARAOKE + songData.SongList[i].name;
				// Keys join prefix, game type name, song name and difficulty name, for example
				// "LEVEL_RANKKARAOKE" + song name + difficulty name; looping over every enum
				// member also covers difficulties added later.
				foreach(LEVEL_DIFFICULTY difficulty in System.Enum.GetValues(typeof(LEVEL_DIFFICULTY)))
				{
					string key = keyDifficulty + difficulty;
					PlayerPrefs.DeleteKey(key);
				}
				
				// Remove difficulty data for rhythm
				keyDifficulty = "LEVEL_RANK" + GAMETYPE.RHYTHM + songData.SongList[i].name;
				foreach(LEVEL_DIFFICULTY difficulty in System.Enum.GetValues(typeof(LEVEL_DIFFICULTY)))
				{
					string key = keyDifficulty + difficulty;
					PlayerPrefs.DeleteKey(key);
				}
			}
			
			// Remove botton score data
			for(int i=0, cnt=songData.SongList.Count; i<cnt; i++)
			{
				string key = "LEVEL_SCORE" + GAMETYPE.KARAOKE + songData.SongList[i].name;
				PlayerPrefs.DeleteKey(key);

				key = "LEVEL_SCORE" + GAMETYPE.RHYTHM + songData.SongList[i].name;
				PlayerPrefs.DeleteKey(key);
			}
			

			// Remove StoreItem sold status
			for (int i=0; i<storeItemData.storeItemList.Count; i++)
			{
				PlayerPrefs.DeleteKey("STOREITEM_SOLD" + storeItemData.storeItemList[i].itemName);
			}
			// Reloads sold data after deleting the keys so the in-memory store state matches the
			// cleared prefs.
			storeItemData.LoadSoldData();
			
			// Remove current coin score data
			PlayerPrefs.DeleteKey("CURRENT_COIN");
			// Remove score cumulative
			PlayerPrefs.DeleteKey("SCORE_CUMULATIVE");
			

			// Remove all interchangeable room object from button group
			foreach (UIRoomObjectButton.ButtonGroup buttonGroup in System.Enum.GetValues(typeof(UIRoomObjectButton.ButtonGroup)))
			{
				// Keys are an enum member name plus "_BUTTON_GROUP", so members with the same name
				// in the three enums share one key.
				PlayerPrefs.DeleteKey(buttonGroup.ToString() + "_BUTTON_GROUP");
			}
			foreach (UIInterchangeableRoomObjectButton.ButtonGroup buttonGroup in System.Enum.GetValues(typeof(UIInterchangeableRoomObjectButton.ButtonGroup)))
			{
				PlayerPrefs.DeleteKey(buttonGroup.ToString() + "_BUTTON_GROUP");
			}
			foreach (UICostumeButton.ButtonGroup buttonGroup in System.Enum.GetValues(typeof(UICostumeButton.ButtonGroup)))
			{
				PlayerPrefs.DeleteKey(buttonGroup.ToString() + "_BUTTON_GROUP");
			}
			
			// Remove achievement status
			for(int i=0, cnt=achievementData.AchivementList.Count; i<cnt; i++)
			{
				// Achievement keys are indexed by list position, from ACHIEVEMENT_0 to Count-1.
				PlayerPrefs.DeleteKey("ACHIEVEMENT_" + i);
			}

			achievementData.LoadData();
			

			// Remove temporary object data
			PlayerPrefs.DeleteKey("TEMP_PLACE_FIRST_OBJECT");

			// Remove achievement temp data
			PlayerPrefs.DeleteKey("TEMP_MISS_ONE_NOTE");
			PlayerPrefs.DeleteKey("TEMP_SCORE_CUMULATIVE");

			// Remove Volume data & ON OFF KARAOKE LYRIC DATA & Changed minimum threshold decibel of input (mic)
			PlayerPrefs.DeleteKey("AUDIO_VOLUME_0");
			PlayerPrefs.DeleteKey("AUDIO_VOLUME_2");
			PlayerPrefs.DeleteKey("ON_OFF_KARAOKE_LYRIC");
			PlayerPrefs.DeleteKey("MINIMUM_ACCEPTABLE_DECIBEL");

			
			// Delete avatar picture
			string avatarFilepath = System.IO.Path.Combine(Application.persistentDataPath, "Avatar.png");
			// Deleted only when present, so a profile without an avatar skips this step.
			if(System.IO.File.Exists(avatarFilepath))
				System.IO.File.Delete(avatarFilepath);

			// Delete karaoke performance record data File
			for(int i=0, cnt=songData.SongList.Count; i<cnt; i++)
			{
				// Each song's record file name is joined to persistentDataPath and deleted if it
				// exists.
				string perfomanceRecordFilePath = System.IO.Path.Combine(Application.persistentDataPath, songData.SongList[i].PerformanceRecordFileName);
				if(System.IO.File.Exists(perfomanceRecordFilePath))
				{
					System.IO.File.Delete(perfomanceRecordFilePath);
				}
			}
		}

		/// <summary>
		/// The result comes back asynchronously through OnRestoreTransactionsFinished here and in
		/// MainApp.
		/// </summary>
		public void RestoreInAppPurchase ()
		{
			SoomlaStore.RestoreTransactions();
		}
		
		/// <summary>
		/// The popup appears only when the unlock item is in the inventory, whatever success says;
		/// otherwise nothing is shown.
		/// </summary>
		private void OnRestoreTransactionsFinished (bool success)
		{
			if (StoreInventory.NonConsumableItemExists(RalnelinGameAssets.UNLOCK_FULL_ItemID))
			{
				if (restoreResponsePopup != null)
				{
					restoreResponsePopup.ShowPopup();
				}
			}
		}

		/// <summary>
		/// Moves MoreGamesButton into the hidden button's position so the layout has no gap.
		/// </summary>
		private void HideUnlockFullGameButton ()
		{
			isHideUnlockFullGameButton = true;

			BuyFullGameButton.gameObject.SetActive(false);
			MoreGamesButton.transform.localPosition = BuyFullGameButton.transform.localPosition;
		}
	}
}
