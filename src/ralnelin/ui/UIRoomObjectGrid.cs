/*
 * Lays out the child objects in one row along local x, also in edit mode, whenever RepositionNow
 * is ticked; Update clears the flag so the layout runs once. Each child's width is taken as the x
 * scale of its own first child, and neighbours sit half a width, plus GapDistance, plus half the
 * next width apart, measured centre to centre. Every laid-out child must have at least one child
 * of its own, or GetChild(0) throws. Y and z positions are kept.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ralnelin.ui
{
	[ExecuteInEditMode]
	public class UIRoomObjectGrid : MonoBehaviour
	{
		public bool RepositionNow;
		public float GapDistance;
		public bool Sorted;
		public bool HideInactive = true;
		
		void Update()
		{
			if (RepositionNow)
			{
				RepositionNow = false;
				
				Reposition();
				
			}
		}
		
		void Reposition()
		{
			if(Sorted)
			{
				SortGameObjectByNameAndCalculateGapDistance();
			}
			else
			{
				CalculateGapDistance();
			}
		}
		
		void CalculateGapDistance()
		{	
			float xPos = 0;
			Transform t;
			Transform prevPlaced = null;
			int childCount = transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				t = transform.GetChild(i);
				
				if(HideInactive && !t.gameObject.activeSelf)
				{
					continue;
				}
				
				if(prevPlaced != null)
				{
					// The spacing measures against the last child placed, skipping hidden ones.
					Transform prevObj = prevPlaced.GetChild(0);
					Transform currentObj = t.GetChild(0);
					// Example: widths 2 and 4 with gap 1 put the second centre at 0 + 1 + 1 + 2 =
					// 4.
					xPos += prevObj.localScale.x/2 + GapDistance + currentObj.localScale.x/2;
				}
				
				t.localPosition = new Vector3(xPos, t.localPosition.y, t.localPosition.z);
				prevPlaced = t;
			}
		}
		
		void SortGameObjectByNameAndCalculateGapDistance()
		{
			// Children with the same name share one list in child order, and the lists follow the
			// key order of SortedList's default string comparer.
			SortedList<string, List<Transform>> newRoomObjects = new SortedList<string, List<Transform>>();
			
			int childCount = transform.childCount;
			Transform t;
			for (int i = 0; i < childCount; i++)
			{
				t = transform.GetChild(i);
				
				if(HideInactive && !t.gameObject.activeSelf)
				{
					continue;
				}
				
				List<Transform> roomObjects;
				if(!newRoomObjects.TryGetValue(t.name, out roomObjects))
				{
					roomObjects = new List<Transform>();
					// A list is only created when a child is added to it, so no group is ever
					// empty and the lookup of the previous group's last item has an element.
					newRoomObjects.Add(t.name, roomObjects);
				}
				
				roomObjects.Add(t);
			}
			
			float xPos = 0;
			Transform roomObj;
			childCount = newRoomObjects.Keys.Count;
			string roomObjectName;
			for(int i = 0; i < childCount; i++)
			{
				roomObjectName = newRoomObjects.Keys[i];
				List<Transform> roomObjects = newRoomObjects[roomObjectName];
				int roomObjectSize = roomObjects.Count;
				for(int j = 0; j < roomObjectSize; j++)
				{
					roomObj = roomObjects[j];
					
					if(HideInactive && !roomObj.gameObject.activeSelf)
					{
						continue;
					}
					
					if(j>0)
					{
						Transform prevObj = roomObjects[j-1].GetChild(0);
						Transform currentObj = roomObj.GetChild(0);
						xPos += prevObj.localScale.x/2 + GapDistance + currentObj.localScale.x/2;
					}
					else if(i>0)
					{
						List<Transform> prevGroup = newRoomObjects[newRoomObjects.Keys[i-1]];
						Transform prevObj = prevGroup[prevGroup.Count - 1].GetChild(0);
						Transform currentObj = roomObj.GetChild(0);
						xPos += prevObj.localScale.x/2 + GapDistance + currentObj.localScale.x/2;
					}
					
					roomObj.localPosition = new Vector3(xPos, roomObj.localPosition.y, roomObj.localPosition.z);
				}
			}
		}
	}
}
