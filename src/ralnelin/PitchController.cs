/*
 * Spawns the scrolling pitch bars of a karaoke note track. While the music plays, Update lets at
 * most one PitchData per frame spawn, once its start time converted to distance by pitchSpeed
 * falls within the area width. Each spawn builds head, body and tail sprites on the blue panel
 * that scroll through their Pitch component. It also builds grey copies on the grey panel whose
 * GreyPitch follows the matching blue piece. Rows come from each entry's index among the sorted
 * distinct pitches, and SetPitchDatas resets the spawn cursor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ralnelin.util;
using ralnelin.template;
using ralnelin.ui;

namespace ralnelin
{	
	public class PitchController : MonoBehaviour
	{
		public float pitchSpeed;
		public float pitchPositionZ;
		
		public Transform bluePitchPanel; // Blue
		public Transform greyPitchPanel; // Grey
		
		public Transform pitchAreaVerticalBegin;
		public Transform pitchAreaVerticalEnd;
		
		public Transform pitchAreaHorizontalBegin;
		public Transform pitchAreaHorizontalEnd;
		
		public UISprite pitchHeadPrefab;
		public UISprite pitchBodyPrefab;
		public UISprite pitchTailPrefab;
		
		public AudioSource musicSource;
		
		public string bluePitchHeadSpriteName;
		public string greyPitchHeadSpriteName;
		
		public string bluePitchBodySpriteName;
		public string greyPitchBodySpriteName;
		
		public string bluePitchTailSpriteName;
		public string greyPitchTailSpriteName;
		
		/// <summary>
		/// Walked by index only, so entries must be ordered by start time or later ones wait behind
		/// an earlier one.
		/// </summary>
		private List<PitchData> pitchDatas;
		/// <summary>
		/// One entry per distinct pitch, in the order PitchHelper returns; an entry's index here is
		/// its row.
		/// </summary>
		private List<PitchData> sortedDistinctPitchDatas;
		private List<Pitch> pitches;
		
		private float pitchAreaWidth;
		private float pitchAreaHeight;
		private float areaHeightPerPitch;
		
		/// <summary>
		/// Cursor into pitchDatas; advances by one per spawn and resets in SetPitchDatas.
		/// </summary>
		private int currentPitchToBeSpawn = 0;
		
		private void Awake()
		{
			// Kept signed, so a spawn at distance equal to the width lands exactly on the begin
			// marker, and bars scroll from there toward the end marker.
			this.pitchAreaWidth = this.pitchAreaHorizontalBegin.localPosition.x - this.pitchAreaHorizontalEnd.localPosition.x;
			this.pitchAreaHeight = Mathf.Abs(this.pitchAreaVerticalBegin.localPosition.y - this.pitchAreaVerticalEnd.localPosition.y);
			this.pitches = new List<Pitch>();
			
			this.SetPitchDatas(new List<PitchData>());
		}
		
		private void OnDestroy()
		{
			this.pitchDatas = null;
			this.sortedDistinctPitchDatas = null;
			this.pitches = null;

		}
	
		private void Update()
		{
			if (this.musicSource.isPlaying)
			{
				this.LazySpawnPitch();
			}
		}
		
		public void SetPitchDatas(List<PitchData> pitchDatas)
		{
			this.pitchDatas = pitchDatas;
			this.sortedDistinctPitchDatas = PitchHelper.SortPitchDatas(pitchDatas);
			this.pitches.Clear();
			// Splits the height evenly into one row per distinct pitch; for example, 300 units and
			// 6 distinct pitches give 50 per row.
			this.areaHeightPerPitch = this.pitchAreaHeight / this.sortedDistinctPitchDatas.Count;
			this.currentPitchToBeSpawn = 0;
		}
		
		private void LazySpawnPitch()
		{
			// Checks only the entry at the cursor, so at most one entry spawns per frame.
			if (this.currentPitchToBeSpawn < this.pitchDatas.Count)
			{
				float startTime = this.pitchDatas[this.currentPitchToBeSpawn].startTime;
				// Distance the head still has to travel; for example, speed 100, start 5 s and
				// music at 2 s give 300, which spawns once that is within the width.
				float spawnTimePositionX = (startTime - this.musicSource.time) * this.pitchSpeed;
				if (spawnTimePositionX <= this.pitchAreaWidth)
				{
					this.SpawnPitch();
					this.currentPitchToBeSpawn ++;
				}
			}
		}
		
		private void SpawnPitch()
		{
			float pitchPositionX = 0.0f;
			// Row offset from the vertical begin marker: with 50 units per row, the pitch at index
			// 2 sits at begin.y + 100.
			float pitchPositionY = 
				this.pitchAreaVerticalBegin.localPosition.y + 
				this.areaHeightPerPitch * this.sortedDistinctPitchDatas.FindIndex((p) => p.PitchOctave.Equals(this.pitchDatas[this.currentPitchToBeSpawn].PitchOctave));
			
			// Pitch Head
			pitchPositionX = this.pitchSpeed * (this.pitchDatas[this.currentPitchToBeSpawn].startTime - this.musicSource.time);
			
			UISprite pitchHead = Instantiate(this.pitchHeadPrefab) as UISprite;
			pitchHead.spriteName = this.bluePitchHeadSpriteName;
			// Forces z scale to 1 while keeping the prefab's x and y.
			Vector3 pitchHeadScale = new Vector3(pitchHead.transform.localScale.x, pitchHead.transform.localScale.y, 1);
			
			pitchHead.transform.parent = this.bluePitchPanel;
			// Placed relative to the horizontal end marker, matching the distance used in
			// LazySpawnPitch.
			pitchHead.transform.localPosition = new Vector3(this.pitchAreaHorizontalEnd.localPosition.x + pitchPositionX, pitchPositionY, this.pitchPositionZ);
			pitchHead.transform.localScale = pitchHeadScale;
			
			Pitch headPitch = pitchHead.gameObject.AddComponent<Pitch>();
			headPitch.Speed = this.pitchSpeed;
			headPitch.MusicSource = this.musicSource;
			
			//	Pitch Tail
			pitchPositionX = this.pitchSpeed * (this.pitchDatas[this.currentPitchToBeSpawn].endTime - this.musicSource.time);
			
			UISprite pitchTail = Instantiate(this.pitchTailPrefab) as UISprite;
			pitchTail.spriteName = this.bluePitchTailSpriteName;
			Vector3 pitchTailScale = new Vector3(pitchTail.transform.localScale.x, pitchTail.transform.localScale.y, 1);
			
			pitchTail.transform.parent = this.bluePitchPanel;
			pitchTail.transform.localScale = pitchTailScale;
			
			// Lower bound for the tail's x, the head's x plus both sprite widths; it applies when
			// the note's end time would put the tail closer.
			float minTailPositionX = pitchHead.transform.localPosition.x +
				pitchHead.transform.localScale.x +
				pitchTail.transform.localScale.x;
			float finalPositionX = this.pitchAreaHorizontalEnd.localPosition.x + pitchPositionX;
			pitchTail.transform.localPosition = new Vector3(finalPositionX > minTailPositionX ? finalPositionX : minTailPositionX, pitchPositionY, this.pitchPositionZ);
			
			Pitch tailPitch = pitchTail.gameObject.AddComponent<Pitch>();
			tailPitch.Speed = this.pitchSpeed;
			tailPitch.MusicSource = this.musicSource;
			
			//	Pitch Body
			UISprite pitchBody = Instantiate(this.pitchBodyPrefab) as UISprite;
			pitchBody.spriteName = this.bluePitchBodySpriteName;
			
			float pitchBodyPositionX = pitchHead.transform.localPosition.x + pitchHead.transform.localScale.x; 
			// Body spans from the head's right edge to the tail's x minus its width, clamped at
			// zero; for example, head at 10 with width 8 and tail at 60 with width 6 give a body
			// at 18 that is 36 wide.
			float pitchBodyWidth = pitchTail.transform.localPosition.x - pitchTail.transform.localScale.x - pitchBodyPositionX;
			Vector3 pitchBodyScale = new Vector3(pitchBodyWidth >= 0 ? pitchBodyWidth : 0, pitchBody.transform.localScale.y, 1);
			
			pitchBody.transform.parent = this.bluePitchPanel;
			pitchBody.transform.localPosition = new Vector3(pitchBodyPositionX, pitchPositionY, this.pitchPositionZ);
			pitchBody.transform.localScale = pitchBodyScale;
			
			Pitch bodyPitch = pitchBody.gameObject.AddComponent<Pitch>();
			bodyPitch.Speed = this.pitchSpeed;
			bodyPitch.MusicSource = this.musicSource;
			
			//	Grey
			// Pitch Head
			UISprite greyPitchHead = Instantiate(this.pitchHeadPrefab) as UISprite;
			greyPitchHead.spriteName = this.greyPitchHeadSpriteName;
			
			greyPitchHead.transform.parent = this.greyPitchPanel;
			// Grey copies take the blue piece's position and scale at spawn, then GreyPitch keeps
			// copying the target's local position each frame.
			greyPitchHead.transform.localPosition = pitchHead.transform.localPosition;
			greyPitchHead.transform.localScale = pitchHead.transform.localScale;
			
			GreyPitch greyHeadPitch = greyPitchHead.gameObject.AddComponent<GreyPitch>();
			greyHeadPitch.MusicSource = this.musicSource;
			greyHeadPitch.PitchTarget = pitchHead.transform;
			
			
			// Pitch Body
			UISprite greyPitchBody = Instantiate(this.pitchBodyPrefab) as UISprite;
			greyPitchBody.spriteName = this.greyPitchBodySpriteName;
			
			greyPitchBody.transform.parent = this.greyPitchPanel;
			greyPitchBody.transform.localPosition = pitchBody.transform.localPosition;
			greyPitchBody.transform.localScale = pitchBody.transform.localScale;
			
			GreyPitch greyBodyPitch = greyPitchBody.gameObject.AddComponent<GreyPitch>();
			greyBodyPitch.MusicSource = this.musicSource;
			greyBodyPitch.PitchTarget = pitchBody.transform;
			
			// Pitch Tail
			UISprite greyPitchTail = Instantiate(this.pitchTailPrefab) as UISprite;
			greyPitchTail.spriteName = this.greyPitchTailSpriteName;
			
			greyPitchTail.transform.parent = this.greyPitchPanel;
			greyPitchTail.transform.localPosition = pitchTail.transform.localPosition;
			greyPitchTail.transform.localScale = pitchTail.transform.localScale;
			
			GreyPitch greyTailPitch = greyPitchTail.gameObject.AddComponent<GreyPitch>();
			greyTailPitch.MusicSource = this.musicSource;
			greyTailPitch.PitchTarget = pitchTail.transform;
		}
	}
}
