// Stand-in for NGUI's UIRect: the base of widgets and panels, with an alpha, a rectangle and
// top/bottom anchors to another transform. Nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>
	/// Ties one edge to a point of the target: relative 0 is its bottom, 1 its top; plus absolute.
	/// </summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint topAnchor = new AnchorPoint { relative = 1f };
	public AnchorPoint bottomAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	/// <summary>
	/// Sets the rectangle from its bottom-left corner (x, y) and size.
	/// </summary>
	public abstract void SetRect(float x, float y, float width, float height);

	/// <summary>
	/// The rectangle in the parent's space (x, y = bottom-left corner).
	/// </summary>
	internal abstract Rect parentRect { get; }

	/// <summary>
	/// Nothing is cached about the anchor targets, so there is nothing to look up again.
	/// </summary>
	public void ResetAnchors()
	{
	}

	/// <summary>
	/// Moves the top and bottom edges to where the anchors put them; one anchor alone keeps the height.
	/// </summary>
	public void UpdateAnchors()
	{
		if (topAnchor.target == null && bottomAnchor.target == null)
		{
			return;
		}
		Rect r = parentRect;
		float top = topAnchor.target != null ? AnchorY(topAnchor) : r.y + r.height;
		float bottom = bottomAnchor.target != null ? AnchorY(bottomAnchor) : r.y;
		if (topAnchor.target == null)
		{
			top = bottom + r.height;
		}
		else if (bottomAnchor.target == null)
		{
			bottom = top - r.height;
		}
		SetRect(r.x, bottom, r.width, top - bottom);
	}

	/// <summary>
	/// The anchored edge's y in this rect's parent space.
	/// </summary>
	float AnchorY(AnchorPoint ap)
	{
		UIRect rect = ap.target.GetComponent<UIRect>();
		Vector3 bottom = ap.target.localPosition;
		Vector3 top = bottom;
		if (rect != null)
		{
			Rect r = rect.parentRect;
			bottom.y = r.y;
			top.y = r.y + r.height;
		}
		if (ap.target.parent != null)
		{
			bottom = ap.target.parent.TransformPoint(bottom);
			top = ap.target.parent.TransformPoint(top);
		}
		if (transform.parent != null)
		{
			bottom = transform.parent.InverseTransformPoint(bottom);
			top = transform.parent.InverseTransformPoint(top);
		}
		return Mathf.Lerp(bottom.y, top.y, ap.relative) + ap.absolute;
	}
}
