/*
 * Scrolls a draggable panel left or right each frame while this arrow is held, and hides and
 * disables the arrow once the panel reaches that end. The press state comes from the OnPress
 * message, and the end check runs whenever the panel's onChange fires, so the arrow's look only
 * updates after the panel first changes. Both use PanelUtil's 0-to-1 horizontal scroll value.
 */
using UnityEngine;

namespace ralnelin.ui
{
	public class UIScrollArrowButton : MonoBehaviour
	{
		public ScrollType ScrollTo;
		public UIDraggablePanel DraggablePanel;
		public float ScrollSpeed = 1;
		public UISprite Background;
		
		private bool isPressButton = false;
		
		void Start()
		{
			DraggablePanel.panel.onChange += OnPanelDragged;
		}
		
		void OnDestroy()
		{
			// Removing the handler here stops the panel from calling into a destroyed component.
			DraggablePanel.panel.onChange -= OnPanelDragged;
			DraggablePanel = null;
		}
		
		void Update()
		{
			if(isPressButton)
			{
				float currentValue = ralnelin.util.PanelUtil.CalculateScrollValue(DraggablePanel);
				
				switch (ScrollTo) 
				{
					case ScrollType.Left:
						if(currentValue > 0)
						{
							// The step is ScrollSpeed in 0-to-1 units each frame, not scaled by
							// frame time, so the default of 1 moves across the whole range in one
							// frame.
							DraggablePanel.SetDragAmount(currentValue- 1 * ScrollSpeed, 0, false);
						}
						break;
					case ScrollType.Right:
						if(currentValue < 1f)
						{
							DraggablePanel.SetDragAmount(currentValue+ 1 * ScrollSpeed, 0, false);
						}
						break;
				}
			}
		}
		
		private void OnPress(bool isPressButton)
		{
			this.isPressButton = isPressButton;
		}
		
		private void OnPanelDragged()
		{
			float scrollValue = ralnelin.util.PanelUtil.CalculateScrollValue(DraggablePanel);
			
			switch (ScrollTo) 
			{
				case ScrollType.Left:
					if(scrollValue <= 0)
					{
						// Turning off the collider as well as the sprite stops presses on an arrow
						// that can no longer scroll.
						collider.enabled = false;
						Background.enabled = false;
					}
					else
					{
						collider.enabled = true;
						Background.enabled = true;
					}
					break;
				case ScrollType.Right:
					if(scrollValue >= 1f)
					{
						collider.enabled = false;
						Background.enabled = false;
					}
					else
					{
						collider.enabled = true;
						Background.enabled = true;
					}
					break;
			}
		}
	}
}
