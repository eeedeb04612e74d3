/*
 * Scrolls a pitch sprite left at Speed units per second while the music plays, and destroys it
 * once it passes minimumX.
 */
using UnityEngine;

namespace ralnelin.ui
{	
	public class Pitch : MonoBehaviour
	{
		public float Speed;
		public AudioSource MusicSource;
		
		private float minimumX;
		
		private void Awake()
		{
			UISprite sprite = this.GetComponent<UISprite>();
			// Left-pivot sprites are removed once their full width is past x 0, right-pivot ones
			// at x 0; other pivots keep the default of 0.
			switch (sprite.pivot)
			{
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.BottomLeft:
				this.minimumX = -this.transform.localScale.x;
				break;
			case UIWidget.Pivot.TopRight:
			case UIWidget.Pivot.Right:
			case UIWidget.Pivot.BottomRight:
				this.minimumX = 0;
				break;
			}
		}
		
		private void Update()
		{
			if (this.MusicSource.isPlaying)
			{
				this.Move();
				this.RemoveAfterInvisible();
			}
		}
		
		protected virtual void Move()
		{
			this.transform.localPosition -= new Vector3(this.Speed * Time.deltaTime, 0, 0);
		}
		
		protected virtual void RemoveAfterInvisible()
		{
			if (this.transform.localPosition.x < this.minimumX)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
