// Stand-in for NGUI's UIPanel: holds the render order (depth, sortingOrder, startingRenderQueue),
// an alpha and the clip region (baseClipRegion moved by clipOffset) that scroll views move.
// Nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector2 clipOffset;

	/// <summary>
	/// Centre (x, y) and size (z, w) of the clip region in the panel's space.
	/// </summary>
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

	[SerializeField] float m_fAlpha = 1f;

	public override float alpha
	{
		get { return m_fAlpha; }
		set { m_fAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// The clip region after clipOffset; without clipping, the screen.
	/// </summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping == UIDrawCall.Clipping.None)
			{
				return new Vector4(0f, 0f, Screen.width, Screen.height);
			}
			return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
		}
	}

	public float height
	{
		get { return GetViewSize().y; }
	}

	public Vector2 GetViewSize()
	{
		Vector4 cr = finalClipRegion;
		return new Vector2(cr.z, cr.w);
	}

	internal override Rect parentRect
	{
		get
		{
			Vector4 cr = finalClipRegion;
			Vector3 pos = transform.localPosition;
			return new Rect(pos.x + cr.x - cr.z * 0.5f, pos.y + cr.y - cr.w * 0.5f, cr.z, cr.w);
		}
	}

	/// <summary>
	/// Sets the clip region to the rectangle (bottom-left corner and size, in the panel's space).
	/// </summary>
	public override void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
	}

	/// <summary>
	/// Rebuilds the panel's draw calls; nothing is drawn here.
	/// </summary>
	public void Refresh()
	{
	}
}
