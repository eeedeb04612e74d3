/*
 * Acts as one of a set of performance-record buttons that share the static group name registered
 * with GameObjectGroupManager in Start. A click sends OnSelectPerformanceRecordButton to every
 * member of the group, passing true only to the clicked one. Each member then recolors itself, and
 * the selected one asks KaraokePerformanceRecordController to play its song. A disabled (locked)
 * button is tinted gray and has no play icon, but it still plays its record when selected.
 */
using System.Collections.Generic;
using ralnelin.util;
using ralnelin.Enum;
using Common.Utils;

namespace ralnelin.ui {
	public class PerformanceRecordButton : UnityEngine.MonoBehaviour {
		public UILabel numberLabel;
		public UILabel comingSoonLabel;
		public UISprite background;
		public UISprite playStateSprite;
		public Song song;

		private static string groupName = "PerformanceRecordButton";
		private bool isEnabled;
		private bool isAnimating;
		/// <summary>
		/// This is the background color set in the editor, captured in Awake so that enabling and
		/// deselecting can restore it.
		/// </summary>
		private UnityEngine.Color normalColor;

		public UnityEngine.Color onSelectedColor = UnityEngine.Color.white;
		public UnityEngine.Color onDisableColor = UnityEngine.Color.gray;

		public bool IsEnabled {
			set {
				// Awake sets the field directly, so the sprite and color changes happen only when
				// the property is assigned.
				isEnabled = value;

				playStateSprite.enabled = isEnabled;
				
				if(isEnabled) {
					background.color = normalColor;
				} else {
					background.color = onDisableColor;
				}
			}

			get {
				return isEnabled;
			}
		}

		protected void Awake () {
			isEnabled = true;
			normalColor = background.color;
		}

		protected void Start () {
			GameObjectGroupManager.Instance.RegisterGroup(groupName, gameObject);
		}

		private void OnClick () {
			List<UnityEngine.GameObject> buttons = GameObjectGroupManager.Instance.GetGameObjectsByGroup(groupName);
			// The broadcast happens before the enabled check, so clicking a locked button still
			// deselects the others.
			for(int i = 0, size = buttons.Count; i < size; i++) {
				buttons[i].SendMessage("OnSelectPerformanceRecordButton", buttons[i] == gameObject, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}

			if(!isEnabled)
				return;

			// The punch animation does not restart until OnReleaseAnimationFinish clears the flag.
			if(!isAnimating) {
				isAnimating = true;
				TweenUtil.PlayiTweenEvent("PunchButton", true, gameObject);
			}
		}

		private void OnReleaseAnimationFinish () {
			isAnimating = false;
		}

		private void OnSelectPerformanceRecordButton (bool isSelected) {
			if(isSelected) {
				KaraokePerformanceRecordController.Instance.ShowSongName(song);
			}
			if(isEnabled) {
				if(isSelected) {
					background.color = onSelectedColor;
					// The icon follows the controller's answer: true shows the pause icon and
					// false shows the play icon.
					playStateSprite.spriteName = KaraokePerformanceRecordController.Instance.PlayPerformanceRecord(song) ? "button_pause" : "button_play";
				} else {
					background.color = normalColor;
					playStateSprite.spriteName = "button_play";
				}
			} else { //the locked performance block 
				if(isSelected) {
					KaraokePerformanceRecordController.Instance.PlayPerformanceRecord(song);
				}
			}
		}
	}
}
