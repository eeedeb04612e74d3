/*
 * Pitch piece that mirrors its target's local position instead of scrolling.
 */
using UnityEngine;

namespace ralnelin.ui
{	
	public class GreyPitch : Pitch
	{
		public Transform PitchTarget;
		
		protected override void Move()
		{
			this.transform.localPosition = this.PitchTarget.localPosition;
		}
	}
}
