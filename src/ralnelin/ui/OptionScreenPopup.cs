/*
 * Runs the options popup: it shows and stores the music volume, the minimum acceptable decibel
 * level and the karaoke lyrics on/off switch in PlayerPrefs, and offers Yes, Delete profile,
 * Restore and Exit game buttons. Awake loads the stored values into the controls and only then
 * attaches the slider handlers, so later slider moves write straight back to PlayerPrefs. A button
 * that leads elsewhere only sets a flag and hides the popup. OnPopupScaleDownComplete then acts on
 * that flag: it opens a confirmation popup or tells the game controller to cancel the game. Show
 * decides which of those buttons are visible from the loaded scene and the application language.
 */
using UnityEngine;
using System;
using ralnelin.util;

namespace ralnelin.ui {
	public class OptionScreenPopup : UIPopup {
		public GameObject popup;
		public GameObject modalSheet;
		public DeleteProfileConfirmationPopup deleteProfileConfirmationPopup;
		public RestoreConfirmationPopup restoreConfirmationPopup;
		public GameObject yesButton;
		public GameObject deleteProfileButton;
		public GameObject exitGameButton;
		public GameObject restoreButton;
		public ralnelin.Common.NGUI.UIAnimatedButton lyricsOnButton;
		public ralnelin.Common.NGUI.UIAnimatedButton lyricsOffButton;
		public UISlider musicVolumeSlider;
		public UISlider minimumAcceptableDecibelSlider;

		/// <summary>
		/// Each flag is set by one button before the popup hides and is read and reset in
		/// OnPopupScaleDownComplete.
		/// </summary>
		private bool clickedDeleteProfileButton = false;
		private bool clickedRestoreButton = false;
		private bool clickedExitGameButton = false;
		
		private void Awake () {
			//For display
			musicVolumeSlider.sliderValue = PlayerPrefs.GetFloat("AUDIO_VOLUME_0", 1.0f);
			minimumAcceptableDecibelSlider.sliderValue = PlayerPrefs.GetFloat ("MINIMUM_ACCEPTABLE_DECIBEL", 0.5f);

			// A missing key counts as ON (default 1), and any stored value other than 0 also
			// counts as ON.
			int isOnOff = PlayerPrefs.GetInt("ON_OFF_KARAOKE_LYRIC", 1);
			// Going through the click handlers also rewrites the same pref and reports a Lyrics ON
			// or OFF click.
			if(isOnOff == 0) //OFF
				OnClickedLyricsOffButton();
			else //ON
				OnClickedLyricsOnButton();

			// These are attached only after the stored values are shown, so from here on every
			// slider change is saved.
			musicVolumeSlider.onValueChange += OnMusicVolumeChange;
			minimumAcceptableDecibelSlider.onValueChange += OnMinimumAcceptableDecibelChange;
		}

		private void Start () {
			//This fixed the problem of after editing some prefab the slider value become zero
			musicVolumeSlider.sliderValue = PlayerPrefs.GetFloat("AUDIO_VOLUME_0", 1.0f);

			// Under French the Restore button is hidden here, and Show only ever switches it back
			// on for English.
			if(MainApp.ApplicationLanguage == LANGUAGE.French) {
				restoreButton.SetActive(false);
			}
		}

		protected override void Show(bool show){
			if(show){
				modalSheet.SetActive(true);
				// Each element starts at zero x/y scale so that the ScaleUp tween grows it from
				// nothing. Z stays 1.
				popup.transform.localScale = new Vector3(0, 0, 1);
				yesButton.transform.localScale = new Vector3(0, 0, 1);
				deleteProfileButton.transform.localScale = new Vector3(0, 0, 1);
				exitGameButton.transform.localScale = new Vector3(0, 0, 1);
				restoreButton.transform.localScale = new Vector3(0, 0, 1);

				// In "Main menu" the profile can be deleted but the game cannot be exited, and
				// Restore is shown for English only. Other languages keep whatever state Start
				// left. In any other scene only Exit game is offered.
				if (Application.loadedLevelName.Equals ("Main menu")) {
					deleteProfileButton.SetActive(true);
					exitGameButton.SetActive(false);
					if(MainApp.ApplicationLanguage == LANGUAGE.English)
						restoreButton.SetActive(true);
				} else {
					deleteProfileButton.SetActive(false);
					exitGameButton.SetActive(true);
					restoreButton.SetActive(false);
				}
				
				TweenUtil.PlayiTweenEvent("ScaleUp", true, popup);
				TweenUtil.PlayiTweenEvent("ScaleUp", true, yesButton);
				TweenUtil.PlayiTweenEvent("ScaleUp", true, deleteProfileButton);
				TweenUtil.PlayiTweenEvent("ScaleUp", true, restoreButton);
				TweenUtil.PlayiTweenEvent("ScaleUp", true, exitGameButton);

				ATInternetManager.Instance.SetPage("RalneLin::Options::Options");
			}else{
				modalSheet.SetActive(false);
				TweenUtil.PlayiTweenEvent("ScaleDown", true, popup);
			}
		}

		private void OnClikedYesButton () {
			// Prefs are saved to disk here, and all three flags are cleared so that the coming
			// scale-down opens nothing else.
			if(OnYesEvent != null)
				OnYesEvent();
			PlayerPrefs.Save();
			clickedDeleteProfileButton = false;
			clickedRestoreButton = false;
			clickedExitGameButton = false;
			HidePopup();
		}

		private void OnClickedDeleteProfileButton () {
			// Nothing opens yet. The confirmation popup is shown only after this popup has
			// finished scaling down.
			clickedDeleteProfileButton = true;
			HidePopup();
			ATInternetManager.Instance.SetClick("Options::Delete profile");
		}

		private void OnClickedExitGameButton () {
			// The other flags are cleared so that scale-down completion only cancels the game.
			clickedDeleteProfileButton = false;
			clickedRestoreButton = false;
			clickedExitGameButton = true;
			HidePopup();
		}

		private void OnClickedRestoreButton () {
			clickedRestoreButton = true;
			HidePopup();
		}

		private void OnClickedModalSheet () {
			// The flags are left as they are, so a cancel-only close runs no follow-up action.
			if(OnCancleEvent != null)
				OnCancleEvent();
			HidePopup();
		}

		private void OnClickedLyricsOnButton () {
			PlayerPrefs.SetInt("ON_OFF_KARAOKE_LYRIC", 1);
			ToggleLyricOn();
			ATInternetManager.Instance.SetClick("Options::Lyrics ON");
		}

		private void OnClickedLyricsOffButton () {
			PlayerPrefs.SetInt("ON_OFF_KARAOKE_LYRIC", 0);
			ToggleLyricOff();
			ATInternetManager.Instance.SetClick("Options::Lyrics OFF");
		}

		private void ToggleLyricOn () {
			// The active button gets its pressed color and a white label, and the other button is
			// tinted with its disabled color.
			lyricsOnButton.ButtonBackground.color = lyricsOnButton.OnPressColor;
			lyricsOnButton.ButtonLabel.color = Color.white;

			lyricsOffButton.ButtonBackground.color = lyricsOffButton.OnDisableColor;
			lyricsOffButton.ButtonLabel.color = lyricsOffButton.OnDisableColor;
		}

		private void ToggleLyricOff () {
			lyricsOnButton.ButtonBackground.color = lyricsOnButton.OnDisableColor;
			lyricsOnButton.ButtonLabel.color = lyricsOnButton.OnDisableColor;

			lyricsOffButton.ButtonBackground.color = lyricsOffButton.OnPressColor;
			lyricsOffButton.ButtonLabel.color = Color.white;
		}

		private void OnPopupScaleDownComplete () {
			// Each flag is checked on its own and reset before it is acted on, so a later hide
			// does not repeat the action.
			if(clickedDeleteProfileButton) {
				clickedDeleteProfileButton = false;
				deleteProfileConfirmationPopup.ShowPopup();
			}

			if(clickedRestoreButton) {
				clickedRestoreButton = false;
				restoreConfirmationPopup.ShowPopup();
			}

			if(clickedExitGameButton) {
				clickedExitGameButton = false;
				// Exiting is done by sending CancelGame to the object tagged "GameController".
				GameObject.FindGameObjectWithTag("GameController").SendMessage("CancelGame");
			}
		}

		private void OnMusicVolumeChange (float volume) {
			// The same value is written under two keys. Only AUDIO_VOLUME_0 is read back into the
			// slider.
			PlayerPrefs.SetFloat("AUDIO_VOLUME_0", volume);
			PlayerPrefs.SetFloat("AUDIO_VOLUME_2", volume);
		}

		private void OnMinimumAcceptableDecibelChange (float decibel) {
			PlayerPrefs.SetFloat ("MINIMUM_ACCEPTABLE_DECIBEL", decibel);
		}
	}
}
