/*
 * Floating grade label. ScoreController spawns it from a pool, Reset restarts its alpha tween and
 * iTween event, and SetResultText picks English or French wording. OnFadeOutCompleted either
 * deactivates it for reuse or destroys it.
 */
using UnityEngine;

namespace ralnelin.ui
{	
	public class ResultText : MonoBehaviour
	{
		public UILabel Label;
		public TweenAlpha tweenAlpha;
		public iTweenEvent tweenEvent;
		
		public string Text
		{
			get
			{
				return this.Label.text;
			}
			set
			{
				this.Label.text = value;
			}
		}
		
		private bool bIsUsePool = false;
		
		 public bool BIsUsePool
		{
			get
			{
				return this.bIsUsePool;
			}
			set
			{
				this.bIsUsePool = value;
			}
		}
		
		private void Awake()
		{
			if (this.Label == null)
			{
				this.Label = this.GetComponent<UILabel>();
			}
		}
		
		/// <summary>
		/// Restores full alpha and restarts both tweens, since a pooled instance keeps the state of
		/// its last run.
		/// </summary>
		public void Reset()
		{
			this.Label.alpha = 1;
			this.Label.MakePixelPerfect();
			this.tweenAlpha.enabled = true;
			this.tweenAlpha.Reset();
			this.tweenEvent.Play();
		}
		
		public void SetResultText(ScoreResult result)
		{
			this.Text = ResultLanguagePicker(result);
		}

		//lang
		private string ResultLanguagePicker(ScoreResult result)
		{
			string resultText = string.Empty;
			switch (result)
			{
			case ScoreResult.Perfect:
				// Any language other than English gets the French wording.
				resultText = (MainApp.ApplicationLanguage == LANGUAGE.English) ? "Perfect" : "Parfait";
				break;
			case ScoreResult.Great:
				resultText = (MainApp.ApplicationLanguage == LANGUAGE.English) ? "Great" : "Super";
				break;
			case ScoreResult.Good:
				resultText = (MainApp.ApplicationLanguage == LANGUAGE.English) ? "Good" : "Bien";
				break;
			case ScoreResult.Missing:
				resultText = (MainApp.ApplicationLanguage == LANGUAGE.English) ? "Missed" : "Manqué";
				break;
			}
			return resultText;
		}
		
		private void OnFadeOutCompleted()
		{
			// Pooled instances are only deactivated, so they stay alive for reuse.
			if (this.bIsUsePool)
			{
				this.gameObject.SetActive(false);
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
}
