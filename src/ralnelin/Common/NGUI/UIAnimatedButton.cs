/*
 * NGUI button feedback: pressing tints the background sprite with OnPressColor, and releasing, or
 * the pointer leaving the button while it is held, restores the stored colour and starts the
 * iTween event named MouseReleaseTweenName. isReleased makes the release happen only once per
 * press, and isPlayingReleaseAnimation stops the tween from restarting until
 * OnReleaseAnimationFinish clears it. IsEnabled switches the collider and greys out both widgets.
 */
using UnityEngine;

namespace ralnelin.Common.NGUI {
	public class UIAnimatedButton : MonoBehaviour {
	
		public UISprite ButtonBackground;
		public UILabel ButtonLabel;
		public Color OnPressColor = Color.white;
		public Color OnDisableColor = Color.gray;
		public string MouseReleaseTweenName;
		
		protected Color buttonBackgroundOriginalColor;
		protected Color buttonLabelOriginalColor;
		protected bool isPlayingReleaseAnimation;
		
		// property
		public bool IsEnabled {
			get {
				return isEnabled;
			}
			set {
				isEnabled = value;
				
				if (isEnabled) {
					collider.enabled = true;
					ButtonBackground.color = buttonBackgroundOriginalColor;
					if (ButtonLabel != null) {
						ButtonLabel.color = buttonLabelOriginalColor;
					}
				} else {
					collider.enabled = false;
					ButtonBackground.color = OnDisableColor;
					if (ButtonLabel != null) {
						ButtonLabel.color = OnDisableColor;
					}
				}
			}
		}
		
		protected bool isEnabled;
		protected bool isPressed;
		protected bool isReleased;
		
		
		// Use this for initialization
		protected virtual void Awake () {
			// References set in the inspector win; otherwise the first UISprite or UILabel found
			// on this object or its children is used.
			if (ButtonBackground == null) {
				ButtonBackground = GetComponentInChildren<UISprite>();
			}
			
			if (ButtonLabel == null) {
				ButtonLabel = GetComponentInChildren<UILabel>();
			}
			
			if (ButtonBackground != null) {
				buttonBackgroundOriginalColor = ButtonBackground.color;
			}
			
			if (ButtonLabel != null) {
				buttonLabelOriginalColor = ButtonLabel.color;
			}
			
			this.isPlayingReleaseAnimation = false;
		}
		
		// Update is called once per frame
		protected virtual void Update () {
			// Update polls hover, so dragging off the button while it is held counts as a release,
			// and isReleased stops this from firing every frame.
			if (isPressed && !isReleased &&
				UICamera.hoveredObject != this.gameObject) {
				PlayReleaseAnimation();
			}
		}

		protected virtual void OnPress(bool onPress)
		{
			if (!enabled) return;
			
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
		
		protected void PlayPressAnimation()
		{
			isReleased = false;
			// This is captured again on every press, so any colour change made after Awake is what
			// the release restores.
			buttonBackgroundOriginalColor = ButtonBackground.color;
			ButtonBackground.color = OnPressColor;
		}
		
		protected void PlayReleaseAnimation() {
			
			if (isReleased == false) {
				isReleased = true;
				ButtonBackground.color = buttonBackgroundOriginalColor;
				
				if (isPlayingReleaseAnimation == false) {
					isPlayingReleaseAnimation = true;
					util.TweenUtil.PlayiTweenEvent(MouseReleaseTweenName, true, gameObject);
				}
			}
		}
		
		/// <summary>
		/// Until this runs, later releases restore the colour but do not start a new tween.
		/// </summary>
		protected void OnReleaseAnimationFinish() {
			isPlayingReleaseAnimation = false;
		}
	}
}
