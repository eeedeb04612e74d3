/*
 * Toggle button that rises when selected. Awake records its starting position and points the named
 * iTween event at a spot moveupAdd units higher; with y 100 and moveupAdd 20, the target is y 120.
 * Selecting disables the collider and plays that tween. Deselecting plays it with false, snaps the
 * button back to the start position and re-enables the collider.
 */
using UnityEngine;
using ralnelin.util;

namespace ralnelin.ui
{
	public class MoveUpSelectedButton : ToggleButton
	{
		private Vector3 originalPosition;
		public string movingUpTweenName = "MovingUp";
		public float moveupAdd = 20f;

		protected override void Awake()
		{
			base.Awake();

			originalPosition = transform.localPosition;

			iTweenEvent tween = TweenUtil.GetiTweenEvent(movingUpTweenName, this.gameObject);
			
			tween.Values["position"] = new Vector3(originalPosition.x, originalPosition.y + moveupAdd, originalPosition.z);
		}

		public override void SetSelected(bool isSelected, params object[] data)
		{
			// Calls with an unchanged state return early, so the tween is not replayed.
			if (this.selected != isSelected)
			{
				this.selected = isSelected;

				if(selected)
				{
					collider.enabled = false;
					TweenUtil.PlayiTweenEvent(movingUpTweenName, true, this.gameObject);
				}
				else
				{
					TweenUtil.PlayiTweenEvent(movingUpTweenName, false, this.gameObject);
					this.transform.localPosition = originalPosition;
					collider.enabled = true;
				}
			}
		}
	}
}
