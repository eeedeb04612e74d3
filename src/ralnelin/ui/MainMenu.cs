/*
 * Adapts the main menu to the screen at start. An exact 1136 by 640 resolution activates the
 * IPhone5Components set along with its button position and animation scale, and any other size
 * uses the Otherwise set and values.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class MainMenu : MonoBehaviour
	{
		public GameObject[] IPhone5Components;
		public GameObject[] OtherwiseComponents;
		
		public Transform SettingButton;
		public Vector3 SettingButtonPosition_iPhone5;
		public Vector3 SettingButtonPosition_Otherwise;
		public Transform StartAnimation;
		public Vector3 StartAnimationScale_iPhone5;
		public Vector3 StartAnimationScale_Otherwise;
		
		protected void Start()
		{
			if (Screen.width == 1136 && Screen.height == 640)
			{
				this.EnableIPhone5Components(true);
				this.SettingButton.localPosition = this.SettingButtonPosition_iPhone5;
				StartAnimation.localScale = this.StartAnimationScale_iPhone5;
			}
			else
			{
				this.EnableOtherwiseComponents(true);
				this.SettingButton.localPosition = this.SettingButtonPosition_Otherwise;
				StartAnimation.localScale = this.StartAnimationScale_Otherwise;
			}
			// Both branches end with the setting button scaled to zero.
			this.SettingButton.localScale = Vector3.zero;
		}
		
		private void OnDestroy()
		{
			this.IPhone5Components = null;
			this.OtherwiseComponents = null;
		}
		
		/// <summary>
		/// Only applies the given state; Start enables one set and leaves the other as it was.
		/// </summary>
		protected void EnableIPhone5Components(bool state)
		{
			foreach (GameObject component in this.IPhone5Components)
			{
				component.SetActive(state);
			}
		}
		
		protected void EnableOtherwiseComponents(bool state)
		{
			foreach (GameObject component in this.OtherwiseComponents)
			{
				component.SetActive(state);
			}
		}
	}
}
