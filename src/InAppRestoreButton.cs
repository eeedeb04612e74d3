/*
 * Starts a store restore of purchases on click and spins the linked button until the store reports
 * the restore finished; French-language runs remove this component at start.
 */
using UnityEngine;
using Soomla.Store;

public class InAppRestoreButton : MonoBehaviour {

	public ButtonLoopAutoRotate loopRotateButton;

	// Use this for initialization
	void Start () {
		if(MainApp.ApplicationLanguage == LANGUAGE.French) {
			Destroy(this);
		} else {
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		}
	}
	
	void OnRestoreTransactionsFinished(bool success)
	{
		if(loopRotateButton != null) {
			loopRotateButton.Stop();
		}
	}

	void OnClick() {
		SoomlaStore.RestoreTransactions();
		if(loopRotateButton != null) {
			loopRotateButton.Run();
		}
	}
}
