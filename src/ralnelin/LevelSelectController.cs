/*
 * Builds the level-select grid from the inspector rows, then slides it in and keeps the scroll
 * arrows in step. Start makes a tile for each row whose song index lies inside the current song
 * list and whose song is shown, fills its labels, scene, popup and saved ranks, and locks paid
 * songs. WaitForResetPanel then measures the panel's two scroll ends and plays the tweens; Update
 * drives the arrows only after it finishes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using data = ralnelin.data;
using ui = ralnelin.ui;

namespace ralnelin {

	[Serializable]
	public class LevelInfo {
		public int songIndex;
		[HideInInspector]
		public string levelSong;
		public string loadSceneName;
		public UIPopup showPopup;
	}
	
	public class LevelSelectController : MonoBehaviour {
		public GAMETYPE gameType;
		public data.SongData songInfo;
		public LevelInfo[] levelInfo;
		public LevelInfoObject levelPrefab;
		public UIGrid uiGrid;
		public UIDraggablePanel dragblePanel;
		public TweenPosition tweenPosPanel;
		public TweenPosition tweenPosCharacter;
		public TweenPosition tweenPosLogo;
		public TweenPosition tweenPosBackButton;
		public Transform leftArrow;
		public Transform rightArrow;

		// Instance data
		private bool bIsDoneInitial = false;
		private bool bIsShowArrow = false;
		private float minPanelPos = 0.0f;
		private float maxPanelPos = 0.0f;

		// Use this for initialization
		void Start () {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			Transform gridTransform = uiGrid.transform;
			// Counts only tiles actually made, so numbers stay consecutive: rows for songs 0, 9
			// and 2 with song 9 out of range give tiles 1 and 2.
			int index = 0;
			for(int i = 0; i < levelInfo.Length; i++) {
				if(songInfo.SongList.Count <= levelInfo[i].songIndex) continue;

				ralnelin.template.Song song = songInfo.SongList[levelInfo[i].songIndex];

				if(!song.isShow) continue;


				LevelInfoObject levelObj = (LevelInfoObject) Instantiate(levelPrefab);			
				Transform levelTransform = levelObj.transform;
				levelTransform.transform.parent = gridTransform;
				levelTransform.localPosition = new Vector3(levelTransform.localPosition.x, 
				                                           levelTransform.localPosition.y,
				                                           0.0f);
				levelTransform.localScale = Vector3.one;
				levelTransform.gameObject.SetActive(true);
				
				levelObj.SetLevelNumber((index++ + 1).ToString());
				levelObj.SetLevelSongName(song.songTitle);

				// Load song cover image
				Texture2D songCoverTexture = Resources.Load<Texture2D>(songInfo.SongList[levelInfo[i].songIndex].songCoverTexturePath);
				levelObj.SetSongCover(songCoverTexture);

				levelObj.SetLoadSceneName(levelInfo[i].loadSceneName);
				levelObj.SetSongIndex(levelInfo[i].songIndex);

				// Difficulty buttons 0 to 2 all get this popup, so the prefab needs at least
				// three.
				for(int j = 0; j < 3; j++) {
					levelObj.SetLevelPopup(j, levelInfo[i].showPopup);
				}

				// If wants to save data with respect to language
				// add key with language as like "LEVEL_RANK" + MainApp.ApplicationLanguage
				string rankKey = "LEVEL_RANK" + gameType.ToString() + song.name;
				// Keys join prefix, game type, song name and difficulty, e.g. LEVEL_RANK, T, Abc
				// and Easy for song Abc under a game type named T; a missing key reads as rank 0.
				levelObj.SetLevelDifficultyRank(0, PlayerPrefs.GetInt(rankKey+LEVEL_DIFFICULTY.Easy, 0));
				levelObj.SetLevelDifficultyRank(1, PlayerPrefs.GetInt(rankKey+LEVEL_DIFFICULTY.Medium, 0));
				levelObj.SetLevelDifficultyRank(2, PlayerPrefs.GetInt(rankKey+LEVEL_DIFFICULTY.Hard, 0));

				// English locks paid songs unless the stored INAPP_UNLOCK_ALL value is nonzero;
				// any other language locks every paid song.
				if(MainApp.ApplicationLanguage == LANGUAGE.English) {
					if(song.isFree) {
						// Free for English version
						levelObj.ShowLocker(false);
					} else {
						int ownFullGameFromPreviousVersion = PlayerPrefs.GetInt("INAPP_UNLOCK_ALL", 0);
						levelObj.ShowLocker(ownFullGameFromPreviousVersion == 0);
					}
				} else {
					if(song.isFree) {
						// Free for France version
						levelObj.ShowLocker(false);
					} else {
						levelObj.ShowLocker(true);
					}
				}
			}

			uiGrid.Reposition();

			StartCoroutine(WaitForResetPanel());

			if(leftArrow == null || rightArrow == null) {
				bIsShowArrow = false;
			} else {
				bIsShowArrow = true;
				leftArrow.gameObject.SetActive(false);
				rightArrow.gameObject.SetActive(false);
			}
		}
		
		// Update is called once per frame
		void Update () {
			// With x the panel position, x at least minPanelPos - 1 shows only the right arrow,
			// else x at most maxPanelPos + 1 shows only the left, else both show. When the tiles
			// fit, this never runs and the arrows stay hidden.
			if(!dragblePanel.disableDragIfFits && bIsDoneInitial && bIsShowArrow) {
				if(minPanelPos <= dragblePanel.panel.cachedTransform.localPosition.x + 1.0f) {
					leftArrow.gameObject.SetActive(false);
					rightArrow.gameObject.SetActive(true);
				} else if(maxPanelPos >= dragblePanel.panel.cachedTransform.localPosition.x - 1.0f) {
					leftArrow.gameObject.SetActive(true);
					rightArrow.gameObject.SetActive(false);
				} else {
					leftArrow.gameObject.SetActive(true);
					rightArrow.gameObject.SetActive(true);
				}
			}
		}

		private IEnumerator WaitForResetPanel() {
			// Hide panel for animation
			dragblePanel.panel.alpha = 0.0f;

			// Wait for grid recalculate
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			// Reset panel to find panel edge position for calculate "Left" arrow.
			dragblePanel.relativePositionOnReset = new Vector2(0.0f, 0.0f);
			// Each ResetPosition moves the panel to the relative position set just before it, so x
			// read afterwards is the scroll position at that end.
			dragblePanel.ResetPosition();
			minPanelPos = dragblePanel.transform.localPosition.x;

			// Reset panel to find panel edge position for calculate "Right" arrow.
			dragblePanel.relativePositionOnReset = new Vector2(1.0f, 0.0f);
			dragblePanel.ResetPosition();
			maxPanelPos = dragblePanel.transform.localPosition.x;

			// Calculate song grid width is less than clip width. (If yes, set center position))
			if(uiGrid.cellWidth * uiGrid.transform.childCount < dragblePanel.panel.clipRange.z) {
				dragblePanel.relativePositionOnReset = new Vector2(0.5f, 0.0f);
				dragblePanel.disableDragIfFits = true;
			} else {
				dragblePanel.relativePositionOnReset = new Vector2(0.0f, 0.0f);
				dragblePanel.disableDragIfFits = false;
			}
			dragblePanel.ResetPosition();

			// The measured rest position becomes the tween target and the panel jumps to the tween
			// start before being shown, so it slides in rather than popping.
			tweenPosPanel.to = dragblePanel.transform.localPosition;
			dragblePanel.transform.localPosition = tweenPosPanel.from;
			dragblePanel.panel.alpha = 1.0f;

			// Play animation
			tweenPosPanel.Play(true);
			tweenPosCharacter.Play(true);
			tweenPosLogo.Play(true);
			tweenPosBackButton.Play(true);

			bIsDoneInitial = true;
		}
	}
}
