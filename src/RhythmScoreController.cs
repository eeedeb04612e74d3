/*
 * Shows the running score and chain multiplier using events from the gameplay object. Score events
 * add to a total, which is handed to a number roller that animates the label toward it. Chain
 * changes rewrite the chain label and replay its tweens.
 */
using UnityEngine;
using ralnelin.ui;

public class RhythmScoreController : MonoBehaviour {
	public RhythmGameplay gameplay;

	private UILabel label;
	public UILabel chainLabel;

	public TweenScale chainTweenScale;
	public TweenPosition chainTweenPos;

	private float currentScore;

	private UINumberUpwardRoller numberRoller;

	void Start () {
		label = gameObject.GetComponent<UILabel>();

		gameplay.OnReturnScore += OnReturnScore;
		gameplay.OnChainMultiplierChange += OnChainMultiplierChange;
		label.text = (int)currentScore + "";


		chainLabel.text = string.Empty;

		numberRoller = gameObject.AddComponent<UINumberUpwardRoller>();
		numberRoller.ToNumber = 0;
		numberRoller.Step = 10;
		numberRoller.StepTime = 0.01f;
	}

	private void OnReturnScore(float score) {
		currentScore += score;

		numberRoller.ToNumber = currentScore;
	}

	private void OnChainMultiplierChange(float multiplier) {
		if (chainLabel != null) {
			// A multiplier of exactly 1 hides the text; for example, 1.5 shows "Chain x 1.5".
			if (multiplier != 1) {
				chainLabel.text = "Chain x " + multiplier.ToString("0.##");
			}
			else {
				chainLabel.text = string.Empty;
			}

			if (chainTweenPos != null) {
				chainTweenPos.Reset();
				chainTweenPos.Play(true);
			}

			if (chainTweenScale != null) {
				chainTweenScale.Reset();
				chainTweenScale.Play(true);
			}
		}
	}

	/// <summary>
	/// Only the stored total is cleared; the roller keeps its old target until the next score
	/// arrives.
	/// </summary>
	public void Reset() {
		currentScore = 0;
	}
}
