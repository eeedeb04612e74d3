/*
 * Handles a button that toggles one room object on and off on its own, where each group name keeps
 * a separate saved state in ButtonSelectedController. A click flips Selected, which shows the
 * object by tween or by setting scale one, or hides it by tween or by restoring its scale from
 * Awake. A selection with sound counts as a new placement and sets a saved flag, runs the
 * achievement check, spawns a cheering avatar and tracks the event. Start restores a saved
 * selection with both flags false, which skips all of that.
 */
using System;
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui
{
	public class UIRoomObjectButton : ToggleButton
	{	
		public enum ButtonGroup
		{
			None,
			Amp01Group,
			Amp02Group,
			BoardGroup,
			DrumSetGroup,
			Frame01Group,
			Guitar01Group,
			Guitar02Group,
			Guitar03Group,
			Light01Group,
			Light02Group,
			Light03Group,
			Light04Group,
			MatGroup,
			MicrophoneGroup,
			Monitor01Group,
			Monitor02Group,
			Speaker02Group,
			ScreenGroup,
			StarScreenGroup,
			StarWallpaperGroup,
			RailGroup,
			Speaker01Group,
			WoodenCeilingGroup,
			SofaGroup,
		}
		
		public ButtonGroup ButtonGroupEnum;
		public string GroupName
		{
			get
			{
				return ButtonGroupEnum.ToString();
			}
		}
		
		public bool Selected
		{
			get { return selected; }
			set {SetSelected(value, true, true);}
		}
	
		public GameObject RoomObject;
		public string OnShowTweenName = "ShowObject";
		public string OnHideTweenName = "HideObject";
		
		public UISprite Background;
		
		public Color OnUnselectColor = Color.white;
		public Color OnSelectColor = Color.white;
		
		public ButtonSelectedController ButtonSelectedController;
		private Vector3 hiddenRoomObjectScale;
		
		
		protected override void Awake()
		{
			base.Awake();
			
			if(Background == null)
			{
				Background = GetComponentInChildren<UISprite>();
			}
			
			// RoomObject must be assigned before Awake runs, since its scale here becomes the
			// hidden scale used when hiding without animation.
			hiddenRoomObjectScale = RoomObject.transform.localScale;
		}
		
		protected override void Start ()
		{
			if(this.ButtonSelectedController.IsButtonSelected(GroupName, ButtonID))
			{
				SetSelected(true, false, false);
			}
		}
		
		private void OnDestroy()
		{
			RoomObject = null;
			OnShowTweenName = null;
			OnHideTweenName = null;
			Background = null;
		}
		
		protected override void OnClick ()
		{
			if(!enabled)
			{
				return;
			}
			
			// Going through the property passes animation and sound as true, so a click always
			// counts as a placement when it selects.
			Selected = !Selected;
			
			ATInternetManager.Instance.SetClick("Room customization::Choice of object");
		}
		
		public override void SetSelected(bool isSelected, params object[] data)
		{
			selected = isSelected;
			// data[0] is read in both branches, while data[1] is read only when selecting.
			bool useAnimation = (bool) data[0];
			
			if(selected)
			{
				bool playSfx = (bool) data[1];
				
				Background.color = OnSelectColor;
				
				if(useAnimation)
				{
					TweenUtil.PlayiTweenEvent(OnHideTweenName, false, RoomObject);
					TweenUtil.PlayiTweenEvent(OnShowTweenName, true, RoomObject);
				}
				else
				{
					RoomObject.transform.localScale = Vector3.one;
				}
				
				this.ButtonSelectedController.SetSelectedButton(GroupName, ButtonID);
				
				// A choice restored at load (no sound) is not a new placement.
				if(!playSfx) return;
				
				// The flag is written and saved on every placement with sound, not only the first.
				PlayerPrefs.SetInt("TEMP_PLACE_FIRST_OBJECT", 1);
				PlayerPrefs.Save();
				AchievementManager.Instance.CheckAccomplishAchievements();
				
				AvatarCheering.Spawn();
				
				if(playSfx)
				{
					audio.Play();
				}
				
				ATInternetManager.Instance.SetClick("Room customization::Object placed");
			}
			else
			{
				Background.color = OnUnselectColor;
				
				if(useAnimation)
				{
					TweenUtil.PlayiTweenEvent(OnShowTweenName, false, RoomObject);
					TweenUtil.PlayiTweenEvent(OnHideTweenName, true, RoomObject);
				}
				else
				{
					RoomObject.transform.localScale = hiddenRoomObjectScale;
				}
				
				// Removing the saved entry means this object starts hidden after a restart.
				this.ButtonSelectedController.RemoveSelectedButton(GroupName, ButtonID);
			}
		}
	}
}
