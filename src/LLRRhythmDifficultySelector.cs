/*
 * Picks the song whose array slot matches the configured difficulty, hands it to the song player,
 * then drops the array.
 */
using UnityEngine;

public class LLRRhythmDifficultySelector : SceneState
{
    public RhythmSongPlayer songPlayer;
    public RhythmSongData[] songDataList;

    void Awake(){
        SConf_InGameLevel config = GetInitializedConfig<SConf_InGameLevel>();
        songPlayer.SetSong(songDataList[(int)config.difficulty]);

        songDataList = null;
    }
}
