/*
 * Works out how far a draggable panel is scrolled sideways, as a value from 0 at the left edge to
 * 1 at the right edge.
 */
using UnityEngine;

namespace ralnelin.util
{
	public class PanelUtil
	{
		public static float CalculateScrollValue(UIDraggablePanel draggablePanel)
		{
			Bounds b = draggablePanel.bounds;
			Vector2 min = b.min;
			Vector2 max = b.max;
			
			if(draggablePanel.panel.clipping == UIDrawCall.Clipping.SoftClip)
			{
				Vector2 v = draggablePanel.panel.clipSoftness;
				min -= v;
				max += v;
			}
			
			Vector4 clip = draggablePanel.panel.clipRange;
			float hw = clip.z * 0.5f;
			// left is how far the content reaches past the left clip edge, right how far past the
			// right edge, both measured from the unsoftened bounds.
			float left = clip.x - hw - b.min.x;
			float right = b.max.x - hw - clip.x;
			
			// Soft clipping only widens the total width used to turn the overhangs into fractions.
			float totalWidth = max.x - min.x;
			left = Mathf.Clamp01(left / totalWidth);
			right = Mathf.Clamp01(right / totalWidth);
			
			float ub = left + right;
			// Example: a clip centred at 0 and 10 wide over content from -5 to 15 gives left 0 and
			// right 10 and returns 0; content from -15 to 5 returns 1. Content that fits inside
			// the clip returns 0.
			float value = ub > 0.001f ? left / ub : 0f;
			
			return value;
		}
	}
}
