/*
 * Pauses a rhythm song the first time each note type reaches its hit time, shows a finger hint for
 * that type, and resumes after a correct input. Each frame, Update checks the current note;
 * ToggleTutorialProcess freezes song and time scale and fades in masks. After a short real-time
 * delay, input is re-enabled, and OnCorrectInput calls ToggleClearTutotrial to reverse everything.
 * Hold notes have an extra path between their start and release.
 */
using UnityEngine;
using System.Collections.Generic;
using ralnelin;

public class RhythmTutorial : SceneState {
    public enum STATE
    {
        None,
        Prepare,
        Tutorial,
        TutorialTap,
        TutorialDoubleTap,
        TutorialSwipeUp,
        TutorialSwipeDown,
        TutorialHoldRelease
    }

    public RhythmSongPlayer songPlayer;
    public RhythmGameplay gameplay;
    public Transform lwfFingerTap;
    public Transform lwfFingerDoubleTap;
    public Transform lwfFingerSwipeUp;
    public Transform lwfFingerSwipeDown;
    public Transform lwfFingerHoldRelease;
    public Transform lwfFingerRelease;
    public UIImageButton button_pause;
    public TweenAlpha tweenBlackFade;
    public TweenScale tweenMaskCircleScale_TopLeft;
    public TweenScale tweenMaskCircleScale_Center;
    public TweenScale tweenMaskCircleRingScale_TopLeft;
    public TweenScale tweenMaskCircleRingScale_Center;
    public RandomAudioPlayer tutorialSoundCheering;

    private int currentFocusNoteIndex;
    private Dictionary<RhythmNote.NoteType, bool> noteTutorialPlayed;
    private STATE state;
    private float timing;
    private float deltaTime;
    private float prevRealtime;

    private RhythmNote.NoteType currentTutorialNoteType;

	/// <summary>
	/// The component is removed when the config disables the tutorial, skipping all setup and the
	/// input subscription. Every note type a song can contain needs a key here, since
	/// UpdateNextCheckTutorial indexes the dictionary directly.
	/// </summary>
	protected void Awake ()
    {
        var config = GetInitializedConfig<SConf_InGameLevel>();
        if(!config.showTutorial)
        {
            Destroy(this);
            return;
        }
        tutorialSoundCheering.playAutomatically = true;
        noteTutorialPlayed = new Dictionary<RhythmNote.NoteType, bool>();
        noteTutorialPlayed.Add(RhythmNote.NoteType.Tap, false);
        noteTutorialPlayed.Add(RhythmNote.NoteType.TwoFingerTap, false);
        noteTutorialPlayed.Add(RhythmNote.NoteType.SwipeUp, false);
        noteTutorialPlayed.Add(RhythmNote.NoteType.SwipDown, false);
        noteTutorialPlayed.Add(RhythmNote.NoteType.HoldStart, false);
        noteTutorialPlayed.Add(RhythmNote.NoteType.HoldEnd, false);

        DisableAllTutorialFingerUI();

        state = STATE.None;

        gameplay.OnCorrectInput += OnCorrectInput;
	}

    protected void Start()
    {
        ATInternetManager.Instance.SetPage("Autres_applis::RalneLin::Dance::Tutorial");
    }

    private void DisableAllTutorialFingerUI()
    {
        lwfFingerTap.gameObject.SetActive(false);
        lwfFingerDoubleTap.gameObject.SetActive(false);
        lwfFingerSwipeUp.gameObject.SetActive(false);
        lwfFingerSwipeDown.gameObject.SetActive(false);
        lwfFingerHoldRelease.gameObject.SetActive(false);
        lwfFingerRelease.gameObject.SetActive(false);
    }

    private void OnCorrectInput()
    {
        // Correct hits outside a tutorial pause are ignored.
        if (state == STATE.None)
            return;

        ToggleClearTutotrial();
    }

    /// <summary>
    /// Undoes ToggleTutorialProcess, toggling the same five tweens back. After a HoldStart hint,
    /// the ignore-fail mode is kept; for every other type, it is turned off.
    /// </summary>
    private void ToggleClearTutotrial()
    {
        songPlayer.Play();
        Time.timeScale = 1f;

        DisableAllTutorialFingerUI();

        gameplay.EnableInputCheck();
        state = STATE.None;

        tweenBlackFade.Toggle();
        tweenMaskCircleScale_Center.Toggle();
        tweenMaskCircleScale_TopLeft.Toggle();
        tweenMaskCircleRingScale_TopLeft.Toggle();
        tweenMaskCircleRingScale_Center.Toggle();

        if (currentTutorialNoteType != RhythmNote.NoteType.HoldStart)
            gameplay.DisableIgnoreFailCheck();

        button_pause.isEnabled = true;
    }

    /// <summary>
    /// Resets the real-time baseline so time spent without focus is not counted as one long frame.
    /// </summary>
    public void OnApplicationFocus()
    {
        prevRealtime = Time.realtimeSinceStartup;
    }

	private void Update ()
    {
        // Time.timeScale is zero during a hint, which freezes Time.deltaTime, so frame length
        // comes from the real-time clock; Abs only corrects the sign of previous minus current.
        deltaTime = prevRealtime - Time.realtimeSinceStartup;
        deltaTime = Mathf.Abs(deltaTime);
        prevRealtime = Time.realtimeSinceStartup;

        UpdateNextCheckTutorial();

        switch(state)
        {
            case STATE.Prepare:
                timing += deltaTime;
                // Input stays off for about 0.4 real seconds after the pause, so a press already
                // under way is not checked against the hint.
                if(timing > 0.4f)
                {
                    gameplay.EnableInputCheck();
                    state = STATE.Tutorial;
                }
                break;
        }
	}

    private void UpdateNextCheckTutorial()
    {
        currentFocusNoteIndex = gameplay.GetCurrentNoteIndex();

        if (currentFocusNoteIndex > songPlayer.Song.Notes.Count - 1)
            return;


        var note = songPlayer.Song.Notes[currentFocusNoteIndex];
        var noteType = note.Type;

        // Each type is taught once; later notes of that type play normally.
        if (noteTutorialPlayed[noteType])
            return;

        gameplay.DisableInputCheck();

        // A note at or past its time (for example, a note at 12.0 with the song at 12.05) triggers
        // the pause for its own type.
        if (songPlayer.Song.Notes[currentFocusNoteIndex].Time - songPlayer.GetCurrentTime() <= 0f)
        {
            ToggleTutorialProcess(noteType);
        }
        else if(noteType == RhythmNote.NoteType.HoldEnd)
        {
            if(Input.GetMouseButton(0) == false)
            {
                if(state == STATE.None)
                    ToggleTutorialProcess(RhythmNote.NoteType.HoldStart);
            }
            else
            {
                if (state == STATE.Tutorial)
                    ToggleClearTutotrial();
            }
        }
    }

    private void ToggleTutorialProcess(RhythmNote.NoteType noteType)
    {
        // A call while already frozen does nothing, so the pause and tweens cannot be applied
        // twice.
        if (Time.timeScale == 0f)
            return;

        gameplay.EnableIgnoreFailCheck();

        songPlayer.Pause();
        Time.timeScale = 0;

        noteTutorialPlayed[noteType] = true;

        ShowTutorial(noteType);

        // These toggles must stay paired with those in ToggleClearTutotrial, or the fade and masks
        // end up inverted.
        tweenBlackFade.Toggle();
        tweenMaskCircleScale_Center.Toggle();
        tweenMaskCircleScale_TopLeft.Toggle();
        tweenMaskCircleRingScale_TopLeft.Toggle();
        tweenMaskCircleRingScale_Center.Toggle();

        timing = 0f;
        state = STATE.Prepare;
        button_pause.isEnabled = false;
    }

    private void ShowTutorial(RhythmNote.NoteType noteType)
    {
        // Stored for ToggleClearTutotrial's fail-check rule.
        currentTutorialNoteType = noteType;

        switch (noteType)
        {
            case RhythmNote.NoteType.Tap:
                lwfFingerTap.gameObject.SetActive(true);
                break;
            case RhythmNote.NoteType.TwoFingerTap:
                lwfFingerDoubleTap.gameObject.SetActive(true);
                break;
            case RhythmNote.NoteType.SwipeUp:
                lwfFingerSwipeUp.gameObject.SetActive(true);
                break;
            case RhythmNote.NoteType.SwipDown:
                lwfFingerSwipeDown.gameObject.SetActive(true);
                break;
            case RhythmNote.NoteType.HoldStart:
                lwfFingerHoldRelease.gameObject.SetActive(true);
                break;
            case RhythmNote.NoteType.HoldEnd:
                lwfFingerRelease.gameObject.SetActive(true);
                break;
        }
    }
}
