/*
 * Locks or unlocks a room or costume button. Setting IsLocked turns each assigned button component
 * off or on and shows or hides the locker background. Awake fills any unassigned component
 * reference from the same GameObject. Any reference still null is skipped by the setter.
 */
using UnityEngine;

namespace ralnelin.ui {
	public class RoomObjectLocker : MonoBehaviour {

		public UISprite LockerBackground;
		public ralnelin.Common.NGUI.UIAnimatedButton AnimatedButton;
		public UIRoomObjectButton	RoomObjectButton;
		public UIInterchangeableRoomObjectButton InterchangeableRoomObjectButton;

		public UICostumeButton CostumeButton;

		/// <summary>
		/// The serialized value alone changes no component. Only assigning IsLocked applies the
		/// state.
		/// </summary>
		[SerializeField] private bool isLocked;

		/// <summary>
		/// A locked object's buttons are disabled, and UICostumeButton.OnClick ignores clicks while
		/// disabled.
		/// </summary>
		public bool IsLocked {
			get { 
				return isLocked; 
			} set {
				isLocked = value;

				if(isLocked) {
					if(AnimatedButton != null) {
						AnimatedButton.enabled = false;
						// This also disables the UIAnimatedButton on this object, if it has one, even
						// when the assigned one sits elsewhere; unlocking enables both again.
						if(GetComponent<ralnelin.Common.NGUI.UIAnimatedButton>() != null) GetComponent<ralnelin.Common.NGUI.UIAnimatedButton>().enabled = false;
					}
					if(RoomObjectButton != null){
						RoomObjectButton.enabled = false;
					}
                    if (InterchangeableRoomObjectButton != null){
                        InterchangeableRoomObjectButton.enabled = false;
                    }

					if(CostumeButton != null){
						CostumeButton.enabled = false;
					}

					// The locker background is visible only while the object is locked.
					if(LockerBackground != null) {
						LockerBackground.enabled = true;
					}
				} else {
					if(AnimatedButton != null) {
						AnimatedButton.enabled = true;
						if(GetComponent<ralnelin.Common.NGUI.UIAnimatedButton>() != null) GetComponent<ralnelin.Common.NGUI.UIAnimatedButton>().enabled = true;
					}
					if(RoomObjectButton != null){
						RoomObjectButton.enabled = true;
					}
                    if (InterchangeableRoomObjectButton != null) {
                        InterchangeableRoomObjectButton.enabled = true;
                    }
					if(CostumeButton != null){
						CostumeButton.enabled = true;
					}
					if(LockerBackground != null) {
						LockerBackground.enabled = false;
					}
				}
			}
		}

		private void Awake () {
			// A reference left empty in the editor falls back to the component on this object, or
			// stays null if there is none.
			if(AnimatedButton == null) {
				AnimatedButton = GetComponent<ralnelin.Common.NGUI.UIAnimatedButton>();
			}
			if(RoomObjectButton == null) {
				RoomObjectButton = GetComponent<UIRoomObjectButton>();
			}
            if (InterchangeableRoomObjectButton == null) {
                InterchangeableRoomObjectButton = GetComponent<UIInterchangeableRoomObjectButton>();
            }
			if(CostumeButton == null) {
				CostumeButton = GetComponent<UICostumeButton>();
			}
		}
		
	}

}
