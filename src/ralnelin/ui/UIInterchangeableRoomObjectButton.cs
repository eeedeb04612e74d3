/*
 * Handles a set of buttons that share one room slot, where picking a button puts its texture into
 * the slot and picking the same button again shows or hides the slot's object. All buttons with
 * the same ButtonGroupEnum share one dictionary stored in ToggleButtonGroupManager under the group
 * name, holding whether the room object is shown. Start registers the group, creates that
 * dictionary if no button has yet, and restores a saved choice from ButtonSelectedController
 * without animation or sound. SetSelected reads the shared dictionary, so it relies on Start
 * having stored it. Clicks go through the manager's SelectToggleButton rather than setting
 * Selected here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui
{
	public class UIInterchangeableRoomObjectButton : ToggleButton
	{	
		public enum ButtonGroup
		{
			None,
			FrameObjectsGroup,
			GraffitiObjectsGroup,
			PatternObjectsGroup,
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
			// Setting Selected from code counts as a user choice and passes both animation and
			// sound flags as true.
			set { SetSelected(value, true, true); }
		}
		
		public UITexture Texture;
		/// <summary>
		/// The resource loaded is TexturePath followed by TextureName, so the prefix must end with
		/// its separator.
		/// </summary>
		public string TexturePath = "Costume/";
		public string TextureName;
		
		public UISprite Background;
		
		public Color OnUnselectColor = Color.white;
		public Color OnSelectColor = Color.white;
		
		public GameObject RoomObject;
		public ButtonSelectedController ButtonSelectedController;
		
		protected TweenAlpha tweenAlpha;
		
		/// <summary>
		/// This string is the key of the shown flag in each group's shared dictionary, and every
		/// button of every group uses the same key.
		/// </summary>
		protected static string IsRoomObjectShown = "IsRoomObjectShown";
		protected Vector3 hiddenRoomObjectScale;
		
		protected override void Awake()
		{
			base.Awake();
			
			if(Background == null)
			{
				Background = GetComponentInChildren<UISprite>();
			}
			
			tweenAlpha = Texture.GetComponent<TweenAlpha>();
			// The scale at Awake is treated as the hidden scale and is restored by HideRoomObject
			// when it runs without animation, so the object should be placed hidden in the scene.
			hiddenRoomObjectScale = (RoomObject == null) ? new Vector3(0, 0, 1) : RoomObject.transform.localScale;
		}
		
		protected override void Start()
		{
			ToggleButtonGroupManager.Instance.RegisterGroup(GroupName, gameObject);
			
			object shareData = ToggleButtonGroupManager.Instance.GetSharedData(GroupName);
			if(shareData == null)
			{
				Dictionary<string, object> data = new Dictionary<string, object>();
				data.Add(IsRoomObjectShown, false);
				ToggleButtonGroupManager.Instance.SetSharedData(GroupName, data);
			}
			
			// Passing false, false restores a saved choice with no tween, no sound and no "Object
			// placed" tracking.
			if(this.ButtonSelectedController.IsButtonSelected(GroupName, ButtonID))
			{
				SetSelected(true, false, false);
			}
		}
		
		protected virtual void OnDestroy()
		{
			Texture = null;
			TexturePath = null;
			TextureName = null;
			Background = null;
			
			tweenAlpha = null;
		}
		
		protected override void OnClick ()
		{
			if(!enabled)
			{
				return;
			}
			
			Debug.Log ("OnClick " + name);
			
			// Only the group manager is told here.
			ToggleButtonGroupManager.Instance.SelectToggleButton(GroupName, this);
			
			ATInternetManager.Instance.SetClick("Room customization::Choice of object");
		}
				
		protected virtual void ShowRoomObject(bool playAnimation)
		{
			// The cast with as yields null if the shared data is not a dictionary, and the next
			// line would then throw.
			Dictionary<string, object> groupData = ToggleButtonGroupManager.Instance.GetSharedData(GroupName) as Dictionary<string, object>;
			groupData[IsRoomObjectShown] = true;
			ToggleButtonGroupManager.Instance.SetSharedData(GroupName, groupData);
			
			if(playAnimation)
			{
				TweenUtil.PlayiTweenEvent("HideObject", false, RoomObject);
				TweenUtil.PlayiTweenEvent("ShowObject", true, RoomObject);
			}
			else
			{
				RoomObject.transform.localScale = Vector3.one;
			}
			
			// A choice restored at load shows without animation and is not a new placement.
			if(playAnimation) ATInternetManager.Instance.SetClick("Room customization::Object placed");
		}
		
		protected virtual void HideRoomObject(bool playAnimation)
		{
			Dictionary<string, object> groupData = ToggleButtonGroupManager.Instance.GetSharedData(GroupName) as Dictionary<string, object>;
			groupData[IsRoomObjectShown] = false;
			ToggleButtonGroupManager.Instance.SetSharedData(GroupName, groupData);
			
			if(playAnimation)
			{
				TweenUtil.PlayiTweenEvent("ShowObject", false, RoomObject);
				TweenUtil.PlayiTweenEvent("HideObject", true, RoomObject);
			}
			else
			{
				RoomObject.transform.localScale = hiddenRoomObjectScale;
			}
		}
		
		/// <summary>
		/// When selecting, data must hold two bools, the animation flag and then the sound flag, or
		/// the casts throw, while deselecting never reads data.
		/// </summary>
		public override void SetSelected(bool isSelected, params object[] data)
		{
			selected = isSelected;
			if(selected)
			{
				if(Background != null)
				{
					Background.color = OnSelectColor;
				}
				
				Dictionary<string, object> dataGrp = ToggleButtonGroupManager.Instance.GetSharedData(GroupName) as Dictionary<string, object>;
				bool isRoomObjectShown = (bool)dataGrp[IsRoomObjectShown];
				
				ButtonSelectedController.SetSelectedButton(GroupName, ButtonID);
				
				bool useAnimation = (bool) data[0];
				bool playSfx = (bool) data[1];
				
				// A texture that differs from this button's, or no texture at all, counts as a new
				// choice, while the same texture name counts as a second press on the current
				// choice.
				if(Texture.mainTexture == null || !Texture.mainTexture.name.Equals(TextureName))
				{
					if(!isRoomObjectShown)
					{
						ShowRoomObject(useAnimation);
					}
					
					Texture2D texture = Resources.Load<Texture2D>(TexturePath + TextureName);
					Texture.mainTexture = texture;
					Texture.MakePixelPerfect();
					
					if(useAnimation)
					{
						// Reset before Play makes the new texture fade in from the tween's start
						// value each time.
						tweenAlpha.Reset();
						tweenAlpha.Play(true);
					}
					else
					{
						Color targetColor = Texture.color;
						Texture.color = new Color(targetColor.r, targetColor.g, targetColor.b, 1);
					}
					
					if(playSfx)
					{
						audio.Play();
					}
				}
				else
				{
					// A second press toggles: a shown object is hidden and the saved choice
					// removed, so after a restart the slot comes back hidden; a hidden object is
					// shown again.
					if(isRoomObjectShown)
					{
						if(Background != null)
						{
							Background.color = OnUnselectColor;
						}
						HideRoomObject(useAnimation);
						this.ButtonSelectedController.RemoveSelectedButton(GroupName, ButtonID);
					}
					else
					{
						ShowRoomObject(useAnimation);
						if(playSfx)
						{
							audio.Play();
						}
					}
				}
			}
			else
			{
				if(Background != null)
				{
					Background.color = OnUnselectColor;
				}
				this.ButtonSelectedController.RemoveSelectedButton(GroupName, ButtonID);
			}
		}
	}
}
