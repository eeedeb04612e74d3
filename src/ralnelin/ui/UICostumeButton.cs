/*
 * Provides a costume choice button whose group comes from ButtonGroupEnum rather than from the
 * base GroupName field. Start registers under that enum name and restores a previous choice from
 * ButtonSelectedController without the fade. Selecting the button loads its costume texture from
 * Resources if it is not already shown, records the choice, and runs an achievement check. The
 * button ignores clicks while disabled, which RoomObjectLocker does when the button is locked.
 */
using UnityEngine;

namespace ralnelin.ui {
	public class UICostumeButton : ToggleButton {
		
		public enum ButtonGroup {
			None,
			IrisCostumeGroup,
			AurianaCostumeGroup,
			TaliaCostumeGroup
		}

		public ButtonGroup ButtonGroupEnum;
		
		public UITexture Texture;
		public string TexturePath = "Costume/";
		public string TextureName;
		public UISprite Background;
		public ButtonSelectedController ButtonSelectedController;
		public Color OnUnselectColor = Color.white;
		public Color OnSelectColor = Color.white;
		
		protected TweenAlpha tweenAlpha;

		/// <summary>
		/// This hides the inherited field, so registration and selection here use the enum's name,
		/// for example "IrisCostumeGroup".
		/// </summary>
		public string GroupName {
			get {
				return ButtonGroupEnum.ToString();
			}
		}
		
		public bool Selected {
			set {
				// The setter always passes true as playEffect, so selecting through it fades the
				// texture in.
				SetSelected(value, true);
			}
			
			get {
				return selected;
			}
		}
		
		protected override void Awake () {
			base.Awake();
			if(Background == null) {
				Background = GetComponentInChildren<UISprite>();
			}
			tweenAlpha = Texture.GetComponent<TweenAlpha>();
		}
		
		/// <summary>
		/// The base Start is not called, which keeps the empty base GroupName field out of the
		/// group manager.
		/// </summary>
		protected override void Start () {
			ToggleButtonGroupManager.Instance.RegisterGroup(GroupName, gameObject);
			if(ButtonSelectedController.IsButtonSelected(GroupName, ButtonID)) {
				// A restored selection passes false, so the texture appears at full alpha with no
				// tween.
				SetSelected(true, false);
			}
		}
		
		protected virtual void OnDestroy () {
			Texture = null;
			TexturePath = null;
			TextureName = null;
			Background = null;
			tweenAlpha = null;
		}
		
		protected override void OnClick () {
			if(!enabled)
				return;
			ToggleButtonGroupManager.Instance.SelectToggleButton(GroupName, this);
		}
		
		public override void SetSelected(bool isSelected, params object[] data) {
			selected = isSelected;
			// Without a Background nothing happens, not even recording the choice.
			if(Background != null) {
				if(selected) {
					Background.color = OnSelectColor;
					// The texture is reloaded only when none is shown or its name differs. With
					// TexturePath "Costume/" and TextureName "Dress", the load path is
					// "Costume/Dress".
					if(Texture.mainTexture == null || !Texture.mainTexture.name.Equals(TextureName)) {
						// The first data item must be a bool. Both the manager and the Selected
						// setter pass one.
						bool playEffect = (bool)data[0];
						if(playEffect) {
							Texture2D texture = Resources.Load<Texture2D>(TexturePath + TextureName);
							Texture.mainTexture = texture;
							Texture.MakePixelPerfect();
							
							tweenAlpha.Reset();
							tweenAlpha.Play(true);
						} else {
							Texture2D texture = Resources.Load<Texture2D>(TexturePath + TextureName);
							Texture.mainTexture = texture;
							Texture.MakePixelPerfect();
                            // Only alpha is forced to 1, because no fade runs on this path to
                            // raise it.
                            Texture.color = new Color(Texture.color.r, Texture.color.g, Texture.color.b, 1f);
						}
					}
					// The choice is recorded and achievements are checked on every selection, even
					// when the texture was already loaded.
					ButtonSelectedController.SetSelectedButton(GroupName, ButtonID);

					//Local notification for achievement
					AchievementManager.Instance.CheckAccomplishAchievements();
				} else {
					Background.color = OnUnselectColor;
				}
			}
		}
	}	
}
