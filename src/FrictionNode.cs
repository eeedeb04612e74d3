/*
 * Plans and plays back a move over a distance within a set time as up to three phases: an F1 ramp,
 * a constant-rate N part and an F2 ramp, each ramp averaging between a third and a half of the
 * peak MovingRate. CalculateInfo must run first. It splits the time between the phases, derives
 * MovingRate and hands each ramp to a FrictionSlope. Each frame UpdateFriction advances CountTime
 * and picks a mode from where CountTime falls against F1NTimePoint and NF2TimePoint. CalcualteArea
 * then integrates the rate between PrevCountTime and CountTime and returns the distance moved in
 * that frame. The AreaLeft and AreaSize fields track what each phase still owes and has covered.
 */
using UnityEngine;

public class FrictionNode
{
    public double TotalDistance = 0;
	public double F1Distance = 0;
	public double NDistance = 0;
	public double F2Distance = 0;

    public double TotalInterval = 0;
	public double F1Interval = 0;
	public double NInterval = 0;
	public double F2Interval = 0;
	/// <summary>
	/// Times, counted from the start of the move, at which F1 hands over to N and N hands over to
	/// F2. Each is pushed far past the end when the later phase is absent.
	/// </summary>
	public double F1NTimePoint = 0;
	public double NF2TimePoint = 0;

	public FrictionSlope F1;
	public FrictionSlope F2;

	public double F1Slope = 0; // not used
	public double F2Slope = 0; // not used
	public double MovingRate = 0;

	/// <summary>
	/// Seconds since CalculateInfo. PrevCountTime keeps the value from the end of the previous
	/// UpdateFriction call, so the pair bounds the span integrated each frame.
	/// </summary>
	private float CountTime = 0;
	private float PrevCountTime = 0;

	/// <summary>
	/// Distance each phase still owes. CalculateInfo sets it to the phase distance, CalcualteArea
	/// subtracts each frame's piece, and the AreaSize fields add the same pieces up.
	/// </summary>
	public double F1AreaLeft = 0;
	public double F2AreaLeft = 0;
	public double NAreaLeft = 0;

	public double F1AreaSize = 0;
	public double F2AreaSize = 0;
	public double NAreaSize = 0;

	public FrictionNode()
	{
		F1 = new FrictionSlope();
		F2 = new FrictionSlope();
	}
	~FrictionNode()
	{
		F1 = null;
		F2 = null;
	}
	public void ResetTiming()
	{
		CountTime = PrevCountTime = 0.0f;
	}
	public void IncreaseTiming(float frameTime)
	{
		CountTime += frameTime;
	}
	public void UpdateTiming()
	{
		PrevCountTime = CountTime;
	}
	/// <summary>
	/// True once CountTime passes five times the planned interval. MorphNode uses this to snap to
	/// the destination when the integration does not arrive by itself.
	/// </summary>
	public bool DoesTimeExceed()
	{
		if(CountTime > (TotalInterval * 5)) return true;
		return false;
	}

	/// <summary>
	/// With the default ratios both ramps get zero time, so this is false and MorphNode moves at a
	/// constant MovingRate without calling UpdateFriction.
	/// </summary>
	public bool IsEnabled()
	{
		return ((F1Interval > 0) || (F2Interval > 0));
	}

	public void CalculateInfo(double Start, double End, double F1Ratio, double F2Ratio, double Interval, byte C1, byte C2)
	{
		//initialization check
		if(F1Ratio == -1) F1Ratio = 0;
		if(F2Ratio == -1) F2Ratio = 100;
		// Ratios arrive as percentages of the distance: F1 ends at F1Ratio and F2 starts at
		// F2Ratio. So -1 for both means no ramps, and 25 with 75 gives each ramp a quarter.
		F1Ratio /= 100; F2Ratio /= 100;

		TotalDistance = (Mathf.Abs((float)(Start - End)));
		TotalInterval = Interval;

		// F2 covers the part after the F2Ratio point, and N takes what lies between the two ramps.
		F1Distance = F1Ratio * TotalDistance;
		F2Distance = (1 - F2Ratio) * TotalDistance;
		NDistance = TotalDistance - (F1Distance + F2Distance);

		// Each ramp covers k times MovingRate per second, where k = (C²+0.5)/(3C²), which is 0.5
		// for C = 1 and nears a third as C grows. The other intervals are written as multiples of
		// F1Interval, and those multiples are normalised so the three intervals add up to
		// TotalInterval.
		if(F1Distance > 0)
		{
			double F2Slope = (((((F2Distance / F1Distance) * ((3 * (Mathf.Pow(C2, 2))) / ((Mathf.Pow(C2, 2)) + 0.5f))) * ((Mathf.Pow(C1, 2) + 0.5f) / (3 * (Mathf.Pow(C1, 2)))))));
			double NSlope = (((NDistance / F1Distance) * ((Mathf.Pow(C1, 2) + 0.5f) / (3 * (Mathf.Pow(C1, 2))))));
			double total = (1 + F2Slope + NSlope);
			F1Interval = TotalInterval / total;
			F2Interval = F1Interval * F2Slope;
			NInterval = F1Interval * NSlope;
		}
		else if(F2Distance > 0)
		{
			// Without F1 the same scaling is done against F2. For example, distance 100 with F2 on
			// the last 25, C2 = 1 and Interval 3 gives NSlope = 75/25 * 0.5 = 1.5, F2Interval = 3
			// / 2.5 = 1.2 and NInterval = 1.8.
			double NSlope = (((NDistance / F2Distance) * ((Mathf.Pow(C2, 2) + 0.5f) / (3 * (Mathf.Pow(C2, 2))))));
			F1Interval = 0;
			F2Interval = TotalInterval / (1 + NSlope);
			NInterval = F2Interval * NSlope;
		}
		else
		{
			// No ramps, so the whole interval runs at a constant rate and IsEnabled reports false.
			F1Interval = 0;
			F2Interval = 0;
			NInterval = TotalInterval;
		}

		// A missing later phase pushes its boundary to ten times the interval, beyond the
		// five-times cutoff of DoesTimeExceed. UpdateFriction then stays in mode 0 when only F1
		// exists, or in mode 1 when F2 is absent.
		F1NTimePoint = ((NInterval > 0) || (F2Interval > 0) ? F1Interval : TotalInterval * 10);
		NF2TimePoint = (F2Interval > 0) ? (F1Interval + NInterval) : TotalInterval * 10;
		// Example: a distance of 100 split 25/50/25, with C1 = C2 = 1 and Interval 3, gives every
		// interval 1 and MovingRate 50. N covers 50 and each other part covers 0.5 * 50 * 1 = 25.
		// An absent part adds nothing, so a zero C for it never divides by zero.
		MovingRate = TotalDistance / (((F1Interval > 0) ? (((Mathf.Pow(C1, 2) + 0.5f) / (3 * (Mathf.Pow(C1, 2))))
			              * F1Interval) : 0) + NInterval + ((F2Interval > 0) ? (((Mathf.Pow(C2, 2) + 0.5f) / (3 * (Mathf.Pow(C2, 2))))
			              * F2Interval) : 0));

		// Both slopes are reset, and only the phases that have time are rebuilt from the new
		// MovingRate and C values. F2 also receives NF2TimePoint, while F1 gets -1.
		F1.Reset();
		F2.Reset();
		
		if((F1Interval > 0) || (F2Interval > 0))
		{
			if(F1Interval > 0) F1.Update(F1Interval, MovingRate, C1, -1);
			if(F2Interval > 0) F2.Update(F2Interval, MovingRate, C2, NF2TimePoint);
		}

		// Timing restarts so the first UpdateFriction integrates from zero.
		ResetTiming();

		F1AreaLeft = F1Distance;
		F2AreaLeft = F2Distance;
		NAreaLeft = NDistance;

		F1AreaSize = 0;
		F2AreaSize = 0;
		NAreaSize = 0;
	}

	/// <summary>
	/// Mode 0 means the whole span lies in F1, mode 1 that it ends in N, and mode 2 that it ends in
	/// F2. When the span starts in an earlier phase, that phase is finished off first. Each piece
	/// is also added to the DistanceAdded of the FrictionSlope node it fell in.
	/// </summary>
	public double CalcualteArea(byte Mode)
	{
		double TotalArea = 0;
		double NArea = 0;
		double F1Area = 0;
		double F2Area = 0;

		if(Mode == 0) //PrevCountTime < F1NTimePoint ~ CountTime < F1NTimePoint (Only F1 exist)
		{
			// Both ends of the span are looked up among F1's nodes. Within one node the rate
			// changes linearly, so the area there is a trapezoid.
			byte prevTimePoint = F1.FindNodeByTime(PrevCountTime);
			byte TimePoint = F1.FindNodeByTime(CountTime);

			if(prevTimePoint == TimePoint)
			{
				double prevRate = F1.Node[prevTimePoint].GetRate(PrevCountTime, false);
				double currentRate = F1.Node[prevTimePoint].GetRate(CountTime, false);

				// Trapezoid rule: dt times the average of the two rates. For example, dt 0.1 with
				// rates 2 and 4 gives 0.05 * 2 + 0.1 * 2 = 0.3.
				F1Area += (0.5f * (CountTime - PrevCountTime)) * (currentRate - prevRate) + ((CountTime - PrevCountTime)) * prevRate;
				F1.Node[prevTimePoint].DistanceAdded += F1Area;
			}
			else
			{
				// The span crosses node boundaries. The first node is closed up to its TimePoint2
				// at PeakRate, the last is opened from its TimePoint1 at BaseRate, and each node
				// between them adds its full Distance.
				for(byte i=prevTimePoint; i<=TimePoint; i++)
				{
					if(i == prevTimePoint)
					{
						double prevRate = F1.Node[i].GetRate(PrevCountTime, false);
						double peakRate = F1.Node[i].PeakRate;

						double AreaAdded = 0.5 * (F1.Node[i].TimePoint2 - PrevCountTime) * (peakRate - prevRate) + ((F1.Node[i].TimePoint2 - PrevCountTime) * prevRate);
						F1Area += AreaAdded;
						F1.Node[i].DistanceAdded += AreaAdded;
					}
					else if(i == TimePoint)
					{
						double baseRate = F1.Node[i].BaseRate;
						double currentRate = F1.Node[i].GetRate(CountTime, false);

						double AreaAdded = (0.5 * (CountTime - F1.Node[i].TimePoint1) * (currentRate - baseRate)) + ((CountTime - F1.Node[i].TimePoint1) * baseRate);
						F1Area += AreaAdded;
						F1.Node[i].DistanceAdded += AreaAdded;
					}
					else
					{
						double AreaAdded = F1.Node[i].Distance;
						F1Area += AreaAdded;
						F1.Node[i].DistanceAdded += AreaAdded;
					}
				}
			}
		}
		else if(Mode == 1) // F1NTimePoint ~ CountTime ~ (NF2TimePoint)(,beyond might exist)
		{
			// The frame crossed from F1 into N. F1's remaining nodes are added whole, and N is
			// charged only from F1NTimePoint on.
			if(PrevCountTime < F1NTimePoint)
			{
				byte prevTimePoint = F1.FindNodeByTime(PrevCountTime);
				byte MaxTimePoint = (byte)(F1.GetNodeCount() - 1);

				for(byte i=prevTimePoint; i<=MaxTimePoint; i++)
				{
					if(i == prevTimePoint)
					{
						double prevRate = F1.Node[i].GetRate(PrevCountTime, false);
						double peakRate = F1.Node[i].PeakRate;

						double AreaAdded = 0.5 * (F1.Node[i].TimePoint2 - PrevCountTime) * (peakRate - prevRate) + ((F1.Node[i].TimePoint2 - PrevCountTime) * prevRate);
						F1Area += AreaAdded;
						F1.Node[i].DistanceAdded += AreaAdded;
					}
					else
					{
						double AreaAdded = F1.Node[i].Distance;
						F1Area += AreaAdded;
						F1.Node[i].DistanceAdded += AreaAdded;
					}
				}
				NArea = (MovingRate * (CountTime - F1NTimePoint));
			}
			else
			{
				// Inside N the rate is the constant MovingRate.
				NArea = (MovingRate * (CountTime - PrevCountTime));
			}
		}
		else // F1/NTimePoint ~ CountTime ~ F2TimePoint (All exist)
		{
			// The frame starts in F1 and ends in F2, so all of N is added and F2 is integrated
			// from its beginning.
			if(PrevCountTime < F1NTimePoint)
			{
				byte prevTimePoint = F1.FindNodeByTime(PrevCountTime);
				byte MaxTimePoint = (byte)(F1.GetNodeCount() - 1);

				for(byte i=prevTimePoint; i<=MaxTimePoint; i++)
				{
					if(i == prevTimePoint)
					{
						double prevRate = F1.Node[i].GetRate(PrevCountTime, false);
						double peakRate = F1.Node[i].PeakRate;

						double AreaAdded = 0.5 * (F1.Node[i].TimePoint2 - PrevCountTime) * (peakRate - prevRate) + ((F1.Node[i].TimePoint2 - PrevCountTime) * prevRate);
						F1Area += AreaAdded;
						F1.Node[i].DistanceAdded += AreaAdded;
					}
					else
					{
						double AreaAdded = F1.Node[i].Distance;
						F1Area += AreaAdded;
						F1.Node[i].DistanceAdded += AreaAdded;
					}
				}
				NArea = (MovingRate * (NF2TimePoint - F1NTimePoint));
				if(F2.bValid())
				{
					// The frame began before F2, so the span starts at F2's first node. Node
					// lookup in F2 uses time counted from NF2TimePoint.
					byte NCurTimePoint = 0;
					byte CurTimePoint = F2.FindNodeByTime(CountTime - NF2TimePoint);

					if(NCurTimePoint == CurTimePoint)
					{
						double prevRate = F2.Node[NCurTimePoint].PeakRate;
						double currentRate = F2.Node[NCurTimePoint].GetRate(CountTime, true);
						
						// An F2 node starts at PeakRate, so the trapezoid runs from PeakRate to
						// the current rate.
						F2Area += (0.5f * (CountTime - NF2TimePoint)) * (prevRate - currentRate) + ((CountTime - NF2TimePoint)) * currentRate;
						F2.Node[NCurTimePoint].DistanceAdded += F2Area;
					}
					else
					{
						for(byte i=NCurTimePoint; i<=CurTimePoint; i++)
						{
							if(i == CurTimePoint)
							{
								double prevRate = F2.Node[i].PeakRate;
								double currentRate = F2.Node[i].GetRate(CountTime, true);
								
								double AreaAdded = (0.5 * (CountTime - F2.Node[i].TimePoint1) * (prevRate - currentRate)) + ((CountTime - F2.Node[i].TimePoint1) * currentRate);
								F2Area += AreaAdded;
								F2.Node[i].DistanceAdded += AreaAdded;
							}
							else
							{
								double AreaAdded = F2.Node[i].Distance;
								F2Area += AreaAdded;
								F2.Node[i].DistanceAdded += AreaAdded;
							}
						}
					}
				}
			}
			else if(PrevCountTime < NF2TimePoint)
			{
				// The frame started inside N, so only the rest of N up to NF2TimePoint is added
				// before F2.
				NArea = (MovingRate * (NF2TimePoint - PrevCountTime));
				if(F2.bValid())
				{
					byte NCurTimePoint = 0;
					byte CurTimePoint = F2.FindNodeByTime(CountTime - NF2TimePoint);

					if(NCurTimePoint == CurTimePoint)
					{
						double prevRate = F2.Node[NCurTimePoint].PeakRate;
						double currentRate = F2.Node[NCurTimePoint].GetRate(CountTime, true);
						
						F2Area += (0.5f * (CountTime - NF2TimePoint)) * (prevRate - currentRate) + ((CountTime - NF2TimePoint)) * currentRate;
						F2.Node[NCurTimePoint].DistanceAdded += F2Area;
					}
					else
					{
						for(byte i=NCurTimePoint; i<=CurTimePoint; i++)
						{
							if(i == CurTimePoint)
							{
								double prevRate = F2.Node[i].PeakRate;
								double currentRate = F2.Node[i].GetRate(CountTime, true);
								
								double AreaAdded = (0.5 * (CountTime - F2.Node[i].TimePoint1) * (prevRate - currentRate)) + ((CountTime - F2.Node[i].TimePoint1) * currentRate);
								F2Area += AreaAdded;
								F2.Node[i].DistanceAdded += AreaAdded;
							}
							else
							{
								double AreaAdded = F2.Node[i].Distance;
								F2Area += AreaAdded;
								F2.Node[i].DistanceAdded += AreaAdded;
							}
						}
					}
				}
			}
			else
			{
				// Both ends lie in F2. The first node is closed at BaseRate up to its TimePoint2,
				// the last is opened at PeakRate from its TimePoint1, and nodes between them add
				// their full Distance.
				if(F2.bValid())
				{
					byte prevTimePoint = F2.FindNodeByTime(PrevCountTime - NF2TimePoint);
					byte TimePoint = F2.FindNodeByTime(CountTime - NF2TimePoint);
					
					if(prevTimePoint == TimePoint)
					{
						double prevRate = F2.Node[prevTimePoint].GetRate(PrevCountTime, true);
						double currentRate = F2.Node[prevTimePoint].GetRate(CountTime, true);
						
						F2Area += (0.5f * (CountTime - PrevCountTime)) * (prevRate - currentRate) + ((CountTime - PrevCountTime)) * currentRate;
						F2.Node[prevTimePoint].DistanceAdded += F2Area;
					}
					else
					{
						for(byte i=prevTimePoint; i<=TimePoint; i++)
						{
							if(i == prevTimePoint)
							{
								double prevRate = F2.Node[i].GetRate(PrevCountTime, true);
								double baseRate = F2.Node[i].BaseRate;
								
								double AreaAdded = 0.5 * (F2.Node[i].TimePoint2 - PrevCountTime) * (prevRate - baseRate) + ((F2.Node[i].TimePoint2 - PrevCountTime) * baseRate);
								F2Area += AreaAdded;
								F2.Node[i].DistanceAdded += AreaAdded;
							}
							else if(i == TimePoint)
							{
								double prevRate = F2.Node[i].PeakRate;
								double currentRate = F2.Node[i].GetRate(CountTime, true);
								
								double AreaAdded = (0.5 * (CountTime - F2.Node[i].TimePoint1) * (prevRate - currentRate)) + ((CountTime - F2.Node[i].TimePoint1) * currentRate);
								F2Area += AreaAdded;
								F2.Node[i].DistanceAdded += AreaAdded;
							}
							else
							{
								double AreaAdded = F2.Node[i].Distance;
								F2Area += AreaAdded;
								F2.Node[i].DistanceAdded += AreaAdded;
							}
						}
					}
				}
			}
		}

		// The per-phase pieces update the owed and covered totals before the frame's distance is
		// returned.
		TotalArea += (NArea + F1Area + F2Area);
		F1AreaLeft -= F1Area;
		F2AreaLeft -= F2Area;
		NAreaLeft -= NArea;

		F1AreaSize += F1Area;
		F2AreaSize += F2Area;
		NAreaSize += NArea;

		return TotalArea;
	}

	/// <summary>
	/// Runs once per frame in a fixed order: advance the clock, integrate, then copy CountTime into
	/// PrevCountTime so the next frame starts where this one ended. A CountTime exactly at
	/// NF2TimePoint still counts as mode 1.
	/// </summary>
	public double UpdateFriction(float frameTime)
	{
		double distance = 0;
		IncreaseTiming(frameTime);
		if(CountTime < F1NTimePoint) distance = CalcualteArea(0); // Use F1's CalculateArea (Mode0)
		else if(CountTime <= NF2TimePoint) distance = CalcualteArea(1); // F1/N - N/F2 Boundary (Mode1)
		else distance = CalcualteArea(2); // Use F2/N's CalculateArea (Mode2)
		UpdateTiming();
		return distance;
	}

	/// <summary>
	/// Passes through to both slopes. MorphNode calls this when DoesTimeExceed cuts a move off.
	/// </summary>
	public void TestAreaLeft()
	{
		F1.TestAreaLeft();
		F2.TestAreaLeft();
	}
}
