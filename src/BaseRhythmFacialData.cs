/*
 * Turns a CSV grid, indexed column then row, into a list of facial blocks, each a one-letter type
 * with a start and end time in seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseRhythmFacialData {

	public struct FacialBlock
	{
		public string facialType;
		public float startTime;
		public float endTime;
	}
	
	protected List<FacialBlock> facialBlockList = new List<FacialBlock>();

	public List<FacialBlock> FacialBlockList {
        get {
            return facialBlockList;
        }
    }

	public void ReadData(string[,] data)
	{
		// Skips row 0 and the last row; times are read as milliseconds, so "1500" becomes 1.5.
		for (int row = 1; row < data.GetLength(1)-1; row++ ) {
            FacialBlock block;
            block = new FacialBlock();
            block.facialType = data[1, row].Substring(0, 1);
            block.startTime = float.Parse(data[2, row]) / 1000.0f;
            block.endTime = float.Parse(data[3, row]) / 1000.0f;
            facialBlockList.Add(block);
        }	
	}
    
    
	
}
