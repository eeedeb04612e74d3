/*
 * Stores one serialized language value as an asset; MainApp loads it from Resources at startup.
 */
using UnityEngine;

public class LocalizationData : ScriptableObject
{
	[SerializeField][HideInInspector] private LANGUAGE currentLanguage;

	#region PROPERTIES

	public LANGUAGE CurrentLanguage
	{
		get 
		{
			return currentLanguage;
		}
		
		set 
		{
			currentLanguage = value;
		}
	}

	#endregion
}
