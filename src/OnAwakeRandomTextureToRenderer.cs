/*
 * On Awake, puts one of the listed textures, picked at random, on this object's renderer material.
 */
using UnityEngine;

public class OnAwakeRandomTextureToRenderer : MonoBehaviour {

	public Texture2D[] randomizedTextures;
	
	void Awake () {
		renderer.material.mainTexture = randomizedTextures[Random.Range(0, randomizedTextures.Length)];
	}
}
