/*
 * Icon for one achievement: on Start it looks up the entry at Index and dims the icon if that
 * entry is locked. A click shows that achievement's info and records an analytics click.
 */
using UnityEngine;
using ralnelin.data;
using ralnelin.template;
using ralnelin.Common.NGUI;

namespace ralnelin.ui
{
	public class AchievementIcon : MonoBehaviour
	{
		//Index of the achievement in AchievementsData
		public int Index;
		public AchievementData AchievementData;

		public UISprite Background;

		void Awake()
		{
			if(Background == null) Background = GetComponent<UISprite>();
		}

		void Start()
		{
			Achievement achievement = AchievementData.AchivementList[Index];

			if(achievement.Unlock == false)
			{
				// Locked icons are drawn black at 30% alpha, and the press color is set to match
				// so pressing keeps them dim.
				Background.color = new Color(0, 0, 0, 0.3f);

				GetComponent<UIAnimatedButton>().OnPressColor = Background.color;
			}
		}

		void OnClick()
		{
			AchievementSceneController.Instance.ShowAchivementInfo(this.Index);
			ATInternetManager.Instance.SetClick("Achievements::Achievement clicked");
		}
	}
}
