/// <summary>
/// Approximates a rising rate curve rate(t) = a·t², which reaches PeakRate at time Interval, by a
/// chain of straight segments held in FrictionSlopeNode objects. FrictionSlope.Update must run
/// first: it fixes a, then fills the first NodeUsedCount nodes with each segment's time span, end
/// rates, slope and trapezoid area. Callers then pick a node with FindNodeByTime and read a rate
/// from it with GetRate. With a non-negative MirrorOffset, the nodes instead describe the
/// time-reversed, falling curve, shifted by that offset.
/// </summary>
public class MORPHCONST{


	/// <summary>
	/// Size of FrictionSlope.Node; a NodeUsedCount above this makes Update index past the array and
	/// throw.
	/// </summary>
	public const byte	FrictionSlopeNodeCount =	10;

}

// 斜坡阻力曲线的区块
public class	FrictionSlopeNode{

	public	byte	m_Index;			// 区块的序号
	public	double	Slope;				// 曲线斜率
	public	double	Distance;			// 至 Height 为0 的有符号距离，正负取决于斜率
	public	double	Interval;			// 当前区块的长度

	// 针对特定应用场合所做的派生速读
	public	double	TimePoint1;		// 起始时间点
	public	double	TimePoint2;		// 终止时间点
	public	double	BaseRate;		// 起始速率：HSFALL方向时为较大的BaseHeight,  HSRISE方向时为较小的BaseHeight
	public	double	PeakRate;		// 终止速率：HSFALL方向时为较小的BaseHeight,  HSRISE方向时为较大的BaseHeight
	public	double	DistanceAdded;	// 它左侧所有区块distance的累加值 + 它自己的distance

	~FrictionSlopeNode(){
	}

	/// <summary>
	/// Interpolates linearly inside this segment, clamping the elapsed part to [0, Interval] so
	/// times outside the segment give its end rates. When mirrored it counts back from TimePoint2,
	/// where the falling curve has its lower rate BaseRate, so TimePoint1 yields PeakRate.
	/// </summary>
	public double	GetRate(double Time , bool bMirror)
	{
		if(!bMirror){
			double	LeftedTime	=	Time-TimePoint1;
			if(LeftedTime<0){
				LeftedTime	=	0;
			}
			else if(LeftedTime>Interval){
				LeftedTime	=	Interval;
			}

			return	BaseRate + LeftedTime*Slope;
		}
		else
		{
			double	LeftedTime	=	TimePoint2-Time;
			if(LeftedTime<0){
				LeftedTime	=	0;
			}
			else if(LeftedTime>Interval){
				LeftedTime	=	Interval;
			}

			return	BaseRate + LeftedTime*Slope;
		}
	}
}

public class	FrictionSlope{
	
	private	double	m_aPara;	// 曲线的二次项系数
	private	double	m_Interval;	// 时间. 极值总是在最底部取到
	private	double	m_PeakRate;	// 最顶部的速度 , 极值总是在最底部取到

	public	byte			m_NodeUsedCount	;			
	public	FrictionSlopeNode[]	Node	;

	public	FrictionSlope(){
		Node	=	new FrictionSlopeNode[MORPHCONST.FrictionSlopeNodeCount];
		for(byte	i=0 ; i<MORPHCONST.FrictionSlopeNodeCount;i++){
			Node[i]	=	new FrictionSlopeNode();	
		}
	}

	~FrictionSlope(){
		for(byte	i=0 ; i<MORPHCONST.FrictionSlopeNodeCount;i++){
			Node[i]	=	null;	
		}
		Node	=	null;
	}

	public	void	Reset(){

		m_aPara	=	0f;	
		m_Interval = 0f;
		m_PeakRate = 0f;

		m_NodeUsedCount	=	0		;							

	}


	public	void	Update(double Interval , double PeakRate ,byte NodeUsedCount ,double MirrorOffset ){

		UpdateGraph(Interval , PeakRate);
		UpdateNode(NodeUsedCount , MirrorOffset);
	}

	private	void	UpdateGraph(double Interval , double PeakRate){
	
		m_Interval	=	Interval;
		m_PeakRate	=	PeakRate;

		// Chosen so that a·Interval² equals PeakRate; e.g. Interval 2 and PeakRate 8 give a = 2,
		// so rate(t) = 2t². With Interval 0, bValid reports false.
		m_aPara  	=	m_PeakRate/(m_Interval * m_Interval);
	}

	public	bool	bValid(){
		return	m_Interval > 0;
	}

	private	double	GetInterval(){
		return	m_Interval;
	}


	// MirrorOffset >= 0 说明左右镜像面向速度, 右侧面向slide
	private	void	UpdateNode(byte NodeUsedCount , double MirrorOffset ){
		
		double	TotalDistance=0;

		m_NodeUsedCount	=	NodeUsedCount	;

		// Mirroring depends only on the sign of the offset; a negative offset is then zeroed, so
		// unmirrored nodes start at time 0.
		bool	bMirrored	=	(MirrorOffset>=0);

		if(MirrorOffset<0){
			MirrorOffset	=	0;
		}


		for(byte i =0 ; i< m_NodeUsedCount ; i++){
			// 反查索引
			Node[i].m_Index	=	i;
			// Equal slices of Interval/NodeUsedCount, shifted by the offset; e.g. Interval 2 with
			// 4 nodes makes node 1 span 0.5 to 1.0.
			Node[i].TimePoint1	=	MirrorOffset+i*m_Interval/m_NodeUsedCount;
			Node[i].TimePoint2	=	MirrorOffset+(i+1)*m_Interval/m_NodeUsedCount;

			Node[i].Interval	=	UnityEngine.Mathf.Abs((float)(Node[i].TimePoint1-Node[i].TimePoint2));
			if(!bMirrored){
				// End rates come from the parabola in single precision through Mathf; continuing
				// the example with a = 2, node 1 gets 0.5 and 2, giving slope 3.
				Node[i].BaseRate	=	m_aPara* UnityEngine.Mathf.Pow((float)Node[i].TimePoint1 , 2f);
				Node[i].PeakRate	=	m_aPara* UnityEngine.Mathf.Pow((float)Node[i].TimePoint2 , 2f);
				Node[i].Slope		=	UnityEngine.Mathf.Abs((float)(Node[i].PeakRate-Node[i].BaseRate))/Node[i].Interval;
				Node[i].Distance	=	GetNodeArea(i);
			}
			else{
				// Evaluates the parabola at the time left until the curve's end, so rates fall as
				// i grows and BaseRate belongs to the later end.
				Node[i].BaseRate	=	m_aPara* UnityEngine.Mathf.Pow((float)(m_Interval - (Node[i].TimePoint2-MirrorOffset)) , 2f);
				Node[i].PeakRate	=	m_aPara* UnityEngine.Mathf.Pow((float)(m_Interval - (Node[i].TimePoint1-MirrorOffset)) , 2f);
				Node[i].Slope		=	UnityEngine.Mathf.Abs((float)(Node[i].PeakRate-Node[i].BaseRate))/Node[i].Interval;
				// A reversed node has the same area as its mirror-image unmirrored node, hence the
				// reversed index.
				Node[i].Distance	=	GetNodeArea((byte)(m_NodeUsedCount-1-i));
			}

		

			Node[i].DistanceAdded	=	0	;


			TotalDistance		+=		Node[i].Distance;
		}



	}

	private	double	GetNodeArea(byte index){

		// Trapezoid area of slice index with width h = Interval/N: h·(a(ih)² + a((i+1)h)²)/2
		// simplifies to a·h³·(i²+i+0.5). For a = 2, h = 0.5, index 1: 2·2.5·0.125 = 0.625.
		return	m_aPara*(index*index+index+0.5) * (m_Interval * m_Interval * m_Interval)/(m_NodeUsedCount *	m_NodeUsedCount*	m_NodeUsedCount);
	}
	
	public	byte	FindNodeByTime(double Time){
		
		if(Time<0){
			Time	=	0;
		}
		else if(Time>m_Interval){
			Time	=	m_Interval;
		}
		
		// The cast floors the slice number; e.g. Interval 2, 10 nodes, Time 0.75 gives 3. Time
		// equal to Interval gives NodeUsedCount, which is pulled back to the last node below.
		byte	Index	=	(byte)(Time/m_Interval * m_NodeUsedCount);

		if(Index	==	m_NodeUsedCount){
			Index=	(byte)(m_NodeUsedCount-1);
		}

		return Index;
	}

	public	byte	GetNodeCount(){
		return	m_NodeUsedCount;
	}

	
	public	void	TestAreaLeft(){
		for(byte	i =0 ;	i< m_NodeUsedCount	;i++){
			if(UnityEngine.Mathf.Abs((float)(Node[i].DistanceAdded-Node[i].Distance))>0.0001f){

			}
		}
	}
}
