/*
 * Pins a panel vertically: Awake records its clip-range Y and local Y, and each panel change puts
 * both back, leaving X, Z and W free.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class ClippingCenterPanel : MonoBehaviour
	{
		public UIPanel panel;

		private float clippingRangeY;
		private float positionY;

		void Awake()
		{
			if (panel == null)
			{
				panel = this.GetComponent<UIPanel>();
			}

			clippingRangeY = panel.clipRange.y;
			positionY = transform.localPosition.y;
		
			panel.onChange = OnChange;
		}

		void OnChange()
		{
			panel.clipRange = new Vector4(panel.clipRange.x, clippingRangeY, panel.clipRange.z, panel.clipRange.w);
			transform.localPosition = new Vector3(transform.localPosition.x, positionY, transform.localPosition.z);
		}
	}
}
