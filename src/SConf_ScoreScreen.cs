/*
 * Carries one play's results to the score screen; the clean state zeroes every count, sets no game
 * type, Easy difficulty, song index -1 and no karaoke clip.
 */
using UnityEngine;

public class SConf_ScoreScreen : SceneConfig {
	public GAMETYPE gameType;
	public LEVEL_DIFFICULTY difficulty;
	public int result_percent;
	public int songIndex;
	public int result_score;
	public int result_coin;
	public int result_perfect;
	public int result_great;
	public int result_good;
	public int result_miss;
	public string result_title;
	public bool isPlayedUtilFinishGame;
	public AudioClip karaokeRecordClip;

	public override void InitialCleanConfig() {
		gameType = GAMETYPE.NONE;
		difficulty = LEVEL_DIFFICULTY.Easy;
		result_percent = 0;
		songIndex = -1;
		result_score = 0;
		result_coin = 0;
		result_perfect = 0;
		result_great = 0;
		result_good = 0;
		result_miss = 0;
		result_title = "No Title";
		// Starts true, so results count as a completed play, and are saved, unless a caller clears
		// it.
		isPlayedUtilFinishGame = true;
		karaokeRecordClip = null;
	}
}
