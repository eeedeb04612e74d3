/*
 * Holds Upsight credentials for iOS and Google Play in English and French; the token and secret
 * read only the Google Play entries, the French one when currentLanguage is French and the English
 * one otherwise.
 */
using UnityEngine;
using template = ralnelin.template;

namespace ralnelin.data {
	public class UpsightData : ScriptableObject {
		public LANGUAGE currentLanguage = LANGUAGE.English;
		public template.UpsightData iosEnglishUpsightData;
		public template.UpsightData googlePlayEnglishUpsightData;
		public template.UpsightData iosFranceUpsightData;
		public template.UpsightData googlePlayFranceUpsightData;

		public string AppToken {
			get { return (currentLanguage == LANGUAGE.French ? 
			              googlePlayFranceUpsightData.appToken : 
			              googlePlayEnglishUpsightData.appToken);}
		}

		public string AppSecret {
			get { return (currentLanguage == LANGUAGE.French ? 
			              googlePlayFranceUpsightData.appSecret : 
			              googlePlayEnglishUpsightData.appSecret);}
		}
	}
}
