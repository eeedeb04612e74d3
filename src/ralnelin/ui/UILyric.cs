/*
 * Shows one lyric line and wipes it away in time with the music by moving the panel's clip window.
 * Setting LyricData sets the text, which sizes the clip window to the label, and stores the times.
 * StartClippingLyric then fixes the sweep range. Update slides the window from its start position
 * past its right edge as musicSource plays, and fires onLyricClippedComplete once the end time is
 * reached.
 */
using UnityEngine;
using System;

namespace ralnelin.ui
{
public class UILyric : MonoBehaviour
{
    public UILabel label;
    public Action onLyricClippedComplete;

    [HideInInspector]
    public AudioSource musicSource;

    UIPanel panel;

    bool isClipping;
    float startTime;
    float endTime;
    float startEndTimeDifference;
    float minX;
    float maxX;

    LyricData lyricData;
    public LyricData LyricData
    {
        get {
            return lyricData;
        }
        set {
            lyricData = value;
            Text = lyricData.lyric;
            startTime = lyricData.startTime;
            endTime = lyricData.endTime;
        }
    }

    public string Text
    {
        get {
            return label.text;
        }
        set {
            label.text = value;
            // The centre pivot is set only to read the label's centre, which becomes the clip
            // window's centre before the pivot goes back to Left.
            label.pivot = UIWidget.Pivot.Center;
            Vector2 centerPos = label.transform.localPosition;
            label.pivot = UIWidget.Pivot.Left;
            Vector2 size = label.relativeSize * label.font.size;
            panel.clipRange = new Vector4(centerPos.x, centerPos.y, size.x, size.y);
        }
    }

    public Color Color
    {
        get {
            return label.color;
        }
        set {
            label.color = value;
        }
    }

    public float Width
    {
        get {
            return panel.clipRange.z;
        }
    }

    public float PositionZ
    {
        get {
            return label.transform.localPosition.z;
        }
        set {
            label.transform.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, value);
        }
    }

    public int Depth
    {
        get {
            return label.depth;
        }
        set {
            label.depth = value;
        }
    }
    
    void Awake()
    {
        if (label == null) {
            label = transform.FindChild("Label").GetComponent<UILabel>();
        }
        if (panel == null) {
            panel = GetComponent<UIPanel>();
        }
        
        isClipping = false;
    }

    void OnDestroy()
    {
        onLyricClippedComplete = null;
    }

    void Update()
    {
        if (isClipping && musicSource != null && musicSource.isPlaying) {
            // E.g. startTime 10, endTime 12 and music at 11 give progress 0.5; Mathf.Lerp clamps
            // it, so the window stays put outside the lyric's time.
            float progress = (musicSource.time - startTime) / startEndTimeDifference;

            // To avoid unnecessary clip range update if the clipping is out of the time need.
            float newMinX = Mathf.Lerp(minX, maxX, progress);
            if (panel.clipRange.x != newMinX) {
                panel.clipRange = new Vector4(newMinX, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w);
            }

            // To fire OnLyricClippedCompleteDelegate
            if (progress < 1f) {
                // Dropping below 1 rearms the callback, so seeking back lets it fire again.
                isFiredOnLyricClippedCompleteDelegate = false;
            }
            else if (progress >= 1f && !isFiredOnLyricClippedCompleteDelegate) {
                isFiredOnLyricClippedCompleteDelegate = true;
                if (onLyricClippedComplete != null) {
                    onLyricClippedComplete();
                }
            }
        }
    }

    public void StartClippingLyric()
    {
        // Uses the times and clip range set through LyricData, so call it after setting that.
        startEndTimeDifference = endTime - startTime;
        minX = panel.clipRange.x;
        maxX = panel.clipRange.x + panel.clipRange.z + 1f; // +1 to make text off screen completely
        isClipping = true;
    }

    /// <summary>
    /// Limits onLyricClippedComplete to one call each time progress passes the end time.
    /// </summary>
    bool isFiredOnLyricClippedCompleteDelegate;
}
}
