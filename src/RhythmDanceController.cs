/*
 * Plays each girl's dance clips in sequence and makes a random girl fall when notes are missed.
 * RhythmCharacterController puts enough idle clips in front of the dance to cover the countdown,
 * then loops through its clip names in a coroutine, and a pending fall can replace the next clip
 * once. RhythmDanceController subscribes to RhythmGameplay.OnNoteFail and allows at most one fall
 * every five seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ralnelin;

[RequireComponent(typeof(Animation))]
public class RhythmCharacterController : MonoBehaviour
{
    private const int amountOfHearts = 3;

    public AnimationClip idleAnimation;
    public AnimationClip fallAnimation;
    public string[] danceAnimationNames;
    public ParticleSystem hearts;
    public float crossFade = 0.3f;

    /// <summary>
    /// Number of idle clips played before the first dance step, enough to outlast the countdown.
    /// </summary>
    int initialIdleAnimationAmount;
    int currentAnimationIndex;
    bool falling;
    bool crossFading;
    
    Animation receiversAnimation;

	void Awake()
    {
		receiversAnimation = animation;
        receiversAnimation.playAutomatically = false;
	}

    void Start()
    {
		CountDownController countDownController = FindObjectOfType(typeof(CountDownController)) as CountDownController;
		// For a 3 s countdown and a 1.2 s idle clip: ceil(2.5) = 3, plus 1 gives 4 idle plays.
		initialIdleAnimationAmount = Mathf.CeilToInt(countDownController.CountDownLength/idleAnimation.length)+1;
        
        // Must run after initialIdleAnimationAmount is set and before the loop starts, since it
        // rewrites danceAnimationNames.
        SplitAnimations();
        crossFading = crossFade > 0f;
        
		StartCoroutine(PlayAnimationLoop());
    }

    public void Fall()
    {
        if (fallAnimation) {
            falling = true;
        }
    }
    
    public float AnimationLength
    {
        get {
            return idleAnimation ? idleAnimation.length : 0f;
        }
    }

    /// <summary>
    /// Plays the heart particles three times, waiting each time until the system stops before
    /// starting it again.
    /// </summary>
    public IEnumerator ExecuteHearts()
    {
        int heartsExecuted = 0;
        while (heartsExecuted < amountOfHearts) {
            hearts.Play();
            heartsExecuted++;
            while (hearts.isPlaying) {
                yield return null;
            }
        }
    }

    private IEnumerator PlayAnimationLoop()
    {
        // Stays true only if no clip ever starts during a pass; in that case the loop is not
        // restarted.
        bool deadLocked = true;
        
        currentAnimationIndex = 0;        
		while (currentAnimationIndex < danceAnimationNames.Length) {
            string animationName = danceAnimationNames[currentAnimationIndex];
            if (!receiversAnimation.isPlaying) {
                receiversAnimation.Play(NextAnimation);
            }
            
            if (receiversAnimation.isPlaying) {
                deadLocked = false;
            }
            
            if (crossFading) {
                // Waits the clip's length minus crossFade so the next clip blends in before this
                // one ends.
                yield return new WaitForSeconds(receiversAnimation[animationName].length - crossFade);
            }
            else {
                while (receiversAnimation.isPlaying) {
                    yield return null;                    
                }
            }
            
            if (crossFading) {
                receiversAnimation.CrossFade(NextAnimation, crossFade);
            }
            currentAnimationIndex++;
		}
        
        // Each full pass starts a fresh coroutine, so the sequence repeats as long as clips play.
        if (!deadLocked) {
		    StartCoroutine(PlayAnimationLoop());
        }
	}

    private string NextAnimation
    {
        get {
            // A pending fall is consumed here: the getter clears falling, so each Fall call
            // replaces one clip.
            if (falling && fallAnimation) {
                falling = false;
                return fallAnimation.name;
            }
            // Wraps to the start: with five names and index 4, the next name is index 0.
            return danceAnimationNames[(currentAnimationIndex < danceAnimationNames.Length - 1)? currentAnimationIndex + 1 : 0];
        }
    }

    private void SplitAnimations()
    {
        // extend array with the number of steps
        StringBuilder animationBuilder = new StringBuilder();
		for (int x = 0; x < initialIdleAnimationAmount; x++) {
            animationBuilder.Append(idleAnimation.name + ",");            
        }
        
        // append last step, the first dance step
        animationBuilder.Append(danceAnimationNames[0]);
        
        // The result is the idle name repeated, then only the first dance name; e.g. two idles and
        // "danceA" gives "idle,idle,danceA".
        danceAnimationNames = animationBuilder.ToString().Split(new char[]{','});
    }
}

public class RhythmDanceController : MonoBehaviour
{
    private const float minimumFailInterval = 5f;
    
    private RhythmGameplay gameplay;
    private RhythmSongPlayer songPlayer;

    private RhythmCharacterController[] characterAnimationControl;

    /// <summary>
    /// Starts one interval in the past so the first fail can trigger a fall immediately.
    /// </summary>
    private float lastFailTime = -minimumFailInterval;
    
    void Start()
    {
        gameplay = RhythmGameplay.Instance;
        gameplay.OnNoteFail += OnNoteFail;
        
		songPlayer = FindObjectOfType<RhythmSongPlayer>();
        
        // Look up animation controllers
        characterAnimationControl = new RhythmCharacterController[gameplay.girls.Length];
        for (int i = 0; i < gameplay.girls.Length; i++) {
            characterAnimationControl[i] = gameplay.girls[i].GetComponent<RhythmCharacterController>();
        }
    }

    private void OnNoteFail()
    {
            ExecuteFail();
    }

    private void ExecuteFail()
    {
        // Falls are throttled: after a fall at 10 s, the next one is accepted only after 15 s.
        if (Time.time > lastFailTime + minimumFailInterval) {
            lastFailTime = Time.time;
            int index = UnityEngine.Random.Range(0, characterAnimationControl.Length);
            characterAnimationControl[index].Fall();
        }
    }

    private float GetFirstNoteTime()
    {
        if (songPlayer.Song.Notes.Count <= 0) {
            return 0f;
        }
        return songPlayer.Song.Notes[0].Time;
    }

    private float GetLastNoteTime()
    {
        if (songPlayer.Song.Notes.Count <= 0) {
            return 0f;
        }
        return songPlayer.Song.Notes[songPlayer.Song.Notes.Count - 1].Time;
    }
    
}
