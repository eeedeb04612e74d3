using UnityEngine;
using System.Collections.Generic;
using ralnelin;
using ralnelin.ui;
using ralnelin.util;

namespace ralnelin
{
    /// <summary>
    /// Groups timed lyric entries into lines, queues each line once it is due, and hands it to a
    /// free display row. Rows are pooled and go back to the pool when their line reports clipping
    /// complete.
    /// </summary>
    public class LyricController : MonoBehaviour
    {

        #region Structs & Variables

        // 가사의 한 줄 정보
        private struct LyricLine
        {
            public float startTime;
            public float endTime;
            public List<LyricData> lyricDatas;

            /// <summary>
            /// startTime comes from the line's first entry and endTime from the end of its last
            /// entry; lyricDatas is kept as the given list.
            /// </summary>
            public LyricLine(float startTime, float endTime, List<LyricData> lyricDatas)
            {
                this.startTime = startTime;
                this.endTime = endTime;
                this.lyricDatas = lyricDatas;
            }
        }

        public float spacePixel;

        // 가사가 뜨기 시작하고부터 노래가 불려질때까지의 시간
        public float showLyricBeforeActualSingingTime;

        // 가사의 색상 값들
        public Color notYetSingingColor;
        public Color alreadySangColor;

        // UI 가사 줄을 담아놓을 곳
        public LyricLineController[] lyricLineControllers;

        // 실제로 노래 불릴 부분의 가사를 담게될 프리팹으로 UI 상에 노출됨.
        public UILyric uiLyricPrefab;

        // 노래의 재생시간으로 가사를 표시해줄 것이기에
        // 노래의 재생시간과 현재 진행되는 UI의 Animation 되는 시간이 잘 묶여야함
        public AudioSource musicSource;

        // 가사가 노출되는 배경
        public GameObject lyricsBackgroundBox;

        #region Boolean, Integer Values

        // On/Off 설정값
        private bool showLyric = false;
        public bool ShowLyric
        {
            get
            {
                return this.showLyric;
            }
            set
            {
                // Set the showLyric
                this.showLyric = value;
                PlayerPrefs.SetInt("ON_OFF_KARAOKE_LYRIC", (this.showLyric) ? 1 : 0);
                if (false == this.showLyric)
                {
                    ResetLyricUiSystem();
                }
            }
        }
        // Cache the value for Setting with realtime
        private int onOffLyricValue = 0;
        #endregion

        // Cache the startTime, endTime, lyryData(character) of Lyric
        private List<LyricLine> lyricLines;
        // Lyric's index indice that is ready to display
        private List<int> displayingLyricLineIndice;
        // LyricLineController's index indice that can display the Lyric
        private List<int> availableLyricLineControllerIndice;
        // Contains the last index of the lyricLines
        private int lastLyricLineIndex = -1;
        // Lyric Background
        private float backgroundOpenTime;
        private bool backgroundShown;
        #endregion


        #region Unity Event

        void Awake()
        {
            this.lyricLines = new List<LyricLine>();
            this.displayingLyricLineIndice = new List<int>();
            this.availableLyricLineControllerIndice = new List<int>();
            this.lastLyricLineIndex = -1;
            // A missing saved value counts as 1, so lyrics start switched on.
            this.onOffLyricValue = PlayerPrefs.GetInt("ON_OFF_KARAOKE_LYRIC", 1);
        }

        void Start()
        {
            // Runs after Awake has built the lists, because turning lyrics off calls
            // ResetLyricUiSystem, which uses them.
            ShowLyric = (this.onOffLyricValue == 1) ? true : false;
        }

        void OnDestroy()
        {
            this.lyricLines = null;
            this.displayingLyricLineIndice = null;
            this.availableLyricLineControllerIndice = null;
        }

        void Update()
        {
            // Check Old value differs from new value
            // Apply onValue to the ShowLyric
            // set onValue
            int newOnOffLyricValue = PlayerPrefs.GetInt("ON_OFF_KARAOKE_LYRIC", 1);
            // The setting is read again every frame, so a change saved elsewhere during play takes
            // effect without a direct call.
            if (this.onOffLyricValue != newOnOffLyricValue)
            {
                this.onOffLyricValue = newOnOffLyricValue;
                ShowLyric = (this.onOffLyricValue == 1) ? true : false;

                if (ShowLyric)
                    TweenUtil.PlayiTweenEvent("ScaleUp", true, lyricsBackgroundBox);
                else
                    TweenUtil.PlayiTweenEvent("ScaleDown", true, lyricsBackgroundBox);
                // Keeps the flag in step with the tween just played, so the check below does not
                // scale the backdrop up a second time.
                backgroundShown = ShowLyric;
            }

            if (ShowLyric && musicSource.isPlaying)
            {
                // Opens the backdrop only once, when playback reaches backgroundOpenTime.
                if (!backgroundShown
                    && lyricLines.Count > 0
                    && musicSource.time >= this.backgroundOpenTime)
                {
                    backgroundShown = true;
                    TweenUtil.PlayiTweenEvent("ScaleUp", true, lyricsBackgroundBox);
                }

                // Find the LyricLineIndex and Cache it.
                FindLyricLineIndexToDisplay(this.musicSource.time);
                // Display the LyricLine with the Cached LyricLineIndex 
                DisplayLyricLine(this.musicSource.time);
            }
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// Read Lyric's time and text information through the lyricsData Object.
        /// New arrangements (such as Line, clipping, time)
        /// Put this Lyric's newly constructed information into the LyricLine object.
        /// </summary>
        /// <param name="lyricDatas">Lyric's time and text information</param>
        public void SetLyricDatas(List<LyricData> lyricDatas)
        {
            // Null or empty input leaves the current lines and UI unchanged.
            if (lyricDatas != null && lyricDatas.Count > 0)
            {
                this.lyricLines.Clear();
                ResetLyricUiSystem();

                // Setting the First lyricData.startTime
                // So, not needed to the Special Case
                float LyriclineStartTime = lyricDatas[0].startTime;
                float LyricLineEndTime = 0.0f;
                List<LyricData> new_lyricDatas = new List<LyricData>();
                int iLimit = lyricDatas.Count - 1;
                for (int i = 0; i <= iLimit; i++)
                {
                    // if not ever encountering the End of the line.
                    // End of one Lyric's line.           
                    if (lyricDatas[i].flag == 'n' && i > 0)
                    {
                        LyricLineEndTime = lyricDatas[i - 1].endTime;

                        this.lyricLines.Add(new LyricLine(LyriclineStartTime, LyricLineEndTime, new_lyricDatas));

                        LyriclineStartTime = lyricDatas[i].startTime;
                        new_lyricDatas = new List<LyricData>();
                    }
                    if (i == iLimit)
                    {
                        // The final entry closes the last line; the break skips the shared add so
                        // it is not added twice.
                        new_lyricDatas.Add(lyricDatas[i]);

                        LyricLineEndTime = lyricDatas[i].endTime;

                        this.lyricLines.Add(new LyricLine(LyriclineStartTime, LyricLineEndTime, new_lyricDatas));

                        new_lyricDatas = null;
                        break;
                    }
                    new_lyricDatas.Add(lyricDatas[i]);
                }
                // For example, a first line at 10s with a lead time of 2s opens the backdrop at
                // 7.5s, half a second before that line appears.
                backgroundOpenTime = this.lyricLines[0].startTime - 0.5f - showLyricBeforeActualSingingTime;
            }
        }
        #endregion


        #region Logic

        private void FindLyricLineIndexToDisplay(float musicTime)
        {
            int index = GetLyricLineIndexByTime(musicTime);

            if (index != -1)
            {
                // A line already queued, or already drawn on a row, is not queued again.
                if (!displayingLyricLineIndice.Contains(index))
                {
                    bool exist = false;
                    for (int i = 0, iLimit = lyricLineControllers.Length; i < iLimit && exist == false; ++i)
                    {
                        exist = exist || lyricLineControllers[i].lyricLineIndex == index;
                    }

                    if (!exist)
                    {
                        // If LyricLines back
                        if (index < lastLyricLineIndex)
                        {
                            // Rows showing later lines are cleared before they go back to the pool,
                            // so their clipping can't add them a second time.
                            ClearAllUiLyrics();
                            displayingLyricLineIndice.Clear();
                            ResetAvailableLyricLineControllerIndice();
                        }

                        lastLyricLineIndex = index;
                        displayingLyricLineIndice.Add(lastLyricLineIndex);
                    }
                }
            }
        }

        private void DisplayLyricLine(float musicTime)
        {
            // Whether can Display the Lyric with this musicTime
            if (0 < availableLyricLineControllerIndice.Count
                && 0 < displayingLyricLineIndice.Count)
            {
                // LyricLine Index
                int lyricLineIndex = displayingLyricLineIndice[0];
                // The line leaves the queue even when it is not drawn, so a line that has already
                // ended does not take a row.
                displayingLyricLineIndice.RemoveAt(0);

                bool noLyricLineLeft = musicTime >= lyricLines[lyricLineIndex].endTime;
                if (!noLyricLineLeft)
                {
                    // UI LyricLineController index
                    int lyricLineControllerIndex = availableLyricLineControllerIndice[0];
                    availableLyricLineControllerIndice.RemoveAt(0);
                    DrawLyricLine(lyricLineControllerIndex, lyricLineIndex);
                }
            }
        }



        // Search the lyricLines only
        // //Get LyricLineIndex to display Lyric from the musicSource's Time
        private int GetLyricLineIndexByTime(float time)
        {
            if (lyricLines.Count == 0)
            {
                return -1;
            }

            if (lastLyricLineIndex == -1)
            {
                // A line is due once its start is no more than the lead time ahead, and it stays
                // due after its start has passed.
                if (lyricLines[0].startTime - time <= this.showLyricBeforeActualSingingTime)
                {
                    return 0; // latest index
                }
                else
                {
                    return -1; // not beginning of any line to display
                }
            }
            else
            {
                // 1. Find the lastLyricLine next to the just ended line.
                // Is it the next line of the most recently ended line and is enabled to draw?
                int nextCheckIndex = lastLyricLineIndex + 1;
                if (nextCheckIndex < lyricLines.Count)
                {
                    // The next line is tried first so normal playback moves forward one line at a
                    // time.
                    if (lyricLines[nextCheckIndex].startTime - time <= this.showLyricBeforeActualSingingTime)
                    {
                        return nextCheckIndex;
                    }
                }

                // 2. When you iterate backwards and find a line that's ready to be singed, you get its original Index
                // From the { endtime to starttime } of the End lyricLine reversing against current line
                // Is there a previous row to display?
                int prevCheckIndex = lastLyricLineIndex - 1;
                if (prevCheckIndex < lyricLines.Count)
                {
                    // Otherwise the search goes back for a line whose time span holds the current
                    // time, as after a seek backwards.
                    for (int i = prevCheckIndex; i >= 0; --i)
                    {
                        if (lyricLines[i].startTime <= time
                            && time <= lyricLines[i].endTime)
                        {
                            return i;
                        }
                    }
                }
            }
            // When you have weird LyricLine Index(current index )
            // Wait for the Start lyricLine of UI time to get into the index           
            return -1;
        }

        // LyricLine Consists of UILyrics
        private void DrawLyricLine(int lyricLineControllerIndex, int lyricLineIndex)
        {
            // Bring the controller from lyricLineControllers (now using)
            // Setting - Draws lyrics as much as the lyricDatas list count
            // This LyricLineController's index
            // Using this Lyric Array Index	
            LyricLineController lyricLineController = lyricLineControllers[lyricLineControllerIndex];
            // A row is reused, so the lyrics of its previous line are removed before drawing.
            lyricLineController.ClearUiLyrics();
            // Bring the Index of Lyrics to LyricLineController
            lyricLineController.lyricLineControllerIndex = lyricLineControllerIndex;
            // Bring the lyricLine's Index
            lyricLineController.lyricLineIndex = lyricLineIndex;
            // Bring the Distance between UILyrices
            lyricLineController.spacePixel = spacePixel;
            // Bring UILyric Prefab
            lyricLineController.uiLyricPrefab = uiLyricPrefab;
            // Color of UILyrics that can't be sang and vice verca
            lyricLineController.notYetSingingColor = notYetSingingColor;
            lyricLineController.alreadySangColor = alreadySangColor;
            // Bring the MusicSource to get the Time
            lyricLineController.musicSource = musicSource;



            List<LyricData> lyricDatas = lyricLines[lyricLineIndex].lyricDatas;
            Debug.Log("===== Lyrics =====");
            // Iterating through one Line of Lyrics
            for (int i = 0, iLimit = lyricDatas.Count; i < iLimit; ++i)
            {
                // Empty lyric text gets no UI element.
                if (0 == lyricDatas[i].lyric.Length)
                    continue;

                // Drawing Lyric!
                lyricLineController.DrawLyric(lyricDatas[i]);

                Debug.Log(i + ". " + lyricDatas[i].lyric);
            }

            // As soon as you have LyricLine's clipping
            lyricLineController.OnLyricLineClippedComplete = this.OnLyricLineClippedComplete;

            // Drawing Reposition and clipping
            lyricLineController.RepositionToHorizontalCenter();
        }

        private void ClearAllUiLyrics()
        {
            for (int i = 0, iLimit = this.lyricLineControllers.Length; i < iLimit; ++i)
            {
                this.lyricLineControllers[i].ClearUiLyrics();
            }
        }

        private void ResetAvailableLyricLineControllerIndice()
        {
            this.availableLyricLineControllerIndice.Clear();
            for (int i = 0, iLimit = this.lyricLineControllers.Length; i < iLimit; ++i)
            {
                this.availableLyricLineControllerIndice.Add(i);
            }
        }

        /// <summary>
        /// Setting lastLyricLineIndex to -1 makes the next search start again from the first line.
        /// </summary>
        private void ResetLyricUiSystem()
        {
            ClearAllUiLyrics();
            ResetAvailableLyricLineControllerIndice();
            displayingLyricLineIndice.Clear();

            lastLyricLineIndex = -1;
        }
        #endregion

        #region Event Hanlder

        private void OnLyricLineClippedComplete(int lyricLineControllerIndex, int lyricLineIndex)
        {
            // Freed rows join the end of the pool, so rows are reused in the order they were
            // freed.
            availableLyricLineControllerIndice.Add(lyricLineControllerIndex);
        }
        #endregion
    }
}
