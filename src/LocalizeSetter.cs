/*
 * Once, copies the application language's enum name onto a sibling Localization component, then
 * removes itself.
 */
using UnityEngine;

public class LocalizeSetter : MonoBehaviour
{
	void Start ()
	{
		Localization local =  GetComponent<Localization>();
		if (local != null)
		{
			local.currentLanguage = MainApp.ApplicationLanguage.ToString();
		}
		Destroy(this);
	}
}
