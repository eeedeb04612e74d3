/*
 * Runs one rhythm-game scene: it pools note sprites, hit effects and floating texts, then each
 * frame moves note sprites along a timeline from the song player's current time and steps a focus
 * index through the song's note list. Input from the recognizer is matched against the focused
 * note. A hit inside condition.NoteCheckingOffset is graded by timing, scored from a table scaled
 * by a chain multiplier, counted into the score-screen config and announced through the public
 * events. A note fails on wrong input, when it drifts past the window, or when the finger lifts
 * during a hold. When the song player raises OnStop, the totals become a percent and a coin count
 * and the Score scene is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ralnelin;
using ralnelin.data;
using ralnelin.ui;

public class RhythmGameplay : SceneState
{
	/// <summary>
	/// Hit-effect pools. ToggleFX maps Perfect to FXPerfect, Good to FXGreat and Okay to FXGood;
	/// FXChain replaces all three once the chain is long enough.
	/// </summary>
	private const string POOLNAME_FX_PERFECT = "FXPerfect";
	private const string POOLNAME_FX_GREAT = "FXGreat";
	private const string POOLNAME_FX_GOOD = "FXGood";
	private const string POOLNAME_FX_CHAIN = "FXChain";

	/// <summary>
	/// One pool per note type, chosen by SpawnPoolByType.
	/// </summary>
	private const string POOLNAME_NOTE_TAP = "NOTE_TAP";
	private const string POOLNAME_NOTE_DOUBLETAB = "NOTE_DOUBLETAB";
	private const string POOLNAME_NOTE_HOLDSTART = "NOTE_HOLDSTART";
	private const string POOLNAME_NOTE_HOLDEND = "NOTE_HOLDEND";
	private const string POOLNAME_NOTE_SWIPEUP = "NOTE_SWIPEUP";
	private const string POOLNAME_NOTE_SWIPEDOWN = "NOTE_SWIPEDOWN";

	private const string POOLNAME_RESULTTEXT = "POOLNAME_RESULTTEXT";
	private const string POOLNAME_CHAINTEXT = "POOLNAME_CHAINTEXT";

	private const float fireworksCenterHeight = 15f;
	private const float fireworksSpawnRadius = 20f;
	/// <summary>
	/// Also the upper clamp for the combo multiplicator in IncreaseChainCombo.
	/// </summary>
	private const int amountOfFireworks = 6;

	/// <summary>
	/// Cached by the Instance getter on first use.
	/// </summary>
	private static RhythmGameplay instance = null;

	/// <summary>
	/// Awake weights each position by 0.25, so the sum is their mean when there are four.
	/// IncreaseChainCombo starts heart effects on these entries from index 0 up.
	/// </summary>
	public GameObject[] girls;
	public SongData songNameData;
	public RhythmSongPlayer songPlayer = null;
	public RhythmInputReconizer inputReconizer = null;

	public Transform timelineRoot = null;
	public UILWFObject timelineCurrentBar = null;

	public UISprite spriteResource_Tap = null;
	public UISprite spriteResource_TapTwo = null;
	public UISprite spriteResource_SwipeUp = null;
	public UISprite spriteResource_SwipeDown = null;
	public UISprite spriteResource_HoldStart = null;
	public UISprite spriteResource_Hold = null;
	public UISprite spriteResource_HoldEnd = null;

	public UILWFObject lwfResource_Perfect = null;
	public UILWFObject lwfResource_Great = null;
	public UILWFObject lwfResource_Good = null;
	public UILWFObject lwfResource_Chain = null;

	public UILabel label_SongName = null;
	public UILabel label_Artist = null;

	public ResultText prefabResource_ResultText = null;
	public ChainText prefabResource_ChainText = null;

	public CountDownController countdownController = null;
	public ralnelin.Common.NGUI.UIAnimatedButton pauseButton = null;

	/// <summary>
	/// When set, Start calls Play at once instead of waiting for the countdown.
	/// </summary>
	public bool autoPlay = false;

	public ParticleSystem fireworks = null;
	public ParticleSystem aura = null;

	public AudioSource cheering = null;

	/// <summary>
	/// Shown each time the chain reaches a multiple of comboInterval, hidden when the chain is
	/// cleared.
	/// </summary>
	public UILWFObject yelloGlowLine = null;

	/// <summary>
	/// One slot per song note, in the same order as songPlayer.Song.Notes. A slot stays null until
	/// the note comes within the visible time window.
	/// </summary>
	private List<UISprite> noteObjects = null;
	/// <summary>
	/// One stretched bar per HoldEnd note, in song order, so bar k belongs to the k-th HoldEnd.
	/// </summary>
	private List<UISprite> holdObjects = new List<UISprite>();

	/// <summary>
	/// Added straight to every note's x position by UpdateNotesPosition.
	/// </summary>
	private float audioDelay = 0;
	/// <summary>
	/// Index of the next note to judge. Each judged note advances it by one; a missed HoldStart
	/// advances it by two, so its HoldEnd is skipped too.
	/// </summary>
	private int currentFocusNoteIndex = 0;
	/// <summary>
	/// Recomputed every frame by UpdateHoldIndex and used to pick the bar in holdObjects.
	/// </summary>
	private int currentHoldIndex = 0;
	/// <summary>
	/// Every 15th consecutive hit triggers the aura, cheering and glow line.
	/// </summary>
	private int comboInterval = 15;
	/// <summary>
	/// Step between chain-multiplier thresholds; it is also the chain length from which the chain
	/// effect and ChainText appear.
	/// </summary>
	private int multiplierInterval = 5;
	private float chainTextOffset = -400f;

	private RhythmGameplayCondition condition = null;

	public event System.Action<RhythmResult> OnReturnResult;
	public event System.Action<float> OnReturnScore;
	public event System.Action<float> OnChainMultiplierChange;
	public event System.Action OnNoteSuccess;
	public event System.Action OnNoteFail;
	public event System.Action OnCorrectInput;
	/// <summary>
	/// Input type, then result, then three point values; CheckForScore picks one by its difficulty
	/// argument.
	/// </summary>
	private Dictionary<RhythmInputReconizer.RhythmInputType, Dictionary<RhythmResult, int[]>> scoreDB = null;
	/// <summary>
	/// Maps chain thresholds to multipliers. GetMultiplier stops at the first key above the chain,
	/// so it relies on reading the keys in the ascending order they were added.
	/// </summary>
	private Dictionary<int, float> chainMultiplierDB = null;
	private int currentChainCombo = 0;
	/// <summary>
	/// Last multiplier reported through OnChainMultiplierChange. It starts at 0, so the first
	/// scored hit always fires the event.
	/// </summary>
	private float currentMultiplier = 0;

	private SConf_InGameLevel ingameConf = null;
	private SConf_ScoreScreen scoreScreenConf = null;

	/// <summary>
	/// While true, both input handlers return early. Pause and EnableInputCheck/DisableInputCheck
	/// set it.
	/// </summary>
	private bool bIsDisableInputCheck = false;
	/// <summary>
	/// While true, ToggleNote_MissedOrDisabled does nothing, so a late note is neither failed nor
	/// passed and stays focused.
	/// </summary>
	private bool bIsIgnoreFailCheck = false;
	private bool bIsPause = false;

	/// <summary>
	/// Awake sets it to the girls' averaged position, places the aura there, then raises it by
	/// fireworksCenterHeight as the fireworks centre.
	/// </summary>
	private Vector3 girlsCenterPoint = Vector3.zero;

	/// <summary>
	/// Looks the component up in the scene on first access and caches it.
	/// </summary>
	public static RhythmGameplay Instance
	{
		get
		{
			if(instance == null)
			{
				instance = GameObject.FindObjectOfType<RhythmGameplay>();
			}
			return instance;
		}
	}
	/// <summary>
	/// Links the countdown callback and finds the song player and input recognizer, creating a
	/// recognizer if none exists. It then builds and primes the effect pools, reads the level
	/// config, seeds the score-screen config and builds the score and multiplier tables that Start
	/// and the judging code read.
	/// </summary>
	void Awake()
	{
		countdownController.OnCountdownFinish = OnCountdownFinish;
		condition = new RhythmGameplayCondition();
		if(songPlayer == null)
		{
			songPlayer = (RhythmSongPlayer)GameObject.FindObjectOfType(typeof(RhythmSongPlayer));
			if(songPlayer == null)
			{
				Debug.Log("Error : There's no required rhythmSongPlayer class in the scene.");
				Destroy(this);
			}	
		}
		if(inputReconizer == null)
		{
			inputReconizer = (RhythmInputReconizer)GameObject.FindObjectOfType(typeof(RhythmInputReconizer));
			if(inputReconizer == null)
			{
				inputReconizer = new GameObject("[_RhythmInputReconizer]").AddComponent<RhythmInputReconizer>();
			}
		}
		// Each effect pool starts with three instances parented under timelineRoot.
		RhythmPool.Instance.CreatePool<UILWFObject>(POOLNAME_FX_PERFECT, lwfResource_Perfect, 3, timelineRoot);
		RhythmPool.Instance.CreatePool<UILWFObject>(POOLNAME_FX_GREAT, lwfResource_Great, 3, timelineRoot);
		RhythmPool.Instance.CreatePool<UILWFObject>(POOLNAME_FX_GOOD, lwfResource_Good, 3, timelineRoot);
		RhythmPool.Instance.CreatePool<UILWFObject>(POOLNAME_FX_CHAIN, lwfResource_Chain, 3, timelineRoot);
		// Spawns three of each effect at unit scale and plays its animation once from frame 0, so
		// every pool has been used before the song begins.
		for (int i = 0; i < 3; i++) 
		{
			UILWFObject fx = RhythmPool.Instance.SpawnPool<UILWFObject>(POOLNAME_FX_PERFECT);
			if(fx.lwfObject != null)
			{
				fx.lwfObject.GotoAndPlayMovie("animation", 0, false);
				fx.transform.localScale = Vector3.one;
			}
			fx = RhythmPool.Instance.SpawnPool<UILWFObject>(POOLNAME_FX_GREAT);
			if(fx.lwfObject != null)
			{
				fx.lwfObject.GotoAndPlayMovie("animation", 0, false);
				fx.transform.localScale = Vector3.one;
			}
			fx = RhythmPool.Instance.SpawnPool<UILWFObject>(POOLNAME_FX_GOOD);
			if(fx.lwfObject != null)
			{
				fx.lwfObject.GotoAndPlayMovie("animation", 0, false);
				fx.transform.localScale = Vector3.one;
			}
			fx = RhythmPool.Instance.SpawnPool<UILWFObject>(POOLNAME_FX_CHAIN);
			if(fx.lwfObject != null)
			{
				fx.lwfObject.GotoAndPlayMovie("animation", 0, false);
				fx.transform.localScale = Vector3.one;
			}
		}
		// The difficulty and song index come from the level config handed to this scene and are
		// copied into the config passed on to the Score scene.
		ingameConf = this.GetInitializedConfig<SConf_InGameLevel>();
		scoreScreenConf = new SConf_ScoreScreen();
		scoreScreenConf.InitialCleanConfig();
		scoreScreenConf.gameType = GAMETYPE.RHYTHM;
		scoreScreenConf.difficulty = ingameConf.difficulty;
		scoreScreenConf.songIndex = ingameConf.songIndex;
		for (int i = 0; i < girls.Length; i++) 
		{
			girlsCenterPoint += girls[i].transform.position * 0.25f;
		}
		aura.transform.position = girlsCenterPoint;
		girlsCenterPoint += Vector3.up * fireworksCenterHeight;
		SetupScoreConfig();
		SetupChainMultiplierConfig();
	}
	/// <summary>
	/// Subscribes to input and song-stop events and keeps the screen awake. It keeps the pause
	/// button off until the countdown ends, creates the note and text pools, and gives noteObjects
	/// one null slot per note. It then builds the hold bars and draws the first frame of notes.
	/// </summary>
	void Start()
	{
		inputReconizer.OnToggleAction += OnToggleAction;
		inputReconizer.OnToggleState += OnToggleActionState;
		songPlayer.OnStop += StopGame;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		pauseButton.IsEnabled = false;
		RhythmPool.Instance.CreatePool<UISprite>(POOLNAME_NOTE_TAP, GetObjectByType(RhythmNote.NoteType.Tap), 10, timelineRoot);
		RhythmPool.Instance.CreatePool<UISprite>(POOLNAME_NOTE_DOUBLETAB, GetObjectByType(RhythmNote.NoteType.TwoFingerTap), 5, timelineRoot);
		RhythmPool.Instance.CreatePool<UISprite>(POOLNAME_NOTE_HOLDSTART, GetObjectByType(RhythmNote.NoteType.HoldStart), 3, timelineRoot);
		RhythmPool.Instance.CreatePool<UISprite>(POOLNAME_NOTE_HOLDEND, GetObjectByType(RhythmNote.NoteType.HoldEnd), 3, timelineRoot);
		RhythmPool.Instance.CreatePool<UISprite>(POOLNAME_NOTE_SWIPEUP, GetObjectByType(RhythmNote.NoteType.SwipeUp), 4, timelineRoot);
		RhythmPool.Instance.CreatePool<UISprite>(POOLNAME_NOTE_SWIPEDOWN, GetObjectByType(RhythmNote.NoteType.SwipDown), 4, timelineRoot);
		RhythmPool.Instance.CreatePool<ResultText>(POOLNAME_RESULTTEXT, prefabResource_ResultText, 5, timelineRoot);
		RhythmPool.Instance.CreatePool<ChainText>(POOLNAME_CHAINTEXT, prefabResource_ChainText, 5, timelineRoot);
		// Filled with nulls so that slot i always matches note i.
		noteObjects = new List<UISprite>(songPlayer.Song.Notes.Count);
		for (int i = 0; i < songPlayer.Song.Notes.Count; i++) 
		{
			noteObjects.Add(null);
		}
		AddHoldInBetween();
		if(autoPlay == true)
		{
			Play();
		}
		// A songIndex of -1 means there is no entry to read a name from.
		if(label_SongName != null && songNameData != null && ingameConf.songIndex != -1)
		{
			label_SongName.text = songNameData.SongList[ingameConf.songIndex].name;
		}
		if(label_Artist != null)
		{
			label_Artist.text = songPlayer.Song.SongArtist;
		}
		// Forced because the song is not playing yet, and UpdateNotesPosition skips unforced calls
		// in that case.
		UpdateNotesPosition(true);
		yelloGlowLine.gameObject.SetActive(false);
		
		// The page string is built from the song name (empty when it can't be looked up), the song
		// index and the difficulty.
		ATInternetManager.Instance.SetPage(string.Concat("Autres_applis::RalneLin::Dance::#", (songNameData != null && ingameConf.songIndex != -1) ? songNameData.SongList[ingameConf.songIndex].name : string.Empty, "_", ingameConf.songIndex, "/", ingameConf.difficulty.ToString(), "/Luanch"));		
	}
	/// <summary>
	/// Called by the countdown. Starting playback here is what lets UpdateNotesPosition begin
	/// moving notes.
	/// </summary>
	void OnCountdownFinish()
	{
		Play();
		pauseButton.IsEnabled = true;
	}
	public void Play()
	{
		songPlayer.Play();
	}
	/// <summary>
	/// Maps touch states to input types: TouchDown becomes Tap, TouchUp becomes HoldEnd and a
	/// two-finger touch becomes TwoFingerTap. Touches over an NGUI object (UICamera.hoveredObject)
	/// are ignored, so pressing a button such as pause does not judge a note.
	/// </summary>
	void OnToggleActionState(RhythmInputReconizer.RhythmInputState inputState)
	{
		if(bIsDisableInputCheck == true)
		{
			return;
		}
		if(UICamera.hoveredObject != null)
		{
			return;
		}
		if(inputState == RhythmInputReconizer.RhythmInputState.TouchDown)
		{
			CheckNoteAndScore(RhythmInputReconizer.RhythmInputType.Tap);
		}
		else if(inputState == RhythmInputReconizer.RhythmInputState.TouchUp)
		{
			CheckNoteAndScore(RhythmInputReconizer.RhythmInputType.HoldEnd);
		}
		else if(inputState == RhythmInputReconizer.RhythmInputState.TouchDown_TwoFinger)
		{
			CheckNoteAndScore(RhythmInputReconizer.RhythmInputType.TwoFingerTap);
		}
	}
	/// <summary>
	/// Only swipes are judged here; taps and lifts arrive through OnToggleActionState.
	/// </summary>
	void OnToggleAction(RhythmInputReconizer.RhythmInputType inputType)
	{
		if(bIsDisableInputCheck == true)
		{
			return;
		}
		if(UICamera.hoveredObject != null)
		{
			return;
		}
		if(inputType == RhythmInputReconizer.RhythmInputType.SwipeDown || inputType == RhythmInputReconizer.RhythmInputType.SwipeUp)
		{
			CheckNoteAndScore(inputType);
		}
	}
	/// <summary>
	/// Judges the focused note against one input. Input outside the window is ignored. For example,
	/// with an offset of 0.2, a note at 10.0 and input at 10.05, detectRange is 0.05 and judging
	/// goes ahead. CheckInputCorrection returns 1 for a hit, -1 for a wrong input, and 0 to leave
	/// the note focused with no effect.
	/// </summary>
	void CheckNoteAndScore(RhythmInputReconizer.RhythmInputType inputType)
	{
		// Every note has already been judged.
		if(currentFocusNoteIndex > songPlayer.Song.Notes.Count - 1)
		{
			return;
		}
		float detectRange = Mathf.Abs(songPlayer.Song.Notes[currentFocusNoteIndex].Time - songPlayer.GetCurrentTime());
		if(detectRange < condition.NoteCheckingOffset)
		{
			float score = 0;
			RhythmResult result = RhythmResult.Missed;
			int checkResult = CheckInputCorrection(inputType, songPlayer.Song.Notes[currentFocusNoteIndex].Type);
			if(checkResult == -1)
			{
				Debug.Log(inputType + " // " + songPlayer.Song.Notes[currentFocusNoteIndex].Type);
			}
			// The chain is updated before scoring, so the multiplier already counts this hit.
			if(checkResult == 1)
			{
				ToggleNote_Success(currentFocusNoteIndex);
				result = CheckForResult(detectRange);
				CheckChainCombo(result);
				score = CheckForScore(inputType, result);
				ActionReturnResult(result);
				ActionReturnScore(score);
				timelineCurrentBar.lwfObject.GotoAndPlayMovie("animation", "Blink", false);
				ToggleFX(result);
			}
			else if(checkResult == -1)
			{
				ToggleNote_MissedOrDisabled(currentFocusNoteIndex);
				result = CheckForResult(detectRange, false);
				CheckChainCombo(result);
				score = CheckForScore(inputType, result);
				ActionReturnResult(result);
				ActionReturnScore(score);
			}
		}
	}
	/// <summary>
	/// Walks the thresholds in ascending order and keeps the value of the last key not above the
	/// chain. With multiplierInterval 5, a chain of 12 passes keys 0, 5 and 10 and returns 2, and a
	/// chain of 0 returns 1. It returns 0 only if the table is empty.
	/// </summary>
	float GetMultiplier(int chainAmount)
	{
		float multiplier = 0;
		foreach(KeyValuePair<int, float> item in chainMultiplierDB)
		{
			if(chainAmount >= item.Key)
			{
				multiplier = item.Value;
			}
			else
			{
				break;
			}
		}
		return multiplier;
	}
	/// <summary>
	/// Perfect and Good extend the chain; Okay and Missed reset it.
	/// </summary>
	void CheckChainCombo(RhythmResult result)
	{
		if(result == RhythmResult.Perfect || result == RhythmResult.Good)
		{
			IncreaseChainCombo();
		}
		else
		{
			ClearChainCombo();
		}
	}
	/// <summary>
	/// At each multiple of comboInterval the glow line, aura and cheering start. ComboMultiplicator
	/// is combo/15 clamped to 1–6. At 30 it is 2, which starts fireworks. At 45 it is 3, but the
	/// heart loop runs i from 3 to 2 and does nothing. At 60 it is 4 and girls[0] plays hearts; at
	/// 90 or more it is 6 and girls[0] to girls[2] do.
	/// </summary>
	void IncreaseChainCombo()
	{
		currentChainCombo++;
		if(currentChainCombo % comboInterval == 0)
		{
			yelloGlowLine.gameObject.SetActive(true);
			int ComboMultiplicator = Mathf.Clamp(currentChainCombo/comboInterval, 1, amountOfFireworks);
			Debug.Log(ComboMultiplicator);
			aura.Play();
			cheering.Play();

			if(ComboMultiplicator > 1)
			{
				StartCoroutine(ExecuteFireworks());
			}
			if(ComboMultiplicator > 2)
			{
				for (int i = 3; i <= ComboMultiplicator-1; i++) 
				{
					StartCoroutine(girls[i-3].GetComponent<RhythmCharacterController>().ExecuteHearts());
				}
			}
			
		}
	}
	/// <summary>
	/// Reports the multiplier for a zero chain (1) but leaves currentMultiplier as it was, so the
	/// next scored hit compares against the value from before the reset.
	/// </summary>
	void ClearChainCombo()
	{
		currentChainCombo = 0;
		yelloGlowLine.gameObject.SetActive(false);
		ActionChainMultiplierChange(GetMultiplier(currentChainCombo));
	}
	/// <summary>
	/// Raised by the song player's OnStop. Percent weights perfect by 1, great by .75 and good by
	/// .5 over all notes, truncated. For example, 100 notes with 80/10/4 gives 89.5, then 89. Coins
	/// are score/10 rounded up, so 245 gives 25. The flag is written only when exactly one note was
	/// not counted as a hit.
	/// </summary>
	public void StopGame()
	{
		Debug.Log ("Stop");
		Clear();
		scoreScreenConf.result_percent = (int)(((scoreScreenConf.result_perfect + scoreScreenConf.result_great*.75f + scoreScreenConf.result_good*.50f)/songPlayer.Song.Notes.Count)*100);
		scoreScreenConf.result_coin = Mathf.CeilToInt((float)scoreScreenConf.result_score/10f);
		int missedCount = songPlayer.Song.Notes.Count - (scoreScreenConf.result_perfect + scoreScreenConf.result_great + scoreScreenConf.result_good);
		if(missedCount == 1)
		{
			PlayerPrefs.SetInt("TEMP_MISS_ONE_NOTE", missedCount == 1 ? 1 : 0);
		}
		SceneLoadingManager.Instance.SetSceneConfig(scoreScreenConf);
		SceneLoadingManager.Instance.LoadNextScene("Score");
	}
	/// <summary>
	/// Leaves for level select without writing any results.
	/// </summary>
	public void CancelGame()
	{
		SceneLoadingManager.Instance.LoadNextScene("Level select rhythm");
	}
	/// <summary>
	/// Returns 1 when the input matches the note, 0 when the input neither hits nor fails it, and
	/// -1 when it fails the note. A lift (HoldEnd) is neutral for every note except HoldEnd. A
	/// plain Tap is neutral for two-finger and swipe notes, and it counts as a hit on a HoldStart.
	/// A HoldEnd note accepts only a lift and fails on anything else. Unlisted note types return 0.
	/// </summary>
	int CheckInputCorrection(RhythmInputReconizer.RhythmInputType inputType, RhythmNote.NoteType noteType)
	{
		int result = 0;
		switch(noteType)
		{
		case RhythmNote.NoteType.Tap:
			if(inputType == RhythmInputReconizer.RhythmInputType.Tap)
			{
				result = 1;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.HoldEnd)
			{
				result = 0;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.HoldEnd)
			{
				result = 0;
			}
			else
			{
				result = -1;
			}
			break;
		case RhythmNote.NoteType.TwoFingerTap:
			if(inputType == RhythmInputReconizer.RhythmInputType.TwoFingerTap)
			{
				result = 1;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.Tap)
			{
				result = 0;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.HoldEnd)
			{
				result = 0;
			}
			else
			{
				result = -1;
			}
			break;
		case RhythmNote.NoteType.SwipeUp:
			if(inputType == RhythmInputReconizer.RhythmInputType.SwipeUp)
			{
				result = 1;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.Tap)
			{
				result = 0;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.HoldEnd)
			{
				result = 0;
			}
			else
			{
				result = -1;
			}
			break;
		case RhythmNote.NoteType.SwipDown:
			if(inputType == RhythmInputReconizer.RhythmInputType.SwipeDown)
			{
				result = 1;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.Tap)
			{
				result = 0;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.HoldEnd)
			{
				result = 0;
			}
			else
			{
				result = -1;
			}
			break;
		case RhythmNote.NoteType.HoldStart:
			if(inputType == RhythmInputReconizer.RhythmInputType.HoldStart)
			{
				result = 1;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.Tap)
			{
				result = 1;
			}
			else if(inputType == RhythmInputReconizer.RhythmInputType.HoldEnd)
			{
				result = 0;
			}
			else
			{
				result = -1;
			}
			break;
		case RhythmNote.NoteType.HoldEnd:
			if(inputType == RhythmInputReconizer.RhythmInputType.HoldEnd)
			{
				result = 1;
			}
			else
			{
				result = -1;
			}
			break;
		}
		return result;
	}
	/// <summary>
	/// Drives all per-frame note movement and judging.
	/// </summary>
	void Update()
	{
		UpdateNotes();
	}
	/// <summary>
	/// Picks the effect pool by grade. Once the chain reaches multiplierInterval, the chain effect
	/// is used instead and a ChainText with the chain count is spawned chainTextOffset below the
	/// bar. Missed spawns nothing.
	/// </summary>
	void ToggleFX(RhythmResult scoreResult)
	{
		if(scoreResult == RhythmResult.Missed)
		{
			return;
		}
		string POOLNAME = string.Empty;
		switch(scoreResult)
		{
		case RhythmResult.Perfect:
			POOLNAME = POOLNAME_FX_PERFECT;
			break;
		case RhythmResult.Good:
			POOLNAME = POOLNAME_FX_GREAT;
			break;
		case RhythmResult.Okay:
			POOLNAME = POOLNAME_FX_GOOD;
			break;
		}
		if(currentChainCombo >= multiplierInterval)
		{
			POOLNAME = POOLNAME_FX_CHAIN;
			ChainText chainTextObj = RhythmPool.Instance.SpawnPool<ChainText>(POOLNAME_CHAINTEXT);
			chainTextObj.SetText(currentChainCombo);
			chainTextObj.BIsUsePool = true;
			chainTextObj.Reset();
			chainTextObj.transform.localPosition = new Vector3(0, timelineCurrentBar.cachedTransform.localPosition.y+chainTextOffset, 0);
			chainTextObj.transform.localScale = Vector3.one;
		}
		UILWFObject fx = RhythmPool.Instance.SpawnPool<UILWFObject>(POOLNAME);
		fx.cachedTransform.localPosition = timelineCurrentBar.cachedTransform.localPosition;
		fx.cachedTransform.localScale = Vector3.one;
		if(fx.lwfObject != null)
		{
			fx.lwfObject.GotoAndPlayMovie("animation", 0, false);
		}
	}
	void AddNotes()
	{

	}
	/// <summary>
	/// Creates one bar per HoldEnd, parked off screen at depth 10. Its x scale is the time from the
	/// previous note to the HoldEnd times SongSpeed. A start at 4.0, an end at 5.5 and a speed of
	/// 200 give 300. This assumes the note before each HoldEnd is its HoldStart.
	/// </summary>
	void AddHoldInBetween()
	{
		int holdIndex = -1;
		for (int i = 0; i < songPlayer.Song.Notes.Count; i++) 
		{		
			if(songPlayer.Song.Notes[i].Type == RhythmNote.NoteType.HoldEnd)
			{
				holdIndex++;
				UISprite clone = (UISprite)Object.Instantiate(spriteResource_Hold, new Vector3(-9999f, -9999f, -999f), Quaternion.identity);
				clone.cachedTransform.parent = timelineRoot;
				clone.MakePixelPerfect();
				clone.depth = 10;
				holdObjects.Add(clone);
				float distance = (songPlayer.Song.Notes[i].Time - songPlayer.Song.Notes[i-1].Time) * songPlayer.Song.SongSpeed;
				Vector3 cloneScale = new Vector3(distance, holdObjects[holdIndex].cachedTransform.localScale.y, holdObjects[holdIndex].cachedTransform.localScale.z);
				holdObjects[holdIndex].cachedTransform.localScale = cloneScale;
			}
		}
	} 
	/// <summary>
	/// Returns the prefab for a note type, or null for a type not listed.
	/// </summary>
	UISprite GetObjectByType(RhythmNote.NoteType noteType)
	{
		UISprite spriteResource = null;
		switch(noteType)
		{
		case RhythmNote.NoteType.Tap:
			spriteResource = spriteResource_Tap;
			break;
		case RhythmNote.NoteType.TwoFingerTap:
			spriteResource = spriteResource_TapTwo;
			break;
		case RhythmNote.NoteType.SwipeUp:
			spriteResource = spriteResource_SwipeUp;
			break;
		case RhythmNote.NoteType.SwipDown:
			spriteResource = spriteResource_SwipeDown;
			break;
		case RhythmNote.NoteType.HoldStart:
			spriteResource = spriteResource_HoldStart;
			break;
		case RhythmNote.NoteType.HoldEnd:
			spriteResource = spriteResource_HoldEnd;
			break;
		}
		return spriteResource;
	}
	/// <summary>
	/// Positions are set first so the hold bars can copy their HoldEnd sprites' positions. The
	/// focus miss check runs before UpdateHoldIndex, so the hold index and trail use this frame's
	/// focus.
	/// </summary>
	void UpdateNotes()
	{
		UpdateNotesPosition();
		UpdateNotesCurrentFocus();
		UpdateHoldIndex();
		UpdateHoldInBetween_Position();
		UpdateHoldTrail();
		CheckInBetweenHoldInput();
	}
	/// <summary>
	/// Resets colour because failed notes are greyed before they return to the pool. It parks the
	/// sprite at x 9999 until UpdateNotesPosition places it.
	/// </summary>
	UISprite SpawnPoolByType(RhythmNote.NoteType noteType)
	{
		string poolName = string.Empty;
		switch(noteType)
		{
		case RhythmNote.NoteType.Tap:
			poolName = POOLNAME_NOTE_TAP;
			break;
		case RhythmNote.NoteType.TwoFingerTap:
			poolName = POOLNAME_NOTE_DOUBLETAB;
			break;
		case RhythmNote.NoteType.HoldStart:
			poolName = POOLNAME_NOTE_HOLDSTART;
			break;
		case RhythmNote.NoteType.HoldEnd:
			poolName = POOLNAME_NOTE_HOLDEND;
			break;
		case RhythmNote.NoteType.SwipeUp:
			poolName = POOLNAME_NOTE_SWIPEUP;
			break;
		case RhythmNote.NoteType.SwipDown:
			poolName = POOLNAME_NOTE_SWIPEDOWN;
			break;
		}
		UISprite noteSprite = RhythmPool.Instance.SpawnPool<UISprite>(poolName);
		noteSprite.MakePixelPerfect();
		noteSprite.color = Color.white;
		noteSprite.cachedTransform.localPosition = new Vector3(9999f, 0, 0);
		return noteSprite;
	} 
	/// <summary>
	/// Does nothing while the song is not playing unless forced. A note due between 1 s in the past
	/// and 5 s ahead gets a sprite if it is at or after the focus. Its x is bar x + audioDelay +
	/// SongSpeed × (note time − now). For example, a bar at -300, speed 200 and a note 2 s ahead
	/// give 100. Sprites outside the window and behind the focus go back to the pool.
	/// </summary>
	void UpdateNotesPosition(bool forceUpdate = false)
	{
		if(forceUpdate == false && songPlayer.IsPlaying() == false)
		{
			return;
		}
		for (int i = 0; i < songPlayer.Song.Notes.Count; i++) 
		{
			if((songPlayer.Song.Notes[i].Time - songPlayer.GetCurrentTime()) < 5f && (songPlayer.Song.Notes[i].Time - songPlayer.GetCurrentTime()) > -1f)
			{
				if(noteObjects[i] == null && i >= currentFocusNoteIndex)
				{
					noteObjects[i] = SpawnPoolByType(songPlayer.Song.Notes[i].Type);
					// A HoldStart also spawns its HoldEnd at i+1, so the end sprite and its bar
					// exist even when the end is more than 5 s away.
					if(songPlayer.Song.Notes[i].Type == RhythmNote.NoteType.HoldStart)
					{
						noteObjects[i+1] = SpawnPoolByType(songPlayer.Song.Notes[i+1].Type);
					}
				}
				if(noteObjects[i] != null)
				{
					float objectPosX = timelineCurrentBar.cachedTransform.localPosition.x + audioDelay + (songPlayer.Song.SongSpeed * (songPlayer.Song.Notes[i].Time - songPlayer.GetCurrentTime()));
					noteObjects[i].cachedTransform.localPosition = new Vector3(objectPosX, 0, 0);
				}
			}
			else if(songPlayer.Song.Notes[i].Type == RhythmNote.NoteType.HoldEnd &&
			        ((songPlayer.Song.Notes[i].Time - songPlayer.GetCurrentTime()) > -1f))
			{
				if(noteObjects[i] != null)
				{
					float objectPosX = timelineCurrentBar.cachedTransform.localPosition.x + audioDelay + (songPlayer.Song.SongSpeed * (songPlayer.Song.Notes[i].Time - songPlayer.GetCurrentTime()));
					noteObjects[i].cachedTransform.localPosition = new Vector3(objectPosX, 0, 0);
				}
			}
			else if(noteObjects[i] != null && i < currentFocusNoteIndex)
			{
				RhythmPool.Instance.DespawnPool(noteObjects[i]);
				noteObjects[i] = null;
			}
		}
	}
	/// <summary>
	/// Fails the focused note once it is more than NoteCheckingOffset in the past without a judging
	/// input. At most one note fails per frame.
	/// </summary>
	void UpdateNotesCurrentFocus()
	{
		if(currentFocusNoteIndex > songPlayer.Song.Notes.Count - 1)
		{
			return;
		}
		if((songPlayer.Song.Notes[currentFocusNoteIndex].Time - songPlayer.GetCurrentTime()) < -condition.NoteCheckingOffset)
		{
			ToggleNote_MissedOrDisabled(currentFocusNoteIndex);
		}
	}
	/// <summary>
	/// Counts HoldStart notes up to and including the focus, starting from -1. When a HoldEnd is
	/// focused, the result is the index of its bar, as long as every HoldStart is followed by its
	/// HoldEnd.
	/// </summary>
	void UpdateHoldIndex()
	{
		currentHoldIndex = -1;
		for (int i = 0; i < songPlayer.Song.Notes.Count; i++) 
		{
			if(songPlayer.Song.Notes[i].Type == RhythmNote.NoteType.HoldStart)
			{
				currentHoldIndex++;
			}
			if(i == currentFocusNoteIndex)
			{
				break;
			}
		}
	}
	/// <summary>
	/// Bar k is moved to the sprite of the k-th HoldEnd; bars whose HoldEnd has no sprite keep
	/// their last position.
	/// </summary>
	void UpdateHoldInBetween_Position()
	{
		int holdIndex = -1;
		for (int i = 0; i < songPlayer.Song.Notes.Count; i++) 
		{
			if(songPlayer.Song.Notes[i].Type == RhythmNote.NoteType.HoldEnd)
			{
				holdIndex++;
				if(noteObjects[i] != null)
				{
					holdObjects[holdIndex].cachedTransform.localPosition = noteObjects[i].cachedTransform.localPosition;
				}
			}
		}
	}
	/// <summary>
	/// While a focused HoldEnd is held, shrinks its bar to the remaining share of the hold. With a
	/// start at 4, an end at 6 and the time at 5.5, the ratio is 0.25; at speed 200 the full length
	/// is 400 and the bar becomes 100. Once the ratio reaches 0 the last scale is kept.
	/// </summary>
	void UpdateHoldTrail()
	{
		if(currentFocusNoteIndex > songPlayer.Song.Notes.Count - 1)
		{
			return;
		}
		if(songPlayer.Song.Notes[currentFocusNoteIndex].Type == RhythmNote.NoteType.HoldEnd)
		{
			if(inputReconizer.IsHold == true)
			{
				float timeRatioUntilEnd = 1 - ((songPlayer.GetCurrentTime() - songPlayer.Song.Notes[currentFocusNoteIndex - 1].Time) / (songPlayer.Song.Notes[currentFocusNoteIndex].Time - songPlayer.Song.Notes[currentFocusNoteIndex - 1].Time));
				float distance = (songPlayer.Song.Notes[currentFocusNoteIndex].Time - songPlayer.Song.Notes[currentFocusNoteIndex - 1].Time) * songPlayer.Song.SongSpeed;
				if(timeRatioUntilEnd > 0)
				{
					holdObjects[currentHoldIndex].cachedTransform.localScale = new Vector3(distance * timeRatioUntilEnd, holdObjects[currentHoldIndex].cachedTransform.localScale.y, holdObjects[currentHoldIndex].cachedTransform.localScale.z);
				}
			}
		}
	}
	/// <summary>
	/// Fails the focused HoldEnd as soon as the recognizer no longer reports a hold, and stops the
	/// hold effect loop.
	/// </summary>
	void CheckInBetweenHoldInput()
	{
		if(currentFocusNoteIndex > songPlayer.Song.Notes.Count - 1)
		{
			return;
		}
		if(songPlayer.Song.Notes[currentFocusNoteIndex].Type == RhythmNote.NoteType.HoldEnd)
		{
			if(inputReconizer.IsHold == false)
			{
				ToggleNote_MissedOrDisabled(currentFocusNoteIndex);
				StopHoldLoopEffect();
			}
		}
	}
	/// <summary>
	/// Restarts the scale tween on the timeline bar.
	/// </summary>
	void ToggleTimelineBar()
	{
		timelineCurrentBar.GetComponent<TweenScale>().Reset();
		timelineCurrentBar.GetComponent<TweenScale>().Play(true);
	}
	/// <summary>
	/// Only the focus index is reset. StopGame's results come from the score-screen counters, which
	/// this leaves intact.
	/// </summary>
	void Clear()
	{
		currentFocusNoteIndex = 0;
	}
	void ReInit()
	{
		for (int i = 0; i < noteObjects.Count; i++) 
		{
			noteObjects[i].gameObject.SetActive(true);
			noteObjects[i].color = Color.white;
		}
	}
	/// <summary>
	/// Greys the note with RGB 81. For a HoldStart it also greys its HoldEnd at i+1 and the bar,
	/// then advances the focus twice to skip the pair. currentHoldIndex is raised from -1 to 0 for
	/// the case where it has not yet been computed. It then clears the chain and fires OnNoteFail.
	/// </summary>
	void ToggleNote_MissedOrDisabled(int noteIndex)
	{
		if(bIsIgnoreFailCheck == true)
		{
			return;
		}
		noteObjects[noteIndex].color = new Color32(81, 81, 81, 255);
		if(songPlayer.Song.Notes[noteIndex].Type == RhythmNote.NoteType.HoldStart)
		{
			noteObjects[noteIndex+1].color = new Color32(81, 81, 81, 255);
			if(currentHoldIndex == -1)
			{
				currentHoldIndex = 0;
			}
			holdObjects[currentHoldIndex].color = new Color32(81, 81, 81, 255);
			currentFocusNoteIndex++;
		}
		else if(songPlayer.Song.Notes[noteIndex].Type == RhythmNote.NoteType.HoldEnd)
		{
			holdObjects[currentHoldIndex].color = new Color32(81, 81, 81, 255);
			StopHoldLoopEffect();
		}
		currentFocusNoteIndex++;
		ClearChainCombo();
		ActionOnNoteFail();
	} 
	/// <summary>
	/// Returns the sprite to the pool. A HoldEnd hides its bar and stops the hold effect loop; a
	/// HoldStart starts it. Both events fire after the focus has moved on.
	/// </summary>
	void ToggleNote_Success(int noteIndex)
	{
		RhythmPool.Instance.DespawnPool(noteObjects[noteIndex]);
		noteObjects[noteIndex] = null;
		if(songPlayer.Song.Notes[noteIndex].Type == RhythmNote.NoteType.HoldEnd)
		{
			holdObjects[currentHoldIndex].gameObject.SetActive(false);
			StopHoldLoopEffect();
		}
		else if(songPlayer.Song.Notes[noteIndex].Type == RhythmNote.NoteType.HoldStart)
		{
			StartHoldLoopEffect();
		}
		currentFocusNoteIndex++;
		if(OnCorrectInput != null)
		{
			OnCorrectInput();
		}
		ActionOnNoteSuccess();
	}
	/// <summary>
	/// Started by name so that StopCoroutine with the same name can end it.
	/// </summary>
	void StartHoldLoopEffect()
	{
		StartCoroutine("LoopSpawnInBetweenHoldEffect");
	}
	void StopHoldLoopEffect()
	{
		StopCoroutine("LoopSpawnInBetweenHoldEffect");
	}
	/// <summary>
	/// Every 0.3 s while a hold is active, spawns an effect at the bar: the chain effect once the
	/// chain reaches multiplierInterval, otherwise the perfect effect. WaitForSeconds runs on
	/// scaled time, so the loop halts while Time.timeScale is 0.
	/// </summary>
	IEnumerator LoopSpawnInBetweenHoldEffect()
	{
		while(true)
		{
			yield return new WaitForSeconds(.3f);
			string selectedPool = string.Empty;
			if(currentChainCombo >= multiplierInterval)
			{
				selectedPool = POOLNAME_FX_CHAIN;
			}
			else
			{
				selectedPool = POOLNAME_FX_PERFECT;
			}
			UILWFObject fx = RhythmPool.Instance.SpawnPool<UILWFObject>(selectedPool);
			fx.cachedTransform.localPosition = timelineCurrentBar.cachedTransform.localPosition;
			fx.cachedTransform.localScale = Vector3.one;
			if(fx.lwfObject != null)
			{
				fx.lwfObject.GotoAndPlayMovie("animation", 0, false);
			}
		}
	}
	/// <summary>
	/// Added to x positions, so it is in timeline position units rather than seconds.
	/// </summary>
	public void SetAudioDelay(float delay)
	{
		audioDelay = delay;
	}
	/// <summary>
	/// Converts the timing error to a percent of the window and returns the first ScoreOffset entry
	/// whose threshold is above it. With an offset of 0.2 and an error of 0.05 the ratio is 25. If
	/// no threshold is above the ratio, or the note was wrong, the result is Missed.
	/// </summary>
	RhythmResult CheckForResult(float detectRange, bool isNoteCorrect=true)
	{
		if(isNoteCorrect == true)
		{
			float detectedRatio = (detectRange / condition.NoteCheckingOffset) * 100;
			foreach(KeyValuePair<RhythmResult, float> item in condition.ScoreOffset)
			{
				if(detectedRatio < item.Value)
				{
					return item.Key;
				}
			}
		}
		return RhythmResult.Missed;
	}
	/// <summary>
	/// Each row is an input type name and a ':'-joined list of "Result,a,b,c" entries. Enum names
	/// go through ToString and back through Enum.Parse, so renaming an enum member keeps the table
	/// valid. Points are looked up by the input, not the note, so a Tap that hits a HoldStart
	/// scores from the Tap row.
	/// </summary>
	void SetupScoreConfig()
	{
		scoreDB = new Dictionary<RhythmInputReconizer.RhythmInputType, Dictionary<RhythmResult, int[]>>();
		string[,] DB = new string[6, 2]{ 
			{RhythmInputReconizer.RhythmInputType.Tap.ToString(), 
				RhythmResult.Perfect.ToString()+",22,33,44:" + 
				RhythmResult.Good+",14,21,28:" + 
				RhythmResult.Okay+",8,12,16:" + 
				RhythmResult.Missed+",0,0,0"
				},
			{RhythmInputReconizer.RhythmInputType.TwoFingerTap.ToString(), 
				RhythmResult.Perfect.ToString()+",40,60,80:" + 
				RhythmResult.Good+",26,39,53:" + 
				RhythmResult.Okay+",20,30,40:" + 
				RhythmResult.Missed+",0,0,0"
				},
			{RhythmInputReconizer.RhythmInputType.SwipeUp.ToString(), 
				RhythmResult.Perfect.ToString()+",34,51,68:" + 
				RhythmResult.Good+",22,33,44:" + 
				RhythmResult.Okay+",16,24,32:" + 
				RhythmResult.Missed+",0,0,0"
				},
			{RhythmInputReconizer.RhythmInputType.SwipeDown.ToString(), 
				RhythmResult.Perfect.ToString()+",34,51,68:" + 
				RhythmResult.Good+",22,33,44:" + 
				RhythmResult.Okay+",16,24,32:" + 
				RhythmResult.Missed+",0,0,0"
				},
			{RhythmInputReconizer.RhythmInputType.HoldStart.ToString(), 
				RhythmResult.Perfect.ToString()+",28,42,56:" + 
				RhythmResult.Good+",18,27,36:" + 
				RhythmResult.Okay+",12,18,24:" + 
				RhythmResult.Missed+",0,0,0"
				},
			{RhythmInputReconizer.RhythmInputType.HoldEnd.ToString(), 
				RhythmResult.Perfect.ToString()+",28,42,56:" + 
				RhythmResult.Good+",18,27,36:" + 
				RhythmResult.Okay+",12,18,24:" + 
				RhythmResult.Missed+",0,0,0"
				}
		};
		// Each entry's three integers become the array that CheckForScore indexes by difficulty.
		for (int i = 0; i < DB.GetLength(0); i++) 
		{
			RhythmInputReconizer.RhythmInputType inputType = (RhythmInputReconizer.RhythmInputType)System.Enum.Parse(typeof(RhythmInputReconizer.RhythmInputType), DB[i,0]);
			Dictionary<RhythmResult, int[]> scorePair = new Dictionary<RhythmResult, int[]>();
			string[] resultEntries = DB[i,1].Split(':');
			for (int j = 0; j < resultEntries.Length; j++) 
			{
				string[] entryFields = resultEntries[j].Split(',');
				RhythmResult result = (RhythmResult)System.Enum.Parse(typeof(RhythmResult), entryFields[0]);
				int diffi_05 = int.Parse(entryFields[1]);
				int diffi_10 = int.Parse(entryFields[2]);
				int diffi_15 = int.Parse(entryFields[3]);
				scorePair.Add(result, new int[3]{diffi_05, diffi_10, diffi_15});
			}
			scoreDB.Add(inputType, scorePair);
		}
	}
	/// <summary>
	/// Fires amountOfFireworks bursts one after another, each at a random point within
	/// fireworksSpawnRadius of the raised centre. It waits for each burst to stop playing before
	/// moving the system. Concurrent runs share the same particle system.
	/// </summary>
	IEnumerator ExecuteFireworks()
	{
		int fireworksExecuted = 0;
		while(fireworksExecuted < amountOfFireworks)
		{
			fireworks.transform.position = Random.insideUnitSphere * fireworksSpawnRadius + girlsCenterPoint;
			fireworks.Play();
			fireworksExecuted++;
			while(fireworks.isPlaying)
			{
				yield return null;
			}
		}
	}
	/// <summary>
	/// With multiplierInterval 5, the thresholds are 0, 5, 10, 15, 20 and 25, giving 1, 1.5, 2, 3,
	/// 4 and 5.
	/// </summary>
	void SetupChainMultiplierConfig()
	{
		chainMultiplierDB = new Dictionary<int, float>();
		chainMultiplierDB.Add(0*multiplierInterval, 1);
		chainMultiplierDB.Add(1*multiplierInterval, 1.5f);
		chainMultiplierDB.Add(2*multiplierInterval, 2);
		chainMultiplierDB.Add(3*multiplierInterval, 3);
		chainMultiplierDB.Add(4*multiplierInterval, 4);
		chainMultiplierDB.Add(5*multiplierInterval, 5);
	}
	/// <summary>
	/// Fires OnChainMultiplierChange only when the multiplier differs from the last one reported.
	/// Points are the table value times the multiplier. A Tap Perfect at chain 10 with difficulty 0
	/// gives 22 × 2 = 44. CheckNoteAndScore never passes a difficulty, so index 0 is used.
	/// </summary>
	float CheckForScore(RhythmInputReconizer.RhythmInputType inputType, RhythmResult result, int difficulty = 0)
	{
		float multiplier = GetMultiplier(currentChainCombo);
		if(currentMultiplier != multiplier)
		{
			currentMultiplier = multiplier;
			ActionChainMultiplierChange(currentMultiplier);
		}
		return scoreDB[inputType][result][difficulty] * currentMultiplier;
	}
	/// <summary>
	/// Perfect, Good and Okay increment result_perfect, result_great and result_good; Missed is not
	/// counted. The result text appears 150 above the bar at z -10. The cast to ScoreResult relies
	/// on the two enums sharing numeric values.
	/// </summary>
	void ActionReturnResult(RhythmResult result)
	{
		if(OnReturnResult != null)
		{
			OnReturnResult(result);
		}
		switch(result)
		{
		case RhythmResult.Perfect:
			scoreScreenConf.result_perfect++;
			break;
		case RhythmResult.Good:
			scoreScreenConf.result_great++;
			break;
		case RhythmResult.Okay:
			scoreScreenConf.result_good++;
			break;
		}
		ResultText resultTextObj = RhythmPool.Instance.SpawnPool<ResultText>(POOLNAME_RESULTTEXT);
		resultTextObj.SetResultText((ScoreResult)result);
		resultTextObj.BIsUsePool = true;
		resultTextObj.Reset();
		resultTextObj.transform.localPosition = new Vector3(timelineCurrentBar.cachedTransform.localPosition.x, timelineCurrentBar.cachedTransform.localPosition.y+150f, -10);
	} 
	/// <summary>
	/// The running total is truncated to an int on each hit, so fractional points from multipliers
	/// such as 1.5 are dropped.
	/// </summary>
	void ActionReturnScore(float score)
	{
		if(OnReturnScore != null)
		{
			OnReturnScore(score);
		}
		scoreScreenConf.result_score += (int)score;
	}
	void ActionChainMultiplierChange(float multiplier)
	{
		if(OnChainMultiplierChange != null)
		{
			OnChainMultiplierChange(multiplier);
		}
	}
	void ActionOnNoteSuccess()
	{
		if(OnNoteSuccess != null)
		{
			OnNoteSuccess();
		}
	}
	void ActionOnNoteFail()
	{
		if(OnNoteFail != null)
		{
			OnNoteFail();
		}
	}
	public int GetCurrentNoteIndex()
	{
		return currentFocusNoteIndex;
	}
	public void EnableInputCheck()
	{
		bIsDisableInputCheck = false;
	}
	public void DisableInputCheck()
	{
		bIsDisableInputCheck = true;
	}
	/// <summary>
	/// While enabled, late or wrong notes are not failed and the focus stays on them.
	/// </summary>
	public void EnableIgnoreFailCheck()
	{
		bIsIgnoreFailCheck = true;
	}
	public void DisableIgnoreFailCheck()
	{
		bIsIgnoreFailCheck = false;
	}
	/// <summary>
	/// Pausing sets Time.timeScale to 0, pauses the song and blocks input; a second press undoes
	/// all three. Note movement stops too, because UpdateNotesPosition skips frames while the song
	/// is not playing.
	/// </summary>
	public void OnClickPauseButton()
	{
		if(bIsPause == true)
		{
			Time.timeScale = 1;
			songPlayer.Play();
			bIsDisableInputCheck = false;
		}
		else
		{
			Time.timeScale = 0;
			songPlayer.Pause();
			bIsDisableInputCheck = true;
		}
		bIsPause = !bIsPause;
	}
}
