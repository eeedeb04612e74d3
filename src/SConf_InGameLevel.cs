/*
 * Carries the settings an in-game level starts with; the clean state is no tutorial, Easy
 * difficulty and song index -1.
 */
using UnityEngine;

public class SConf_InGameLevel : SceneConfig {
	public bool showTutorial;
	public LEVEL_DIFFICULTY difficulty;
	public int songIndex;

	public override void InitialCleanConfig() {
		showTutorial = false;
		difficulty = LEVEL_DIFFICULTY.Easy;
		songIndex = -1;
	}
}
