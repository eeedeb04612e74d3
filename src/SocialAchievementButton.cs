/*
 * On click, opens the achievements view when the local user is signed in, and otherwise starts
 * sign-in.
 */
using UnityEngine;

public class SocialAchievementButton : MonoBehaviour
{

	public UISprite sprite_gamecenter;

	void Awake ()
	{
		if(sprite_gamecenter != null)
		{
			sprite_gamecenter.spriteName = "button_game_center2";
		}
	}

	void OnClick ()
	{
		if(SocialHub.Instance.IsAuthenticated ())
		{
			SocialHub.Instance.ShowAchivementUI();
		}
		else
		{
			SocialHub.Instance.Authenticate();
		}
	}
}
