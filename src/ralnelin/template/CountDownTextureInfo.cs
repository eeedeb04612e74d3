/*
 * Pairs a texture resource path with the audio time at which it shows.
 */
using UnityEngine;
using System;


namespace ralnelin.template{
	[Serializable()]
	public class CountDownTextureInfo {
		public string textureResourcePath;
		public float audioTimeToShowThisTexture;
	}
}
