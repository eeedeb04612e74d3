/*
 * Lays out one line of lyrics as pairs of UILyric widgets placed side by side. For each LyricData,
 * DrawLyric stacks a not-yet-sung copy and an already-sung copy at the same x, then advances the
 * running x by the widget's width. Only the not-yet-sung copy gets the music source and is
 * clipped. Once a handler is assigned, the clip-complete event of the line's last piece calls
 * OnLyricLineClippedComplete with the controller and line indices. ClearUiLyrics undoes all of
 * this so the controller can take another line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ralnelin.ui;

namespace ralnelin
{
	public class LyricLineController : MonoBehaviour
	{
		[HideInInspector]
		public int lyricLineControllerIndex;
		[HideInInspector]
		public int lyricLineIndex;
		[HideInInspector]
		public float spacePixel;
		[HideInInspector]
		public UILyric uiLyricPrefab;
		[HideInInspector]
		public Color notYetSingingColor;
		[HideInInspector]
		public Color alreadySangColor;
		[HideInInspector]
		public AudioSource musicSource;
		
		private float xPosition;
		private List<UILyric> notYetSiningLyrics;
		private List<UILyric> alreadySangLyrics;
		
		private Action<int, int> onLyricLineClippedComplete;
		public Action<int, int> OnLyricLineClippedComplete
		{
			get
			{
				return this.onLyricLineClippedComplete;
			}
			set
			{
				this.onLyricLineClippedComplete = value;
				// Subscribes only the piece that is last when the handler is assigned, so the
				// handler must be set after every DrawLyric call for the line.
				if (this.onLyricLineClippedComplete != null && this.notYetSiningLyrics.Count > 0)
				{
					this.notYetSiningLyrics[this.notYetSiningLyrics.Count - 1].onLyricClippedComplete += this.OnLyricClippedComplete;
				}
			}
		}
		
		private void Awake()
		{
			this.lyricLineIndex = -1;
			this.xPosition = 0.0f;
			this.notYetSiningLyrics = new List<UILyric>();
			this.alreadySangLyrics = new List<UILyric>();
		}
		
		public void ClearUiLyrics()
		{
			// Indexes both lists with one counter; DrawLyric always adds to them in pairs, so
			// their lengths match.
			for (int i = 0, count = this.notYetSiningLyrics.Count; i < count; i++)
			{
				if (this.notYetSiningLyrics[i].onLyricClippedComplete != null)
				{
					this.notYetSiningLyrics[i].onLyricClippedComplete -= this.OnLyricClippedComplete;
				}
				Destroy(this.notYetSiningLyrics[i].gameObject);
				Destroy(this.alreadySangLyrics[i].gameObject);
			}
			this.notYetSiningLyrics.Clear();
			this.alreadySangLyrics.Clear();
			
			this.lyricLineIndex = -1;
			this.xPosition = 0.0f;
			// Going through the setter with null detaches the handler without subscribing
			// anything.
			this.OnLyricLineClippedComplete = null;
		}
		
		public void DrawLyric(LyricData lyricData)
		{
			// Count Xposition
			if (this.notYetSiningLyrics.Count > 0 && lyricData.flag == ' ')
			{
				this.xPosition += this.spacePixel;
			}
			
			// Black Lyric
			UILyric notYetSingingLyric = Instantiate(this.uiLyricPrefab) as UILyric;
			notYetSingingLyric.transform.parent = this.transform;
			notYetSingingLyric.transform.localPosition = new Vector3(this.xPosition, 0.0f, 0.0f);
			notYetSingingLyric.transform.localScale = Vector3.one;
			notYetSingingLyric.LyricData = lyricData;
			notYetSingingLyric.Color = this.notYetSingingColor;
			notYetSingingLyric.musicSource = this.musicSource;
			this.notYetSiningLyrics.Add(notYetSingingLyric);
			
			// White Lyric
			UILyric alreadySangLyric = Instantiate(this.uiLyricPrefab) as UILyric;
			alreadySangLyric.transform.parent = this.transform;
			alreadySangLyric.transform.localPosition = new Vector3(this.xPosition, 0.0f, 0.0f);
			alreadySangLyric.transform.localScale = Vector3.one;
			alreadySangLyric.LyricData = lyricData;
			alreadySangLyric.Color = this.alreadySangColor;
			// Shifts the already-sung copy by one in z and depth so the two overlapping copies get
			// distinct draw order.
			alreadySangLyric.PositionZ ++;
			alreadySangLyric.Depth --;
			this.alreadySangLyrics.Add(alreadySangLyric);
			
			// Clipping Black Lyric
			this.xPosition += notYetSingingLyric.Width;
			notYetSingingLyric.StartClippingLyric();
		}
		
		public void RepositionToHorizontalCenter()
		{
			// Shifts left by half the drawn width; for example, pieces totalling 400 units put the
			// line at x -200, centred on the parent.
			this.transform.localPosition = new Vector3(-this.xPosition / 2, 
				this.transform.localPosition.y, this.transform.localPosition.z);
		}
		
		private void OnLyricClippedComplete()
		{
			if (this.OnLyricLineClippedComplete != null)
			{
				this.OnLyricLineClippedComplete.Invoke(this.lyricLineControllerIndex, this.lyricLineIndex);
			}
		}
	}
}
