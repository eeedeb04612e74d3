/*
 * Swaps a sprite's atlas and sprite name by the language stored in the LocalizationData resource,
 * once at Start, then resizes it to its pixel size. Awake loads that resource and always takes the
 * sprite from the same GameObject, replacing any assigned one. After applying, Start clears both
 * atlas fields, so the choice cannot be applied again later.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class UISpriteLocalization : MonoBehaviour
	{
		public LocalizationData localizationData;
		
		public UISprite sprite;
		public UIAtlas atlasUK;
		public string spriteNameUK;
		
		public UIAtlas atlasFR;
		public string spriteNameFR;
		
		public bool rememberScale;
		
		public bool updateNow;
		
		private LANGUAGE currentLanguage;
		
		private void Awake()
		{
			localizationData = Resources.Load<LocalizationData>("LocalizationData");
			
			sprite = GetComponent<UISprite>();
			
			currentLanguage = localizationData.CurrentLanguage;	
		}
		
		private void Start()
		{	
			SetUILocalizationEditorMode();
			
			atlasUK = null;
			atlasFR = null;
		}
		
		private void SetUILocalizationEditorMode()
		{
			switch (currentLanguage) 
			{
				case LANGUAGE.English:
					// With no atlas for the current language, the sprite keeps its atlas and name
					// but is still made pixel perfect below.
					if(atlasUK != null)
					{
						sprite.atlas = atlasUK;
						sprite.spriteName = spriteNameUK;
					}
					break;
				case LANGUAGE.French:
					if(atlasFR != null)
					{
						sprite.atlas = atlasFR;
						sprite.spriteName = spriteNameFR;
					}
					break;
			}
			
			Vector3 localScale = transform.localScale;
			sprite.MakePixelPerfect();
			
			// With rememberScale, the scale from before MakePixelPerfect is put back, so only the
			// sprite content changes, not its size.
			if(rememberScale)
			{
				transform.localScale = localScale;
			}
		}
	}
}
