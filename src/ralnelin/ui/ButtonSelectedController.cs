/*
 * Remembers one selected button ID per group in PlayerPrefs, keyed by the group name plus
 * "_BUTTON_GROUP", and saves prefs when destroyed. A null or empty group name is ignored, and
 * IsButtonSelected returns false for it.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class ButtonSelectedController : MonoBehaviour
	{
		void OnDestroy()
		{
			PlayerPrefs.Save();
		}

		public void SetSelectedButton(string groupName, string buttonID)
		{
			if (!string.IsNullOrEmpty(groupName))
			{
				PlayerPrefs.SetString(groupName + "_BUTTON_GROUP", buttonID);
			}
		}

		public void RemoveSelectedButton(string groupName, string buttonID)
		{
			if (!string.IsNullOrEmpty(groupName))
			{
				string id = PlayerPrefs.GetString(groupName + "_BUTTON_GROUP");
				// Clears the entry only when the stored ID is this button's, so removing an
				// unselected button keeps another button's selection.
				if (id.Equals(buttonID))
				{
					PlayerPrefs.SetString(groupName + "_BUTTON_GROUP", string.Empty);
				}
			}
		}
		
		public bool IsButtonSelected(string groupName, string buttonID)
		{
			if (!string.IsNullOrEmpty(groupName))
			{
				string id = PlayerPrefs.GetString(groupName + "_BUTTON_GROUP", string.Empty);

				return buttonID.Equals(id);
			}
			return false;
		}
	}
}
