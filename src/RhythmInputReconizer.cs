/*
 * Turns Unity touches into rhythm gestures each frame: taps, two-finger taps, holds and vertical
 * swipes. Only the first two touches matter. Touch 0 runs the gesture logic through its phases,
 * and a second touch that begins only raises the finger count used to spot a two-finger tap. Each
 * recognised gesture records itself in lastRhythmInput, fires its own event and then
 * OnToggleAction. SetInputState stores touch-down and touch-up states for GetInputState to poll
 * and also fires OnToggleState.
 */
using UnityEngine;
using System;

public class RhythmInputReconizer : MonoBehaviour {

	public enum RhythmInputState {
		None,
		TouchDown,
		Touch,
		TouchUp,
		TouchDown_TwoFinger,
	}

	


	public enum RhythmInputType {
		None,
		SwipeUp,
		SwipeDown,
		Tap,
		TwoFingerTap,
		Hold,
		HoldStart,
		HoldEnd,
	}
	



	private int tapTouchCount;
	private float startTime;
	private Vector2 startPos;
	private bool couldBeSwipe;
	/// <summary>
	/// Horizontal drift in pixels past which a touch can no longer become a swipe; this is checked
	/// in the Moved phase.
	/// </summary>
	private float comfortZone = 200; // to detect diagonal swipe
	private float minSwipeDist = 30;
	private float maxSwipeTime = 0.5f;
	private float tapZone = 30;
	/// <summary>
	/// Longest tap in seconds; twice this (0.3 s) of stationary contact starts a hold.
	/// </summary>
	private float tapTime = 0.15f;
	private Touch touch;

	private RhythmInputType lastRhythmInput;
	private float lastSwipeTime;
	
	private void SetLastRhythmInput(RhythmInputType inputType) {
		lastRhythmInput = inputType;
	}


	/// <summary>
	/// True in any frame with at least one touch and reset at the top of Update, so it does not
	/// wait for the hold timer.
	/// </summary>
	public bool IsHold;
	
	
	public event Action OnTap;
	public event Action OnTwoFingerTap;
	public event Action OnHoldStart;
	public event Action OnHoldEnd;
	public event Action OnSwipeUp;
	public event Action OnSwipeDown;
	public event Action<RhythmInputType> OnToggleAction;
	public event Action<RhythmInputState> OnToggleState;
	
	
	private RhythmInputState rhythmInputState;
	private void SetInputState(RhythmInputState inputState) {
		rhythmInputState = inputState;
		ActionToggleState(rhythmInputState);
	}
	



	void Update() {
		//Complete Tap = Touch Down + Touch Up at the same location within a limited time

		IsHold = false;
		
		
		for (int i = 0; i < Input.touchCount; i++) {

			IsHold = true;

			touch = Input.touches[i];

			if (i == 0) {
				switch (touch.phase)
				{
				case TouchPhase.Began:
					SetInputState(RhythmInputState.TouchDown);
					// A new first touch clears the previous gesture and swipe time, so a hold
					// marker from the last touch cannot block this one.
					lastRhythmInput = RhythmInputType.None;
					lastSwipeTime = 0;

					couldBeSwipe = true;
					startPos = touch.position;
					startTime = Time.time;
					tapTouchCount = 1;
					break;

				case TouchPhase.Moved:
					if (Mathf.Abs(touch.position.x - startPos.x) > comfortZone) {
						couldBeSwipe = false;
					}
					break;
				case TouchPhase.Stationary:
					//hold.
					if (Time.time - startTime > tapTime * 2 && lastRhythmInput != RhythmInputType.Hold) {
						SetLastRhythmInput(RhythmInputType.Hold);
						ActionOnHoldStart();
					}
					break;

				case TouchPhase.Ended:
					SetInputState(RhythmInputState.TouchUp);

					if (lastRhythmInput == RhythmInputType.Hold) {
						SetLastRhythmInput(RhythmInputType.None);
						ActionOnHoldEnd();
						break;
					}

					// A tap must end within 30 px and 0.15 s of its start. For example, 10 px in
					// 0.1 s is a tap, while 10 px in 0.2 s fails the tap test and is also too
					// short for a swipe.
					if (Vector2.Distance(touch.position, startPos) < tapZone && Time.time - startTime < tapTime) {
						if (tapTouchCount > 1) {
							SetLastRhythmInput(RhythmInputType.TwoFingerTap);
							ActionOnTwoFingerTap();
							break;
						}

						SetLastRhythmInput(RhythmInputType.Tap);
						ActionOnTap();
					}
					else {
						// Only vertical distance counts: more than 30 px within 0.5 s, from one
						// finger. For example, y 100 to y 160 in 0.2 s gives SwipeUp.
						if (couldBeSwipe && tapTouchCount == 1) {
							float deltaTime = Time.time - startTime;
							float deltaPos = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
							
							if (deltaTime < maxSwipeTime && deltaPos > minSwipeDist) { // check against constants
								
								float signDeltaY = Mathf.Sign(touch.position.y - startPos.y);

								if (signDeltaY > 0) {
									SetLastRhythmInput(RhythmInputType.SwipeUp);
									ActionOnSwipeUp();
								}
								else if (signDeltaY < 0) {
									SetLastRhythmInput(RhythmInputType.SwipeDown);
									ActionOnSwipeDown();
								}

								lastSwipeTime = Time.time;
							}
						}
					}
					break;

				case TouchPhase.Canceled:
					// A touch the system cancels still ends a hold.
					if (lastRhythmInput == RhythmInputType.Hold) {
						SetLastRhythmInput(RhythmInputType.None);
						ActionOnHoldEnd();
					}
					break;
				}
			}
			else if (i == 1) {
				if (touch.phase == TouchPhase.Began) {
					SetInputState(RhythmInputState.TouchDown_TwoFinger);
					tapTouchCount += 1;
				}
			}
		}
	}

	public RhythmInputState GetInputState() {
		// Reading consumes the state by resetting it to None, so each TouchDown or TouchUp is
		// returned by at most one poll.
		RhythmInputState state = rhythmInputState;
		rhythmInputState = RhythmInputState.None;
		return state;
	}

	public float GetLastSwipeTime() {
		return lastSwipeTime;
	}

	private void ActionOnTap() {
		if (OnTap != null) {
			OnTap();
		}
		ActionToggleAction(RhythmInputType.Tap);
	}

	private void ActionOnTwoFingerTap() {
		if (OnTwoFingerTap != null) {
			OnTwoFingerTap();
		}
		ActionToggleAction(RhythmInputType.TwoFingerTap);
	}

	private void ActionOnHoldStart() {
		if (OnHoldStart != null) {
			OnHoldStart();
		}
		ActionToggleAction(RhythmInputType.HoldStart);
	}

	private void ActionOnHoldEnd() {
		if (OnHoldEnd != null) {
			OnHoldEnd();
		}
		ActionToggleAction(RhythmInputType.HoldEnd);
	}
	
	private void ActionOnSwipeUp() {
		if (OnSwipeUp != null) {
			OnSwipeUp();
		}
		ActionToggleAction(RhythmInputType.SwipeUp);
	}
	
	private void ActionOnSwipeDown() {
		if (OnSwipeDown != null) {
			OnSwipeDown();
		}
		ActionToggleAction(RhythmInputType.SwipeDown);
	}

	private void ActionToggleAction(RhythmInputType inputType) {
		if (OnToggleAction != null) {
			OnToggleAction(inputType);
		}
	}

	private void ActionToggleState(RhythmInputState inputState) {
		if (OnToggleState != null) {
			OnToggleState(inputState);
		}
	}
}
