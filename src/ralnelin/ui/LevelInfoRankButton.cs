/*
 * Level-select button with a rank badge. SetRank always shows the base image and, for ranks 1 to
 * 4, also shows a badge whose sprite is spriteRankName plus the rank. On click it loads the target
 * scene directly, or, when a popup is assigned, subscribes to the popup's three events and shows
 * it. Yes loads the scene with the tutorial, No loads it without, and Cancel loads nothing. Each
 * of the three handlers unsubscribes all three.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class LevelInfoRankButton : MonoBehaviour
	{
		public UISprite spriteImgButton;
		public string spriteImgName;
		
		public UISprite spriteRank;
		public string spriteRankName;


		public UIPopup popup;

		private string targetScene;
		private int songIndex;
		public LEVEL_DIFFICULTY difficulty;
		
		public void SetRank(int rank)
		{
			// Rank 0, 1, 2, 3, 4
			if (rank < 0 || rank > 4)
			{
				return;
			}

			// With spriteRankName "rank_" and rank 3, the badge sprite is "rank_3"; rank 0 hides
			// the badge.
			switch (rank)
			{
				case 0:
					this.spriteImgButton.spriteName = this.spriteImgName;
					this.spriteImgButton.MakePixelPerfect();
					
					this.spriteRank.gameObject.SetActive(false);
					break;
				default:
					this.spriteImgButton.spriteName = this.spriteImgName;
					this.spriteImgButton.MakePixelPerfect();
					
					this.spriteRank.spriteName = this.spriteRankName + rank;
					this.spriteRank.MakePixelPerfect();
					
					this.spriteRank.gameObject.SetActive(true);
					break;
			}
		}
		
		public void SetPopup(UIPopup popup)
		{
			this.popup = popup;
		}
		
		public void SetTargetScene(string targetScene)
		{
			this.targetScene = targetScene;
		}

		public void SetSongIndex(int songIndex)
		{
			this.songIndex = songIndex;
		}

		public void SetDifficulty(LEVEL_DIFFICULTY difficulty)
		{
			this.difficulty = difficulty;
		}

		public void OnClick()
		{
			if(popup != null)
			{
				// Each click subscribes once, and whichever handler runs removes all three, so
				// handlers do not build up across closes.
				this.popup.OnYesEvent += OnFinishPopup;
				this.popup.OnNoEvent += OnNoEvent;
				this.popup.OnCancleEvent += OnCancleEvent;

				this.popup.ShowPopup();
			}
			else 
			{
				this.LoadScene(false);
			}
		}

		void OnFinishPopup()
		{
			this.popup.OnYesEvent -= OnFinishPopup;
			this.popup.OnNoEvent -= OnNoEvent;
			this.popup.OnCancleEvent -= OnCancleEvent;
			
			this.LoadScene(true);
		}

		void OnNoEvent()
		{
			this.popup.OnYesEvent -= OnFinishPopup;
			this.popup.OnNoEvent -= OnNoEvent;
			this.popup.OnCancleEvent -= OnCancleEvent;
			
			this.LoadScene(false);
		}

		void OnCancleEvent()
		{
			this.popup.OnYesEvent -= OnFinishPopup;
			this.popup.OnNoEvent -= OnNoEvent;
			this.popup.OnCancleEvent -= OnCancleEvent;
		}

		void LoadScene(bool showtutorial)
		{
			// With no target scene set, nothing loads.
			if (!string.IsNullOrEmpty(this.targetScene))
			{
				SConf_InGameLevel levelData = new SConf_InGameLevel();
				levelData.showTutorial = showtutorial;
				levelData.difficulty = this.difficulty;
				levelData.songIndex = this.songIndex;
				
				// The config is set before LoadNextScene, so the next scene can read the
				// difficulty, song index and tutorial flag.
				SceneLoadingManager.Instance.SetSceneConfig(levelData);
				
				SceneLoadingManager.Instance.LoadNextScene(this.targetScene);
			}
		}
	}
}
