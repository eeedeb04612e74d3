/*
 * In Start, sets the scale of the star run effect to the value chosen for the current screen size.
 * The check needs an exact width-and-height match with one of the four ResolutionConfig entries,
 * and the first match wins. With no match, or with no effect assigned, the scale is left as it is.
 */
using UnityEngine;

namespace ralnelin.ui {
	public class StarRunEffectController : MonoBehaviour {
		public Vector3 iPhoneScale;
		public Vector3 iPhone4Scale;
		public Vector3 iPhone5Scale;
		public Vector3 iPadScale;

		public Transform StarRunEffect;

		void Start () {
			if(StarRunEffect != null) {
				if(Screen.width == ResolutionConfig.iPhoneResolution.Width && Screen.height == ResolutionConfig.iPhoneResolution.Height) {
					StarRunEffect.localScale = iPhoneScale;
				} else if(Screen.width == ResolutionConfig.iPhone4Resolution.Width && Screen.height == ResolutionConfig.iPhone4Resolution.Height) {
					StarRunEffect.localScale = iPhone4Scale;
				} else if(Screen.width == ResolutionConfig.iPhone5Resolution.Width && Screen.height == ResolutionConfig.iPhone5Resolution.Height) {
					StarRunEffect.localScale = iPhone5Scale;
				} else if(Screen.width == ResolutionConfig.iPadResolution.Width && Screen.height == ResolutionConfig.iPadResolution.Height) {
					StarRunEffect.localScale = iPadScale;
				}
			}
		}
	}

}
