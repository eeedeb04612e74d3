/*
 * Replaces the room-object scaling of the base button with a fade of the button's Texture, so
 * showing or hiding a wallpaper changes only its alpha. Both overrides still write the shown flag
 * into the group's shared dictionary, which the base SetSelected reads to decide whether a second
 * press hides or shows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ralnelin.ui
{
	public class UIWallPaperButton : UIInterchangeableRoomObjectButton
	{
		protected override void ShowRoomObject(bool playAnimation)
		{
			Dictionary<string, object> groupData = ToggleButtonGroupManager.Instance.GetSharedData(GroupName) as Dictionary<string, object>;
			groupData[IsRoomObjectShown] = true;
			ToggleButtonGroupManager.Instance.SetSharedData(GroupName, groupData);
			
			if(playAnimation)
			{
				// When the base SetSelected picks a new texture, it calls this first and then
				// resets and replays the same tween itself.
				tweenAlpha.Play(true);
			}
			else
			{
				Color targetColor = Texture.color;
				Texture.color = new Color(targetColor.r, targetColor.g, targetColor.b, 1);
			}
		}
		
		protected override void HideRoomObject(bool playAnimation)
		{
			Dictionary<string, object> groupData = ToggleButtonGroupManager.Instance.GetSharedData(GroupName) as Dictionary<string, object>;
			groupData[IsRoomObjectShown] = false;
			ToggleButtonGroupManager.Instance.SetSharedData(GroupName, groupData);
			
			if(playAnimation)
			{	
				// Playing the tween in reverse fades the texture back out.
				tweenAlpha.Play(false);
			}
			else
			{
				Color targetColor = Texture.color;
				// Without animation the alpha is set straight to 0 and the colour channels are
				// kept.
				Texture.color = new Color(targetColor.r, targetColor.g, targetColor.b, 0);
			}
		}
	}
}
