/*
 * Swaps a UITexture's texture for the English or French one by the language in the
 * LocalizationData resource, once at Start, then resizes it to its pixel size. Awake loads that
 * resource and takes the UITexture from the same GameObject. Start then clears both texture
 * fields, so the swap is not applied again later.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class UITextureLocalization : MonoBehaviour
	{
		public LocalizationData localizationData;
		public UITexture uiTexture;
		
		public Texture textureUK;
		public Texture textureFR;
		
		public bool rememberScale;
		
		public bool updateNow;
		
		private LANGUAGE currentLanguage;
		
		private void Awake()
		{
			localizationData = Resources.Load<LocalizationData>("LocalizationData");
			uiTexture = GetComponent<UITexture>();
			
			currentLanguage = localizationData.CurrentLanguage;	
		}
		
		private void Start()
		{	
			SetUiDependOnLanguage();
			
			textureUK = null;
			textureFR = null;
		}
		
		private void SetUiDependOnLanguage()
		{
			switch (currentLanguage) 
			{
				case LANGUAGE.English:
					// A missing texture for the language leaves the current texture in place,
					// though it is still made pixel perfect.
					if(textureUK != null)
					{
						uiTexture.mainTexture = textureUK;
					}
					break;
				case LANGUAGE.French:
					if(textureFR != null)
					{
						uiTexture.mainTexture = textureFR;
					}
					break;
			}
			
			Vector3 localScale = transform.localScale;
			uiTexture.MakePixelPerfect();
			
			// rememberScale puts back the scale from before MakePixelPerfect, keeping the
			// on-screen size.
			if(rememberScale)
			{
				transform.localScale = localScale;
			}
		}
	}
}
