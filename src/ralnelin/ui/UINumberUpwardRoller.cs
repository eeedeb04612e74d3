/*
 * Counts a number up from FromNumber to ToNumber, adding Step every StepTime seconds while
 * started, and writes each new value to a label with Prefix and Postfix around it. Reset puts the
 * count back to FromNumber and stops it, and StartRollUpNumber resumes it, automatically at Start
 * unless StartAutomatically is off.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class UINumberUpwardRoller : MonoBehaviour
	{
		public float FromNumber;
		public float ToNumber = 10;
		public float Step = 1;
		public float StepTime = 0.5f;
		public UILabel Label;
		public bool RoundToInt;
		public string Prefix;
		public string Postfix;
		public bool StartAutomatically = true;
		
		public float Value
		{
			get{return value;}
		}
		
		private float value;
		private bool isStart;
		private float timeCounter;
		
		private void Awake()
		{
			Reset();
			
			if(Label == null)
			{
				Label = GetComponent<UILabel>();
			}
		}
		
		private void Start()
		{
			if(StartAutomatically)
			{
				StartRollUpNumber();
			}
		}
		
		private void Update()
		{
			if(isStart)
			{
				timeCounter += Time.deltaTime;
				
				// The timer only resets when a step is taken, so once the value reaches ToNumber
				// it keeps growing but nothing changes.
				if(timeCounter > StepTime)
				{
					if(value < ToNumber)
					{
						timeCounter = 0;
						value += Step;
						// The last step is clamped, so From 0, To 10, Step 3 shows 3, 6, 9 and
						// then 10 rather than 12.
						value = Mathf.Clamp(value, FromNumber, ToNumber);
						
						if(Label != null)
						{
							var displayValue = value;
							if (RoundToInt)
								displayValue = Mathf.Round(displayValue);
							// The "0,0" format groups thousands and shows at least two digits with
							// no decimals, so 5 shows as "05" and 1234.6 as "1,235" in cultures
							// that use commas.
							Label.text = Prefix + displayValue.ToString("0,0") + Postfix;
						}
					}
				}
			}
		}
		
		public void StartRollUpNumber()
		{
			isStart = true;
		}
		
		public void StopRollUpNumber()
		{
			isStart = false;
		}
		
		public void Reset()
		{
			isStart = false;
			// The label is not rewritten here, so it keeps its old text until the next step.
			value = FromNumber;	
			timeCounter = 0;
		}
	}
}
