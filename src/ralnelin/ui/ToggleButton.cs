/*
 * Serves as the base for buttons that act as one selectable choice in a group. Start registers the
 * object under GroupName with ToggleButtonGroupManager, and a click asks the manager to select
 * this button. The manager then calls SetSelected on every member of the group.
 */
using UnityEngine;
using Common.Utils;

namespace ralnelin.ui {
	public abstract class ToggleButton : MonoBehaviour {
		
		public string GroupName;
		public string ButtonID;
		
		protected bool selected = false;
		
		protected virtual void Awake () {
		}

		protected virtual void Start () {
			ToggleButtonGroupManager.Instance.RegisterGroup(GroupName, gameObject);
		}
		
		protected virtual void OnClick () {
			ToggleButtonGroupManager.Instance.SelectToggleButton(GroupName, this);
		}

		/// <summary>
		/// This receives true for the chosen button and false for the others. The extra data is
		/// defined by each subclass.
		/// </summary>
		public abstract void SetSelected(bool isSelected, params object[] data);
	}
}
