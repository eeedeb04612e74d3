/*
 * Store item records kept in a ScriptableObject list. Each item's sold flag is mirrored in
 * PlayerPrefs under "STOREITEM_SOLD" plus its name, where 1 means sold. OnEnable loads the flags,
 * and setting CurrentLanguage picks which part of each item's InfoLine1 is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class StoreItemInfo
{
public string itemName;
public Texture2D image;
public bool bIsBrought;
public bool bIsLock;
public STOREITEM_TYPE itemType;
public STOREITEM_CATEGORY itemCategory;
public int price;
/// <summary>
/// Compared as an int with the number returned by the keypad.
/// </summary>
public int password;

public string infoLine1;
public string infoLine2;


[SerializeField]
private int currentLanguageIndex;
public void SetCurrentLanguage(int currentLanguageIndex)
{
	this.currentLanguageIndex = currentLanguageIndex;
}
public string InfoLine1
{
	get
	{
		// Texts for each language are separated by ';' and picked by index. With "Hat;Chapeau",
		// index 1 gives "Chapeau" and index 3 falls back to "Hat". Text with no ';' is returned
		// whole.
		string[] languageTexts = infoLine1.Split(';');
		if(languageTexts.Length>currentLanguageIndex)
		{
			return languageTexts[currentLanguageIndex];
		}
		else
		{
			return languageTexts[0];
		}
	}
}
public string InfoLine2
{
	get
	{
		return infoLine2;
	}
}
}

public class StoreItemData : ScriptableObject{

	[HideInInspector()]
	[SerializeField]
	private LANGUAGE currentLanguage = LANGUAGE.English;
	
	public LANGUAGE CurrentLanguage
	{
		get
		{
			return currentLanguage;
		}
		set
		{
			currentLanguage = value;
			// The enum's int value becomes the language index in every item.
			foreach(StoreItemInfo itemInfo in storeItemList)
			{
				itemInfo.SetCurrentLanguage((int)currentLanguage);
			}
		}
	}

    public List<StoreItemInfo> storeItemList = new List<StoreItemInfo>();

    void OnEnable()
    {
        LoadSoldData();
    }
	
	public void LoadSoldData()
	{
        for (int c = 0; c < StoreItemList.Count; ++c)
		{
            // Any stored value other than 1, or a missing key, reads as unsold.
            StoreItemList[c].bIsBrought = PlayerPrefs.GetInt("STOREITEM_SOLD"+StoreItemList[c].itemName,0)==1?true:false;
		}
	}
	
	public void SaveSoldData()
	{
        for (int c = 0; c < StoreItemList.Count; ++c)
		{
            PlayerPrefs.SetInt("STOREITEM_SOLD"+StoreItemList[c].itemName,StoreItemList[c].bIsBrought ? 1 : 0);
		}
	}

    public List<StoreItemInfo> StoreItemList
    {
        get
        {
            return storeItemList;
        }
    }
}
