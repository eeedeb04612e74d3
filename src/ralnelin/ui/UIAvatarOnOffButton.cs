/*
 * Shows or hides the avatar room object from a single button. Each click plays the show or hide
 * tween and swaps the background sprite. Awake hooks the avatar loader's not-found callback. After
 * that callback runs, the button stays on the off sprite and ignores clicks.
 */
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui {
	public class UIAvatarOnOffButton : MonoBehaviour {

		public GameObject RoomObject;
		public UISprite Background;
		public string AvatarOnSpriteName;
		public string AvatarOffSpriteName;
		public string OnShowTweenName = "ShowObject";
		public string OnHideTweenName = "HideObject";
		public AvatarPicLoader AvatarPicLoader;

		private bool avatarIsHidden = false;
		/// <summary>
		/// This is set once by the loader callback and never cleared, so it permanently ignores
		/// clicks.
		/// </summary>
		private bool avatarNotFound = false;

		private void Awake () {
			if(Background == null){
				// When no sprite is assigned, the first UISprite on this object or its children is
				// used.
				Background = GetComponentInChildren<UISprite>();
			}

			if(this.AvatarPicLoader != null) {
				// Plain assignment replaces any handler the loader had before.
				this.AvatarPicLoader.OnAvatarNotFound = OnAvatarNotFound;
			}
		}

		private void OnDestroy () {
			RoomObject = null;
			Background = null;
		}

		private void OnClick () {
			if(!avatarNotFound) {
				if(avatarIsHidden) {
					avatarIsHidden = false;
					// The opposite tween is called with false before the new one is called with
					// true, and the same order is used in the other branch.
					TweenUtil.PlayiTweenEvent(OnHideTweenName, false, RoomObject);
					TweenUtil.PlayiTweenEvent(OnShowTweenName, true, RoomObject);
					Background.spriteName = AvatarOnSpriteName;
				} else {
					avatarIsHidden = true;
					TweenUtil.PlayiTweenEvent(OnShowTweenName, false, RoomObject);
					TweenUtil.PlayiTweenEvent(OnHideTweenName, true, RoomObject);
					Background.spriteName = AvatarOffSpriteName;
				}
			}
		}

		private void OnAvatarNotFound () {
			avatarNotFound = true;
			Background.spriteName = AvatarOffSpriteName;
		}
	}
}
