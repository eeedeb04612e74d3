/*
 * Plays every clip on the attached Animation component one after another in an endless coroutine
 * loop, optionally moving an object to a matching transform before each clip. Awake collects the
 * clip names and turns off autoplay so that only Start's coroutine drives playback.
 */
using UnityEngine;
using System.Collections;

public class CameraAnimationLooper : MonoBehaviour
{

    public GameObject repositioningObject;
    public Transform[] repositioningObjectPositions;
    string[] animationNames;
    Animation receiversAnimation;
    void Awake()
    {
        receiversAnimation = animation;

        animationNames = new string[receiversAnimation.GetClipCount()];

        int animationCount = 0;

        foreach (AnimationState state in receiversAnimation)
        {
            animationNames[animationCount++] = state.name;
        }

        receiversAnimation.playAutomatically = false;
    }

    void Start()
    {
        StartCoroutine(PlayAnimationLoop());
    }

    IEnumerator PlayAnimationLoop()
    {
        // Stays true unless some clip actually starts playing, so a component with no playable
        // clips never restarts the coroutine without yielding.
        bool deadLocked = true;

        for (int i = 0; i < animationNames.Length; i++)
        {
            if (repositioningObject != null && i < repositioningObjectPositions.Length)
                repositioningObject.transform.position = repositioningObjectPositions[i].position;

            receiversAnimation.Play(animationNames[i]);

            if (receiversAnimation.isPlaying == true)
                deadLocked = false;

            while (receiversAnimation.isPlaying)
                yield return null;
        }

        if (deadLocked == false)
            StartCoroutine(PlayAnimationLoop());
    }
}
