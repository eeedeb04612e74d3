// Stand-in of NGUI 2.x's panels and layout: UIPanel (clip range, reported through onChange),
// UIDrawCall's clipping kinds, UIDraggablePanel (moves its panel over the content), UIDragPanelContents,
// UIGrid (lays children out by cell) and NGUITools.AddWidgetCollider.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip
	}
}

public class UIPanel : MonoBehaviour
{
	public delegate void OnChangeDelegate();

	public OnChangeDelegate onChange;
	public UIDrawCall.Clipping clipping;
	public Vector2 clipSoftness;
	public float alpha = 1f;
	[SerializeField] Vector4 mClipRange;

	/// <summary>Centre (x, y) and size (z, w) of the clipped area in the panel's space.</summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange == value) return;
			mClipRange = value;
			if (onChange != null) onChange();
		}
	}

	public Transform cachedTransform { get { return transform; } }
}

public class UIDraggablePanel : IgnoreTimeScale
{
	public bool disableDragIfFits;
	public Vector2 relativePositionOnReset = Vector2.zero;

	UIPanel mPanel;

	/// <summary>The panel found on first use, kept so that it can still be reached while the scene unloads.</summary>
	public UIPanel panel
	{
		get
		{
			if (ReferenceEquals(mPanel, null)) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>The panel's widgets, in the panel's space.</summary>
	public Bounds bounds { get { return NGUITools.WidgetBounds(transform); } }

	public void ResetPosition()
	{
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
	}

	/// <summary>Shows the content from its left (x 0) to its right (x 1) and its top (y 0) to its bottom (y 1): the panel
	/// moves one way and its clip range the other, so the clipped area stays put over the moving content.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		Bounds b = bounds;
		Vector4 clip = p.clipRange;
		float hw = clip.z * 0.5f, hh = clip.w * 0.5f;
		float cx = Mathf.Lerp(b.min.x + hw, b.max.x - hw, x);
		float cy = Mathf.Lerp(b.max.y - hh, b.min.y + hh, y);
		p.cachedTransform.localPosition -= new Vector3(cx - clip.x, cy - clip.y, 0f);
		p.clipRange = new Vector4(cx, cy, clip.z, clip.w);
	}
}

public class UIDragPanelContents : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	/// <summary>Lays the children out left to right from (0, 0), a new line down every maxPerLine (0: one line).</summary>
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		for (int i = 0; i < list.Count; i++)
		{
			int column = maxPerLine > 0 ? i % maxPerLine : i;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(column * cellWidth, -line * cellHeight, list[i].localPosition.z);
		}
	}
}

public static class NGUITools
{
	/// <summary>Adds (or returns) the object's box collider, sized to its widgets and its children's.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = WidgetBounds(go.transform);
		box.center = b.center;
		box.size = b.size;
		return box;
	}

	/// <summary>The rectangles of the active widgets on root and under it, in root's space.</summary>
	internal static Bounds WidgetBounds(Transform root)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		for (int i = 0; i < widgets.Length; i++)
		{
			Vector2 size = widgets[i].relativeSize;
			Vector2 o = UIWidget.PivotOffset(widgets[i].pivot);
			Transform t = widgets[i].cachedTransform;
			Vector3 a = root.InverseTransformPoint(t.TransformPoint(new Vector3(-o.x * size.x, o.y * size.y, 0f)));
			Vector3 c = root.InverseTransformPoint(t.TransformPoint(new Vector3((1f - o.x) * size.x, (o.y - 1f) * size.y, 0f)));
			if (i == 0) b = new Bounds(a, Vector3.zero);
			b.Encapsulate(a);
			b.Encapsulate(c);
		}
		return b;
	}
}
