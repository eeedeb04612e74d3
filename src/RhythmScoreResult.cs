/*
 * Pops up the name of each judged result on a label and replays its scale and position tweens. The
 * label is hidden once more than one second has passed since the last result.
 */
using UnityEngine;

public class RhythmScoreResult : IgnoreTimeScale {
	public RhythmGameplay gameplay;
	
	private UILabel label;

	private TweenScale tweenScale;
	private TweenPosition tweenPosition;

	private float waitTime;


	void Start () {
		label = gameObject.GetComponent<UILabel>();
		
		tweenScale = gameObject.GetComponent<TweenScale>();
		tweenPosition = gameObject.GetComponent<TweenPosition>();
		
		gameplay.OnReturnResult += OnReturnResult;

		label.gameObject.SetActive(false);
	}

	private void OnReturnResult(RhythmResult result) {
		label.text = result.ToString();
		label.gameObject.SetActive(true);
		
		tweenScale.Reset();
		tweenScale.Play(true);

		tweenPosition.Reset();
		tweenPosition.Play(true);

		waitTime = 0;
	}

	void Update() {
		UpdateRealTimeDelta();
		// Counts realTimeDelta, refreshed just above, and the result handler sets it back to zero.
		waitTime += realTimeDelta;

		if (waitTime > 1 && label.gameObject.activeSelf) {
			label.gameObject.SetActive(false);
		}
	}

	public void Reset() {
	
	}
	

}
