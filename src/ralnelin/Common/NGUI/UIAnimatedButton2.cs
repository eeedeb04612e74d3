/*
 * Variant that leaves the collider alone and instead toggles every UIButtonMessage on the object;
 * it starts enabled and gates presses on isEnabled rather than on the component's enabled flag.
 */
using UnityEngine;

namespace ralnelin.Common.NGUI {
	public class UIAnimatedButton2 : UIAnimatedButton {
	
		// property
		public new bool IsEnabled {
			get {
				return isEnabled;
			}
			set {
				isEnabled = value;
				
				if (isEnabled) {
					ButtonBackground.color = buttonBackgroundOriginalColor;
					if (ButtonLabel != null) {
						ButtonLabel.color = buttonLabelOriginalColor;
					}
				} else {
					ButtonBackground.color = OnDisableColor;
					if (ButtonLabel != null) {
						ButtonLabel.color = OnDisableColor;
					}
				}
				
				for (int i = 0, iLen = buttonMessages.Length; i < iLen; i++)
				{
					buttonMessages[i].enabled = isEnabled;
				}
			}
		}
	
		private UIButtonMessage[] buttonMessages;
		
		// Use this for initialization
		protected override void Awake () {
			base.Awake();
			isEnabled = true;
			buttonMessages = GetComponents<UIButtonMessage>();
		}

		protected override void OnPress(bool onPress)
		{
			if (!isEnabled) return;
			
			isPressed = onPress;
			if (onPress)
			{
				PlayPressAnimation();
			}
			else
			{
				PlayReleaseAnimation();
			}
		}
	}
}
