/*
 * Holds judging defaults: a 0.3 note-checking offset and a per-result table filled on construction
 * with Perfect 35, Good 70 and Okay 100.
 */
using UnityEngine;
using System.Collections.Generic;
using ralnelin;
using ralnelin.ui;

public class RhythmGameplayCondition
{
	public float NoteCheckingOffset;

	public Dictionary<RhythmResult, float> ScoreOffset = new Dictionary<RhythmResult, float>();



	public RhythmGameplayCondition()
	{
		NoteCheckingOffset = 0.3f;

		ScoreOffset.Add(RhythmResult.Perfect, 35);
		ScoreOffset.Add(RhythmResult.Good, 70);
		ScoreOffset.Add(RhythmResult.Okay, 100);
	}
}
