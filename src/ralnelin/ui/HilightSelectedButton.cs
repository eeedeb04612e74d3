/*
 * Toggle button that shows selection by tinting its sprite. SetSelected stores the state and
 * colors the sprite with SelectedColor or UnselectedColor, and skips the tint when there is no
 * sprite.
 */
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui
{
	public class HilightSelectedButton : ToggleButton
	{
		public new bool Selected
		{
			set
			{
				this.SetSelected(value, true);
			}
			
			get
			{
				return this.selected;
			}
		}
		
		public UISprite Sprite;
		public Color SelectedColor = Color.white;
		public Color UnselectedColor = Color.white;
		
		protected override void Awake()
		{
			base.Awake();

			// Falls back to a sprite on the same object when none is assigned.
			if(Sprite == null) Sprite = GetComponent<UISprite>();
		}
		
		public override void SetSelected(bool isSelected, params object[] data)
		{
			this.selected = isSelected;
			
			if(Sprite != null)
				Sprite.color = this.selected ? SelectedColor : UnselectedColor;
		}
	}
}
