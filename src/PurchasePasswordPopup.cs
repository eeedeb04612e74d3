/*
 * A popup whose Show override does nothing for either value.
 */
using UnityEngine;
using ralnelin;

public class PurchasePasswordPopup : UIPopup {

	protected override void Show (bool show)
	{
		if(show)
		{
		}
	}
	
	
}
