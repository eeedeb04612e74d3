// Stand-in of NGUI 2.x's widgets (UIWidget, UISprite, UILabel, UITexture) and their assets (UIFont,
// UIAtlas): widgets keep their state. A widget's size is relativeSize times its transform's scale.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public Color color = Color.white;
	public int depth;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>Changing the pivot moves the transform so the widget stays where it is drawn.</summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			Vector2 before = PivotOffset(mPivot), after = PivotOffset(value);
			Vector2 size = relativeSize;
			Vector3 move = new Vector3((after.x - before.x) * size.x, (before.y - after.y) * size.y, 0f);
			cachedTransform.localPosition += Vector3.Scale(cachedTransform.localScale, move);
			mPivot = value;
		}
	}

	public Transform cachedTransform { get { return transform; } }

	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Puts the widget on whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	/// <summary>Where the pivot lies in the widget's rectangle: x 0 (left) to 1 (right), y 0 (top) to 1 (bottom).</summary>
	internal static Vector2 PivotOffset(Pivot p)
	{
		int i = (int)p;
		return new Vector2((i % 3) * 0.5f, (i / 3) * 0.5f);
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
	public int lineWidth;
	public int lineHeight;

	/// <summary>In font units: the longest line's character count by the line count.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest, lines.Length);
		}
	}

	public override void MakePixelPerfect()
	{
		if (font != null) cachedTransform.localScale = new Vector3(font.size, font.size, 1f);
		base.MakePixelPerfect();
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null) cachedTransform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
		base.MakePixelPerfect();
	}
}

public class UIFont : MonoBehaviour
{
	public int size = 16;
}

public class UIAtlas : MonoBehaviour
{
}
