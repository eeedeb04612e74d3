/*
 * Grades sung words and keeps the score. For each frame of a note, CalculateResultByPitchOffset
 * turns a pitch offset into a ScoreResult using the difficulty's offset ranges and adds it to a
 * running sum. CalculateWordResult then rounds the mean into one grade, updates the per-grade
 * counts, adds points scaled by ChainMultiplier, fires the combo events, shows a pooled ResultText
 * and clears the sum for the next word. Start must create the pool before any result text is
 * shown.
 */
using UnityEngine;
using System;
using ralnelin.ui;

namespace ralnelin
{	
	/// <summary>
	/// Points per grade for one difficulty; resultPoints is indexed by the difficulty controller's
	/// difficultyLevel.
	/// </summary>
	[Serializable]
	public class ResultPoint
	{
		public string difficulty;
		public int perfect;
		public int great;
		public int good;
		public int missing;
	}
	
	public class ScoreController : MonoBehaviour
	{
		public Action oneWordPerfectEvent;
		public Action tenWordsPerfectComboEvent;
		public Action fiveWordsGoodComboEvent;
		public Action twentyWordsGoodComboEvent;
		
		private const string ResultTextPoolName = "ResultTextPool";
		
		public ResultPoint[] resultPoints;
		public string perfectResultText;
		public string greatResultText;
		public string goodResultText;
		public string missingResultText;
		public ResultText resultTextPrefab;
		public UINumberUpwardRoller scoreLabel;
		public Transform resultTextParent;
		public KaraokeDifficultyController difficultyController;
		public UILabel wordResultLabel;
		
		private float wordResultSum = 0;
		private int wordResultCount = 0;
		
		private int perfectWordResultCount = 0;
		public int PerfectWordResultCount
		{
			get
			{
				return this.perfectWordResultCount;
			}
		}
		private int greatWordResultCount = 0;
		public int GreatWordResultCount
		{
			get
			{
				return this.greatWordResultCount;
			}
		}
		private int goodWordResultCount = 0;
		public int GoodWordResultCount
		{
			get
			{
				return this.goodWordResultCount;
			}
		}
		private int missingWordResultCount = 0;
		public int MissingWordResultCount
		{
			get
			{
				return this.missingWordResultCount;
			}
		}
		
		private int goodOrHigherWordResultCount = 0;		
		private int goodOrHigherChainCount = 0;
		
		/// <summary>
		/// Marks that the current word was perfect, so the perfect events fire only on such words.
		/// </summary>
		private bool perfectWordResultCountHasChanged = false;
		
		private int score;
		public int Score
		{
			get
			{
				return this.score;
			}
			private set
			{
				this.score = value;
				// Pushes every score change to the rolling label.
				this.scoreLabel.ToNumber = this.score;
			}
		}
		
		private void Start()
		{
			KaraokePool.Instance.CreatePool<ResultText>(ResultTextPoolName, this.resultTextPrefab, 5, this.resultTextParent);
		}
		
		private void OnDestroy()
		{
			oneWordPerfectEvent = null;
			tenWordsPerfectComboEvent = null;
			fiveWordsGoodComboEvent = null;
			twentyWordsGoodComboEvent = null;
			resultPoints = null;
		}
		
		public void CalculateResultByPitchOffset(int pitchOffset)
		{
			ScoreResult result = ScoreResult.Missing;
			
			// Ranges are tried best first, so an offset that falls in overlapping ranges gets the
			// higher grade; anything outside all three stays Missing.
			if (this.difficultyController.PerfectMinOffset <= pitchOffset && 
				pitchOffset <= this.difficultyController.PerfectMaxOffset)
			{
				result = ScoreResult.Perfect;
			}
			else if (this.difficultyController.GreatMinOffset <= pitchOffset && 
				pitchOffset <= this.difficultyController.GreatMaxOffset)
			{
				result = ScoreResult.Great;
			}
			else if (this.difficultyController.GoodMinOffset <= pitchOffset && 
				pitchOffset <= this.difficultyController.GoodMaxOffset)
			{
				result = ScoreResult.Good;
			}
			
			this.wordResultSum += (int)result;
			this.wordResultCount ++;
			
			// Shows the rounded running mean; for example, results summing 5 over 2 frames give
			// 2.5, which rounds to even, 2, as an enum value.
			this.wordResultLabel.text = ((ScoreResult) Mathf.RoundToInt(this.wordResultSum / this.wordResultCount)).ToString();
		}
		
		public void CalculateWordResult()
		{
			float wordResult = this.wordResultSum / this.wordResultCount;
			ScoreResult wordResultText = (ScoreResult) Mathf.RoundToInt(wordResult);
			this.wordResultLabel.text = wordResultText.ToString();
			
			// Grades whose numeric value reaches Good's count as hits; lower ones count as misses
			// and reset the chain.
			if (((int)wordResultText) >= ((int)ScoreResult.Good))
			{
				// Raised before points are added, so when the chain goes from 4 to 5 that word
				// already earns 1.5 times its points; for example, 100 becomes 150.
				this.goodOrHigherChainCount ++;
				
				this.ShowResultText(wordResultText);
				switch (wordResultText)
				{
				case ScoreResult.Perfect:
					this.perfectWordResultCount ++;
					this.perfectWordResultCountHasChanged = true;
					this.Score += Mathf.RoundToInt(this.resultPoints[this.difficultyController.difficultyLevel].perfect * this.ChainMultiplier);
					break;
				case ScoreResult.Great:
					this.greatWordResultCount ++;
					this.Score += Mathf.RoundToInt(this.resultPoints[this.difficultyController.difficultyLevel].great * this.ChainMultiplier);
					break;
				case ScoreResult.Good:
					this.goodWordResultCount ++;
					this.Score += Mathf.RoundToInt(this.resultPoints[this.difficultyController.difficultyLevel].good * this.ChainMultiplier);
					break;
				}
				
				// Counts all hits and is not reset by misses, so the five- and twenty-word events
				// fire on every fifth and twentieth hit overall, and the twentieth fires both.
				this.goodOrHigherWordResultCount ++;
				if (this.goodOrHigherWordResultCount % 5 == 0)
				{
					this.OnFiveWordsGoodCombo();
				}
				if (this.goodOrHigherWordResultCount % 20 == 0)
				{
					this.OnTwentyWordsGoodCombo();
				}
				
				// Fires on every perfect word; the ten-word event fires when the perfect total
				// reaches a multiple of ten.
				if (this.perfectWordResultCountHasChanged && this.perfectWordResultCount % 1 == 0)
				{
					this.OnOneWordPerfect();
				}
				if (this.perfectWordResultCountHasChanged && this.perfectWordResultCount % 10 == 0)
				{
					this.OnTenWordsPerfectCombo();
				}
				
				this.perfectWordResultCountHasChanged = false;
			}
			else
			{
				this.missingWordResultCount ++;
				this.goodOrHigherChainCount = 0;
			}
			
			// Clears the accumulators so the next word starts from an empty mean.
			this.wordResultSum = 0;
			this.wordResultCount = 0;
			
			this.wordResultLabel.text = string.Empty;
		}
		
		public void ShowResultText(ScoreResult scoreResult)
		{
			ResultText resultText = KaraokePool.Instance.SpawnPool<ResultText>(ResultTextPoolName);
			resultText.transform.parent = this.resultTextParent;
			// Fixed placement and scale relative to resultTextParent.
			resultText.transform.localPosition = new Vector3(51, -90, -15);
			resultText.transform.localScale = new Vector3(159, 159, 1);
			// Pooled texts are deactivated instead of destroyed when their fade ends.
			resultText.BIsUsePool = true;
			resultText.Reset();
			resultText.SetResultText(scoreResult);
		}
		
		private void OnOneWordPerfect()
		{
			if (oneWordPerfectEvent != null)
			{
				oneWordPerfectEvent();
			}
		}
		
		private void OnTenWordsPerfectCombo()
		{
			if (tenWordsPerfectComboEvent != null)
			{
				tenWordsPerfectComboEvent();
			}
		}
		
		private void OnFiveWordsGoodCombo()
		{
			if (fiveWordsGoodComboEvent != null)
			{
				fiveWordsGoodComboEvent();
			}
		}
		
		private void OnTwentyWordsGoodCombo()
		{
			if (twentyWordsGoodComboEvent != null)
			{
				twentyWordsGoodComboEvent();
			}
		}

		/// <summary>
		/// Steps by hit chain: under 5 gives 1, then 1.5, 2, 3 and 4 at each further 5, and 5 from
		/// 25 up.
		/// </summary>
		public float ChainMultiplier
		{
			get
			{
				if (this.goodOrHigherChainCount < 5)
				{
					return 1;
				}
				else if (this.goodOrHigherChainCount < 10)
				{
					return 1.5f;
				}
				else if (this.goodOrHigherChainCount < 15)
				{
					return 2;
				}
				else if (this.goodOrHigherChainCount < 20)
				{
					return 3;
				}
				else if (this.goodOrHigherChainCount < 25)
				{
					return 4;
				}
				else
				{
					return 5;
				}
			}
		}
	}
}
