/*
 * Shows each configured splash image in turn, fading it in, holding it for its duration and fading
 * it out, then loads the main menu; English goes straight to the menu. Each fade waits on the
 * fading flag, which only FadeFinished clears, so the tweens must call it back when they end.
 */
using System.Collections;
using UnityEngine;
using ralnelin.util;

namespace ralnelin {
	[System.Serializable]
	public class SplashScreenConfiguration {
		public float duration;
		public GameObject image;
	}

	public class SplashScreenController : MonoBehaviour {
		public SplashScreenConfiguration[] splashScreens;
		public LocalizationData localizeData;

		private bool fading;

		protected IEnumerator Start() {
			// English goes straight to the main menu
			if(localizeData.CurrentLanguage == LANGUAGE.English) {
				LoadMainMenu();		
				yield break;
			}

			// hide all splash screens
			foreach(SplashScreenConfiguration each in splashScreens) {
				each.image.GetComponent<UITexture>().enabled = false;
			}

			// show splash screens, one by one
			foreach(SplashScreenConfiguration each in splashScreens) {
				UITexture texture = each.image.GetComponent<UITexture>();
				texture.enabled = true;

				fading = true;
				TweenUtil.PlayUITweener("FadeIn", true, each.image);
				while(fading) { yield return null; }

				yield return new WaitForSeconds(each.duration);

				fading = true;
				TweenUtil.PlayUITweener("FadeOut", true, each.image);
				while(fading) { yield return null; }

				texture.enabled = false;
			}

			LoadMainMenu();
		}

		private void LoadMainMenu() {
			Application.LoadLevel ("Main menu");
		}

		/// <summary>
		/// Clears the flag that Start polls each frame; if it is never called, the coroutine stays
		/// in its wait loop.
		/// </summary>
		private void FadeFinished() {
			fading = false;
		}
	}
}
