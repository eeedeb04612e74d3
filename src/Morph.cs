/*
 * Owns a fixed set of MorphNode values plus a timer and advances them together. The static
 * FrameTime is shared by every Morph and read by MorphNode.UpdateProp, so SetFrameTime belongs
 * before UpdateProp each frame. UpdateProp advances the timer, then updates each node not set to
 * manual update.
 */
using UnityEngine;

public class Morph
{
    private MorphNode[] m_Node;
    private ushort m_NodeCount = 0;

    public Morph(ushort NodeCount)
    {
        m_NodeCount = NodeCount;
        m_Node = new MorphNode[m_NodeCount];
        for(ushort i = 0; i < m_NodeCount; i++)
        {
            m_Node[i] = new MorphNode();
        }
    }

    ~Morph()
    {
        if(m_NodeCount > 0)
        {
            for(ushort i = 0; i < m_NodeCount; i++)
            {
                m_Node[i] = null;
            }
            m_Node = null;
        }
    }

    public MorphNode Node(ushort index)
    {
        // Debug.Break pauses the editor on a bad index, and the array access that follows still
        // throws.
        if(index >= m_NodeCount) Debug.Break();
        return m_Node[index];
    }

	public static float FrameTime = 0;

	public static void SetFrameTime(float frameTime){
		FrameTime = frameTime;
	}
	
	public static float GetFrameTime(){
		return FrameTime;
	}

    private double TimeElapsed = 0;
    private double DestTimeElapsed = 0;

	private void CountTime()
	{
		TimeElapsed += FrameTime;
		// Elapsed time wraps back to zero past ten million.
		if(TimeElapsed > 10000000) TimeElapsed = 0;
	}
	public void ResetTime()
	{
		SetCurrentTime(0);
	}
	public void SetCurrentTime(double Time)
	{
		TimeElapsed = Time;
	}
	public void StartTimer(float duration)
	{
		ResetTime();
		DestTimeElapsed = duration;
	}
	public bool DoReachTime()
	{
		return (TimeElapsed >= DestTimeElapsed);
	}
	public double GetCurrentTime()
	{
		return TimeElapsed;
	}
	public double GetDestTime()
	{
		return DestTimeElapsed;
	}
	/// <summary>
	/// Elapsed minus destination: negative while the timer runs, zero or more once DoReachTime is
	/// true.
	/// </summary>
	public double GetRemainingTime()
	{
		return (TimeElapsed - DestTimeElapsed);
	}

	public void UpdateProp()
	{
        CountTime();
		for(ushort i = 0; i < m_NodeCount; i++)
		{
			if(!m_Node[i].bManualUpdate) m_Node[i].UpdateProp();
		}
	}
}
