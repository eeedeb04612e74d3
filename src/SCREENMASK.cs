using UnityEngine;

/// <summary>
/// A full-screen colour whose alpha fades from one value to another over a duration; transparent
/// until the first fade.
/// </summary>
public class SCREENMASK
{
	private Color color;
	private Texture2D texture;
	private float fromAlpha;
	private float toAlpha;
	private float duration;
	private float elapsed;

	public SCREENMASK(Color color)
	{
		this.color = color;
		texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, Color.white);
		texture.Apply();
	}

	public void fade(float from, float to, float duration)
	{
		fromAlpha = from;
		toAlpha = to;
		this.duration = duration;
		elapsed = 0f;
	}

	public void update()
	{
		elapsed = Mathf.Min(elapsed + Time.deltaTime, duration);
	}

	public bool isStable()
	{
		return elapsed >= duration;
	}

	public void render()
	{
		float alpha = duration > 0f ? Mathf.Lerp(fromAlpha, toAlpha, elapsed / duration) : toAlpha;
		if (alpha <= 0f)
			return;
		GUI.color = new Color(color.r, color.g, color.b, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
	}
}
