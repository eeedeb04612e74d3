/*
 * Holds the widgets of one level tile and forwards setup calls to them: title, number and cover,
 * plus difficulty buttons that all share one target scene and song index but get their own rank
 * and popup. ShowLocker shows or hides a modal sheet and lock graphic and sets the buttons'
 * colliders to the opposite state, so a locked tile takes no taps.
 */
using UnityEngine;
using ui = ralnelin.ui;

namespace ralnelin {
	public class LevelInfoObject : MonoBehaviour {
		public UILabel levelSong;
		public UILabel levelNumber;
		public UITexture songCover;
		public ui.LevelInfoRankButton[] levelDifficultyButton;
		public GameObject modalSheet;
		public GameObject locker;

		public void SetLevelSongName(string levelSongName) {
			levelSong.text = levelSongName;
		}

		public void SetLevelNumber(string levelNumber) {
			this.levelNumber.text = levelNumber;
		}

		public void SetSongCover(Texture2D songCover) {
			this.songCover.mainTexture = songCover;
		}

		public void SetLoadSceneName(string targetScene) {
			for(int i = 0; i < levelDifficultyButton.Length; i++) {
				levelDifficultyButton[i].SetTargetScene(targetScene);
			}
		}

		public void SetSongIndex(int songIndex) {
			for(int i = 0; i < levelDifficultyButton.Length; i++) {
				levelDifficultyButton[i].SetSongIndex(songIndex);
			}
		}

		/// <summary>
		/// difficultyIndex indexes levelDifficultyButton, so a value outside its length throws.
		/// </summary>
		public void SetLevelDifficultyRank(int difficultyIndex, int rank) {
			levelDifficultyButton[difficultyIndex].SetRank(rank);
		}

		public void SetLevelPopup(int difficultyIndex, UIPopup popup) {
			levelDifficultyButton[difficultyIndex].SetPopup(popup);
		}

		public void ShowLocker(bool state) {
			if(state) {
				modalSheet.SetActive(true);
				locker.SetActive(true);
				for(int i = 0, length = (levelDifficultyButton.Length); i < length; i++) {
					levelDifficultyButton[i].collider.enabled = false;
				}
			} else {
				modalSheet.SetActive(false);
				locker.SetActive(false);
				for(int i = 0, length = (levelDifficultyButton.Length); i < length; i++) {
					levelDifficultyButton[i].collider.enabled = true;
				}
			}
		}
	}
}
