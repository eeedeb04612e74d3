/*
 * Runs one karaoke round as a scene state. It loads the chosen song's pitch, lyric and audio data
 * and then coordinates video, countdown, music and microphone until the music ends. Control passes
 * through events. The movie-ready event starts the countdown, and the countdown's finish sets
 * isGameStarted. Update then plays the movie and starts recording, and movie-time updates start
 * the music once the song's audio delay has passed. The round stops when the music stops after
 * having started, or when the app returns from the background, and a score config is then handed
 * to the Score scene.
 */
using ralnelin.Enum;
using UnityEngine;
using ralnelin.Common.NGUI;
using ralnelin.data;

namespace ralnelin
{
    public class KaraokeGameplay : SceneState
    {
        /// <summary>
        /// Set in Awake to the most recent instance and never cleared inside this class.
        /// </summary>
        private static KaraokeGameplay instance;

        public ralnelin.Enum.Song song;
        public PitchController pitchController;
        public PitchRecognizer pitchRecognizer;
        public LyricController lyricController;
        public ScoreController scoreController;
        public MoviePlayer moviePlayer;
        public KaraokeDifficultyController difficultyController;
        public CountDownController countdownController;
        public RandomAudioPlayer tutorialSoundCheering;
        public UIAnimatedButton pauseButton;
        public AudioSource musicSource;
        public AudioSource microphoneSource;
        public SongData songData;
        public KaraokeDataScriptableObject karaokeDataObject;
        /// <summary>
        /// Start picks this from SongList by index, or looks it up from the song field set in the
        /// editor when the index is out of range.
        /// </summary>
        private ralnelin.template.Song songInformation;
        private ralnelin.data.KaraokeData karaokeData;

        private bool isGameStarted;
        private bool isGamePause;
        /// <summary>
        /// isMovieReady and isMovieStarted together make Update's start step run once per
        /// movie-ready event. isAudioStarted is set by OnMovieUpdate. It gates both the end-of-song
        /// check and ResumeAudio.
        /// </summary>
        private bool isMovieReady;
        private bool isMovieStarted;
        private bool isAudioStarted;
        /// <summary>
        /// Set whenever the app is paused and never cleared. It makes the return from the
        /// background end the round and marks the score as not played to the end.
        /// </summary>
        private bool isGameAlreadyBackgrounded;

        private SConf_InGameLevel ingameConfig;

        public static KaraokeGameplay Instance
        {
            get { return instance; }
        }

        public string VideoFileName
        {
            get { return this.songInformation.videoPath + ".mp4"; }
        }

        protected void Awake()
        {
            instance = this;
            
            this.ingameConfig = this.GetInitializedConfig<SConf_InGameLevel>();
            
            if (this.ingameConfig.showTutorial)
            {
                this.tutorialSoundCheering.playAutomatically = true;
                ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Karaoke::Tutorial");
            }

            // Subscribed here so the handlers are in place before Start begins loading the movie.
            this.moviePlayer.onMovieReadyEvent += new System.Action(OnMovieReady);
            this.moviePlayer.onMovieUpdateEvent += new System.Action<float>(OnMovieUpdate);
            this.countdownController.OnCountdownFinish += new System.Action(StartGame);
        }

        protected void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // The button stays disabled until Update actually starts the movie.
            this.pauseButton.IsEnabled = false;

            // The difficulty enum's integer value becomes the index into the difficulty offset
            // table.
            this.difficultyController.difficultyLevel = (int) ingameConfig.difficulty;

            int songIndex = ingameConfig.songIndex;

            // With three songs, indexes 0 to 2 select from the list. An index of -1 or 3 falls
            // back to the song chosen in the editor.
            if (0 <= songIndex && songIndex < songData.SongList.Count)
            {
                this.songInformation = songData.SongList[ingameConfig.songIndex];
                this.song = songInformation.song;
            }
            else
            {
                Debug.Log("The karaoke system uses default song name from Unity editor.");
                this.songInformation = songData.GetSongData(this.song);
            }

            this.karaokeData = this.karaokeDataObject.GetKaraokeDataBySong(this.song);
            Debug.Log("Song name = " + this.songInformation.name);

            // songInformation and karaokeData must already be set at this point, because these
            // calls read resource paths from songInformation.
            SetPitchAndLyricDatas();
            LoadAudio();
            LoadAndPlayMovie();

            ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Karaoke::#" + songInformation.name + "_" + ingameConfig.songIndex + "/" + ingameConfig.difficulty.ToString() + "/Luanch");
        }

        protected void Update()
        {
            // While paused, neither the start step nor the end-of-song check runs.
            if (isGameStarted && !isGamePause)
            {
                if (isMovieReady && !isMovieStarted)
                {
                    Debug.Log("Start Game");

                    isMovieStarted = true;
                    // Resetting this means the music begins only when OnMovieUpdate sees the movie
                    // time reach the audio delay.
                    isAudioStarted = false;
                    PlayMovie();
                    
                    StartMicrophone();

                    this.pauseButton.IsEnabled = true;
                }

                // Requiring isAudioStarted keeps the silent stretch before the music starts from
                // ending the round. A paused AudioSource also reports not playing, which is why
                // this check sits inside the not-paused branch.
                if (isAudioStarted && !musicSource.isPlaying)
                {
                    StopGame();
                    LoadScoreScreen();
                }
            }
        }

        public void StartGame()
        {
            isGameStarted = true;
            isGamePause = false;
        }

        public void StopGame()
        {
            Debug.Log("Stop Game");
            // With both flags cleared, Update does nothing further, and PauseGame, ContinueGame
            // and the pause button ignore input.
            isGameStarted = false;
            isGamePause = false;
            
            StopMovie();
            StopMicrophone();
            StopAudio();
        }

        public void CancelGame()
        {
            StopGame();
            SceneLoadingManager.Instance.LoadNextScene("Level select karaoke");
        }

        public void ContinueGame()
        {
            if (this.isGameStarted)
            {
                this.isGamePause = false;
                ResumeMovie();
                ResumeAudio();
            }
        }

        public void PauseGame()
        {
            if (this.isGameStarted)
            {
                this.isGamePause = true;
                PauseMovie();
                PauseAudio();
            }
        }

        /// <summary>
        /// Toggles between pause and resume, but only after the countdown has finished and
        /// StartGame has run.
        /// </summary>
        public void OnClickPauseButton()
        {
            if (this.isGameStarted)
            {
                if (this.isGamePause)
                {
                    ContinueGame();
                }
                else
                {
                    PauseGame();
                }
            }
        }

        private void SetPitchAndLyricDatas()
        {
            // A missing resource leaves textAsset null, and the next line then throws. The pitch
            // and lyric lists are both parsed from this same CSV grid.
            TextAsset textAsset = (Resources.Load(this.songInformation.pitchDatabasePath) as TextAsset);
            string[,] csvGrid = CSVReader.SplitCsvGrid(textAsset.text);

            System.Collections.Generic.List<ralnelin.template.PitchData> pitchDatas = ralnelin.util.PitchHelper.GetPitchDatas(csvGrid);
            // The same list object goes to both the pitch display and the recognizer.
            pitchController.SetPitchDatas(pitchDatas);
            pitchRecognizer.SetPitchDatas(pitchDatas);

            System.Collections.Generic.List<LyricData> lyricDatas = LyricHelper.GetLyricDatas(csvGrid);
            lyricController.SetLyricDatas(lyricDatas);
        }

        private void LoadAndPlayMovie()
        {
            moviePlayer.LoadMovie(VideoFileName);
        }

        private void OnMovieReady()
        {
            Debug.Log("Movie is ready.");
            // Clearing isMovieStarted lets Update run its start step once the countdown, started
            // here, calls StartGame.
            isMovieReady = true;
            isMovieStarted = false;
            countdownController.Play();
        }

        private void OnMovieUpdate(float movieTime)
        {
            // This is a one-time trigger. With an audioDelayTime of 1.5, the first update
            // reporting 1.5 or more plays the music, and later updates skip it.
            if (!isAudioStarted && movieTime >= karaokeData.audioDelayTime)
            {
                isAudioStarted = true;
                PlayAudio();
            }
        }

        private void PlayMovie()
        {
            Debug.Log("Play Movie");
            this.moviePlayer.PlayMovie(VideoFileName);
        }

        private void StopMovie()
        {
            Debug.Log("Stop Movie");
            moviePlayer.StopMovie();
        }

        System.Collections.IEnumerator DelayPauseMovie(float delay)
        {
            yield return new WaitForSeconds(delay);
            PauseMovie();
        }
        
        private void PauseMovie()
        {
            Debug.Log("Pause Movie");
            moviePlayer.PauseMovie();
        }

        private void ResumeMovie()
        {
            Debug.Log("Resume Movie");
            moviePlayer.ResumeMovie();
        }

        private void LoadAudio()
        {
            musicSource.clip = Resources.Load(this.songInformation.songPath) as AudioClip;
        }

        private void PlayAudio()
        {
            this.musicSource.Play();
        }

        private void StopAudio()
        {
            this.musicSource.Stop();
        }

        private void PauseAudio()
        {
            this.musicSource.Pause();
        }

        private void ResumeAudio()
        {
            // Before the music delay is reached, OnMovieUpdate starts the music itself.
            if (this.isAudioStarted) this.musicSource.Play();
        }

        private void StartMicrophone()
        {
            // The recording length is the clip length rounded to whole seconds, so 183.6 s becomes
            // 184. LoadAudio must have set the clip first, which Start does.
            int microphoneTime = Mathf.RoundToInt(this.musicSource.clip.length);
            MicrophoneController.Instance.StartRecord(microphoneTime);
        }

        private void StopMicrophone()
        {
            MicrophoneController.Instance.StopRecord();

        }

        private void SaveScoreScreenConfig()
        {
            SConf_ScoreScreen scoreConfig = new SConf_ScoreScreen();
            scoreConfig.InitialCleanConfig();

            scoreConfig.gameType = GAMETYPE.KARAOKE;

            scoreConfig.result_miss = this.scoreController.MissingWordResultCount;
            scoreConfig.result_good = this.scoreController.GoodWordResultCount;
            scoreConfig.result_great = this.scoreController.GreatWordResultCount;
            // Perfect words count 1, great 0.75 and good 0.5, divided by the word count. With 10
            // words, 6 perfect, 2 great and 2 good: (6 + 1.5 + 1) / 10 × 100 = 85.
            scoreConfig.result_percent = Mathf.RoundToInt((this.scoreController.PerfectWordResultCount + this.scoreController.GreatWordResultCount * 0.75f + this.scoreController.GoodWordResultCount * 0.5f) / this.pitchRecognizer.WordCount * 100f);
            scoreConfig.result_perfect = this.scoreController.PerfectWordResultCount;
            scoreConfig.result_score = this.scoreController.Score;

            scoreConfig.songIndex = ingameConfig.songIndex;
            scoreConfig.difficulty = ingameConfig.difficulty;
            // Coins are the score divided by 10 and rounded up, so a score of 123 becomes 12.3 and
            // then 13.
            scoreConfig.result_coin = Mathf.CeilToInt(scoreConfig.result_score / 10f);

            // Passes whatever clip microphoneSource holds at this moment.
            scoreConfig.karaokeRecordClip = this.microphoneSource.clip;

            if (this.isGameAlreadyBackgrounded)
            {
                // The field is only ever set to false here. Otherwise the value left by
                // InitialCleanConfig stands.
                scoreConfig.isPlayedUtilFinishGame = false;
            }

            SceneLoadingManager.Instance.SetSceneConfig(scoreConfig);
        }

        private void LoadScoreScreen()
        {
            SaveScoreScreenConfig();
            SceneLoadingManager.Instance.LoadNextScene("Score");
        }

        /// <summary>
        /// Pausing only sets flags; the movie and music are not paused here. Because the
        /// backgrounded flag is set on the way out, every return after a pause ends the round and
        /// opens the score screen.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                this.isGamePause = true;
                this.isGameAlreadyBackgrounded = true;
            }
            else
            {
                this.isGamePause = false;

                if (this.isGameAlreadyBackgrounded)
                {
                    StopGame();
                    LoadScoreScreen();
                }
            }
        }
    }
}
