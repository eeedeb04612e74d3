/*
 * Picks a platform's subset of app icons from the English or French icon array through fixed index
 * tables for iOS and Android; any other platform gets an empty array.
 */
using UnityEngine;

namespace ralnelin.data {
	public class IconDataScriptableObject : ScriptableObject {
		public LANGUAGE currentLanguage = LANGUAGE.English;
		public Texture2D[] englishIcons;
		public Texture2D[] frenchIcons;
		private static int[] iosIconIndexes = new int[] {
			10,
			9,
			7,
			6,
			4,
			3,
			2,
		};
		private static int[] androidIconIndexes = new int[] {
			9,
			5,
			3,
			1,
			0,
		};
		public Texture2D[] GetIconsFor(RuntimePlatform aRuntimePlaform) {
			int[] indexes = new int[0];
			switch (aRuntimePlaform) { 
			case RuntimePlatform.IPhonePlayer: 
				indexes = iosIconIndexes; 
				break; 
			case RuntimePlatform.Android: 
				indexes = androidIconIndexes; 
				break; 
			} 

			Texture2D[] orginal = new Texture2D[0];
			switch (currentLanguage) { 
			case LANGUAGE.English: 
				orginal = englishIcons; 
				break; 
			case LANGUAGE.French: 
				orginal = frenchIcons; 
				break; 
			} 
			Texture2D[] result = new Texture2D[indexes.Length];
			for(int i = 0; i < indexes.Length; i++) {
				// Table entries index the language array, so it needs more elements than the
				// largest index used: on Android, result[0] is orginal[9].
				result[i] = orginal[indexes[i]];
			}
			return result;
		}
	}

}
