/*
 * Popup that announces an unlocked achievement. It plays its Move iTween on Start and fades in or
 * out through UI tweeners when shown or hidden. When the fade-out completes, the optional callback
 * runs once and the popup's GameObject is destroyed.
 */
using UnityEngine;
using ralnelin.data;
using ralnelin.util;
using ralnelin.ui;

namespace ralnelin.ui
{
	public class AchievementUnlockPopup : UIPopup
	{
		public System.Action OnBeforeDestroyAchievementUnlockPopup = null;
		
		public Vector3 AchievementUnlockEffectPosition;
		
		public UISprite AchievementIconSprite;
		
		public AchievementData AchievementData;
		
		private UIPanel Panel;
		
		void Awake()
		{
			if (this.Panel == null)
			{
				this.Panel = this.GetComponent<UIPanel>();
			}
		}
		
		void Start()
		{
			TweenUtil.PlayiTweenEvent("Move", true, this.gameObject);
		}
		
		public override void HidePopup ()
		{
			base.HidePopup ();
		}
		
		protected override void Show (bool show)
		{
			if(show)
			{
				TweenUtil.PlayUITweener("FadeIn", true, this.gameObject);
			}
			else
			{
				TweenUtil.PlayUITweener("FadeOut", true, this.gameObject);
			}
		}
		
		private void OnFadeOutComplete()
		{
			if (OnBeforeDestroyAchievementUnlockPopup != null)
			{
				OnBeforeDestroyAchievementUnlockPopup();
				// Cleared once run, so a second fade-out does not run it again.
				OnBeforeDestroyAchievementUnlockPopup = null;
			}
			
			//close achievement unlock popup

			Destroy(this.gameObject);
		}
		
		/// <summary>
		/// achievementIndex must be a valid index into AchivementList; the icon's sprite name is
		/// copied from that entry.
		/// </summary>
		public void ShowAchievementIcon(int achievementIndex)
		{
			AchievementIconSprite.spriteName = AchievementData.AchivementList[achievementIndex].IconName;
		}
	}
}
