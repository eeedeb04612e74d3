/*
 * Defines how a sprite list is played onto materials: the mouth version ping-pongs forever, and
 * the eye version plays once and returns to the first frame; a single sprite is simply set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class RhythmFacialRendererBehavior {
	public abstract IEnumerator RunBehavior(FacialRendererComponent facialComponent, float spriteFrameTime, List<Material> targetMaterial);
}

public class RhythmFacialRendererBehaviorMouth : RhythmFacialRendererBehavior {

	public override IEnumerator RunBehavior(FacialRendererComponent facialComponent, float spriteFrameTime, List<Material> targetMaterial) {
		if (facialComponent.sprite.Length == 1) {

			for (int j = 0; j<targetMaterial.Count; j++) {
				targetMaterial[j].mainTexture = facialComponent.sprite[0];
			}
			
			yield break;
		}

		for (int j = 0; j<targetMaterial.Count; j++) {
			targetMaterial[j].mainTexture = facialComponent.sprite[facialComponent.sprite.Length-1];
		}
		yield return new WaitForSeconds(spriteFrameTime);
		
		while (true) {
			// With three sprites the frames run 2, then 1, 0, 0, 1, 2, 1, 0, 0, 1, 2 and so on, so
			// frame 0 shows twice in a row while the last frame shows once per cycle.
			for (int i = facialComponent.sprite.Length-2; i >= 0; i--) {
				for (int j = 0; j<targetMaterial.Count; j++) {
					targetMaterial[j].mainTexture = facialComponent.sprite[i];
				}
				yield return new WaitForSeconds(spriteFrameTime);
			}
	
			for (int i = 0; i< facialComponent.sprite.Length; i++) {
				for (int j = 0; j<targetMaterial.Count; j++) {
					targetMaterial[j].mainTexture = facialComponent.sprite[i];
				}
				yield return new WaitForSeconds(spriteFrameTime);
			}
		}	
	}
}

public class RhythmFacialRendererBehaviorEye : RhythmFacialRendererBehavior {

	public override IEnumerator RunBehavior(FacialRendererComponent facialComponent, float spriteFrameTime, List<Material> targetMaterial) {

		if (facialComponent.sprite.Length == 1) {

			for (int j = 0; j<targetMaterial.Count; j++) {
				targetMaterial[j].mainTexture = facialComponent.sprite[0];
			}
			
			yield break;
		}

		// Every material shows the same frame, spriteFrameTime per frame, so both eyes blink together.
		for (int i = 0; i< facialComponent.sprite.Length; i++) {
			for (int j = 0; j<targetMaterial.Count; j++) {
				targetMaterial[j].mainTexture = facialComponent.sprite[i];
			}
			yield return new WaitForSeconds(spriteFrameTime);
			
			// After the last frame's wait, the first frame is restored and the coroutine ends.
			if (i == facialComponent.sprite.Length-1) {
				for (int j = 0; j<targetMaterial.Count; j++) {
					targetMaterial[j].mainTexture = facialComponent.sprite[0];
				}
			}
		}					
	}
}
