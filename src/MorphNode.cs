/*
 * Animates one value from a start to an end over an interval, keeping a double fVal and a rounded
 * int iVal. SetMorph plans the move, adding ramps through a FrictionNode when the ratios ask for
 * them. UpdateProp, called once per frame with Morph.FrameTime, advances fVal and snaps it to
 * fDest when it arrives or runs too long.
 */
using UnityEngine;

public class MorphNode
{
    public int iVal;
    public double fVal;
    public double fDest;

	public bool bStable = true;
	public double MovingRate = 0;
	public bool bIncreased = false;

	public FrictionNode Frict;

	public bool bManualUpdate = false;

	public MorphNode()
	{
		bManualUpdate = false;
		Frict = new FrictionNode();
	}
	~MorphNode()
	{
		Frict = null;
	}

	public void SetMorph(int Start, int End, double Interval, byte C1, byte C2)
	{
		// A zero or negative Interval skips planning and starts at End, so the node is stable at
		// once. Start equal to End also leaves it stable with MovingRate 0.
		if((Start != End) && (Interval > 0)) Frict.CalculateInfo(Start, End, -1, -1, Interval, C1, C2);
		iVal = (Interval > 0) ? Start : End;
		fVal = (Interval > 0) ? (float)Start : (float)End;
		fDest = End;
		bStable = (fVal == fDest);
		MovingRate = !bStable ? Frict.MovingRate : 0;
		bIncreased = ((End > Start) ? true : false);

	}
	public void SetMorph(double Start, double End, double Interval, byte C1, byte C2)
	{
		if((Start != End) && (Interval > 0)) Frict.CalculateInfo(Start, End, -1, -1, Interval, C1, C2);
		iVal = (Interval > 0) ? (int)Start : (int)End;
		fVal = (Interval > 0) ? Start : End;
		fDest = End;
		bStable = (fVal == fDest);
		MovingRate = !bStable ? Frict.MovingRate : 0;
		bIncreased = ((End > Start) ? true : false);
	}
	/// <summary>
	/// Like the overloads above, but it passes the F1 and F2 ratios in percent so the move can have
	/// ramps.
	/// </summary>
	public void SetMorph(int Start, int End, double F1Ratio, double F2Ratio, double Interval, byte C1, byte C2)
	{
		if((Start != End) && (Interval > 0)) Frict.CalculateInfo(Start, End, F1Ratio, F2Ratio, Interval, C1, C2);
		iVal = (Interval > 0) ? Start : End;
		fVal = (Interval > 0) ? (float)Start : (float)End;
		fDest = End;
		bStable = (fVal == fDest);
		MovingRate = !bStable ? Frict.MovingRate : 0;
		bIncreased = ((End > Start) ? true : false);
		
	}
	public void SetMorph(double Start, double End, double F1Ratio, double F2Ratio, double Interval, byte C1, byte C2)
	{
		if((Start != End) && (Interval > 0)) Frict.CalculateInfo(Start, End, F1Ratio, F2Ratio, Interval, C1, C2);
		iVal = (Interval > 0) ? (int)Start : (int)End;
		fVal = (Interval > 0) ? Start : End;
		fDest = End;
		bStable = (fVal == fDest);
		MovingRate = !bStable ? Frict.MovingRate : 0;
		bIncreased = ((End > Start) ? true : false);
	}
	public void SetManualUpdate(bool bManual)
	{
		bManualUpdate = bManual;
	}
	public void UpdateProp()
	{
		// Enabled friction yields the frame's distance from the phase integration. Otherwise the
		// move is linear at MovingRate: 0 to 10 over 2 seconds moves 0.1 per 0.02-second frame.
		if(!this.bStable)
		{
			if(Frict.IsEnabled())
			{
				double moved = Frict.UpdateFriction(Morph.FrameTime);
				if(this.bIncreased)
					this.fVal += moved;
				else
					this.fVal -= moved;
			}
			else
			{
				double moved = this.MovingRate * Morph.FrameTime;
				if(this.bIncreased)
					this.fVal += moved;
				else
					this.fVal -= moved;
			}
			// iVal is rounded toward the destination: at fVal 3.2 it becomes 4 when rising and 3
			// when falling. A whole fVal leaves iVal as it was.
			if(bIncreased)
			{
				if(fVal - Mathf.Floor((float)fVal) > 0) iVal = (int)(Mathf.Ceil((float)fVal));
			}
			else
			{
				if(fVal - Mathf.Floor((float)fVal) > 0) iVal = (int)(Mathf.Floor((float)fVal));
			}
			// Reaching or passing fDest, or having no rate, ends the move by snapping both values
			// to fDest.
			if((bIncreased && fVal >= fDest) || (!bIncreased && fVal <= fDest) || (MovingRate == 0))
			{
				iVal = (int)fDest;
				fVal = fDest;
				bStable = (fVal == fDest);
				MovingRate = 0;
			}
			else if(Frict.IsEnabled() && Frict.DoesTimeExceed())
			{
				// A friction move that runs past five times its interval is ended the same way.
				Frict.TestAreaLeft();
				iVal = (int)fDest;
				fVal = fDest;
				bStable = (fVal == fDest);
				MovingRate = 0;
			}
		}
	}
}
