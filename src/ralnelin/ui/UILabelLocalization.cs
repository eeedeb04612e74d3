/*
 * Picks line width and line height for a label by the application language when the component
 * starts, using the English or French values; any other language leaves the label unchanged.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class UILabelLocalization : MonoBehaviour
	{
		public int maxWidthEN;
		public int maxHeightEN;

		public int maxWidthFR;
		public int maxHeightFR;
	
		public	UILabel label;
		
		
		private void Awake()
		{
			// An unassigned label is taken from the same GameObject.
			if(label == null)
			{
				label = GetComponent<UILabel>();	
			}
		}
		
		private void Start()
		{	
			switch (MainApp.ApplicationLanguage) 
			{
				case LANGUAGE.English:
					label.lineWidth = maxWidthEN;
					label.lineHeight = maxHeightEN;
					break;
				case LANGUAGE.French:
					label.lineWidth = maxWidthFR;
					label.lineHeight = maxHeightFR;
					break;
			}
		}
	}
}
