// Stand-in for NGUI's UIScrollView: a view (its UIPanel's clip region) over the widgets below
// it. Moving the view moves the object the other way and its clip offset with it; the drag
// amount (0 = start, 1 = end) is kept in step with its scroll bars. It moves when the code scrolls it or
// sets its bars, and with a drag on a UIDragScrollView (MoveRelative). Nothing is drawn.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public enum DragEffect
	{
		Momentum = 1,
		MomentumAndSpring,
	}

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public float momentumAmount = 35f;
	public bool smoothDragStart = true;
	public Vector3 currentMomentum = Vector3.zero;

	[SerializeField] UIProgressBar m_cHorizontal;
	[SerializeField] UIProgressBar m_cVertical;
	bool m_bSettingBars;

	/// <summary>
	/// A drag moves the view at once; none is ever in progress between frames.
	/// </summary>
	public bool isDragging
	{
		get { return false; }
	}

	public UIProgressBar horizontalScrollBar
	{
		get { return m_cHorizontal; }
		set { m_cHorizontal = Hook(m_cHorizontal, value); }
	}

	public UIProgressBar verticalScrollBar
	{
		get { return m_cVertical; }
		set { m_cVertical = Hook(m_cVertical, value); }
	}

	/// <summary>
	/// Follows the new bar's value instead of the old one's.
	/// </summary>
	UIProgressBar Hook(UIProgressBar old, UIProgressBar bar)
	{
		if (old != null)
		{
			EventDelegate.Remove(old.onChange, OnScrollBar);
		}
		if (bar != null)
		{
			EventDelegate.Add(bar.onChange, OnScrollBar);
		}
		return bar;
	}

	void OnScrollBar()
	{
		if (!m_bSettingBars)
		{
			UpdatePosition();
		}
	}

	UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>
	/// The box around the widgets below this object, in its space.
	/// </summary>
	bool GetBounds(out Vector2 min, out Vector2 max)
	{
		min = max = Vector2.zero;
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			if (w.gameObject == gameObject || !w.enabled)
			{
				continue;
			}
			Rect r = w.parentRect;
			Transform parent = w.transform.parent;
			foreach (Vector3 corner in new[] { new Vector3(r.x, r.y, 0f), new Vector3(r.x + r.width, r.y + r.height, 0f) })
			{
				Vector3 p = transform.InverseTransformPoint(parent.TransformPoint(corner));
				min = any ? new Vector2(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y)) : p;
				max = any ? new Vector2(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y)) : p;
				any = true;
			}
		}
		return any;
	}

	/// <summary>
	/// Moves the view over the content by d: the object moves by -d and the clip offset by +d.
	/// </summary>
	void MoveView(Vector2 d)
	{
		transform.localPosition -= new Vector3(d.x, d.y, 0f);
		UIPanel p = panel;
		if (p != null)
		{
			p.clipOffset += d;
		}
	}

	Vector4 viewRegion
	{
		get
		{
			UIPanel p = panel;
			return p != null ? p.finalClipRegion : new Vector4(0f, 0f, Screen.width, Screen.height);
		}
	}

	/// <summary>
	/// Puts the view at the fraction x of the horizontal range and y of the vertical range
	/// (0: left/top edge of the content, 1: right/bottom edge).
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector2 min, max;
		if (!GetBounds(out min, out max))
		{
			return;
		}
		Vector4 cr = viewRegion;
		Vector2 shift = Vector2.zero;
		if (movement != Movement.Vertical)
		{
			float range = Mathf.Max(0f, max.x - min.x - cr.z);
			shift.x = min.x + x * range - (cr.x - cr.z * 0.5f);
		}
		if (movement != Movement.Horizontal)
		{
			float range = Mathf.Max(0f, max.y - min.y - cr.w);
			shift.y = max.y - y * range - (cr.y + cr.w * 0.5f);
		}
		MoveView(shift);
		if (updateScrollbars)
		{
			UpdateScrollbars();
		}
	}

	/// <summary>
	/// Sets the bars' values and sizes from where the view stands over the content.
	/// </summary>
	public void UpdateScrollbars()
	{
		Vector2 min, max;
		if (!GetBounds(out min, out max))
		{
			return;
		}
		Vector4 cr = viewRegion;
		m_bSettingBars = true;
		try
		{
			SetBar(m_cHorizontal, max.x - min.x, cr.z, cr.x - cr.z * 0.5f - min.x);
			SetBar(m_cVertical, max.y - min.y, cr.w, max.y - (cr.y + cr.w * 0.5f));
		}
		finally
		{
			m_bSettingBars = false;
		}
	}

	static void SetBar(UIProgressBar bar, float content, float view, float scrolled)
	{
		if (bar == null)
		{
			return;
		}
		float range = content - view;
		bar.value = range > 0f ? scrolled / range : 0f;
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null)
		{
			sb.barSize = content > 0f ? view / content : 1f;
		}
	}

	/// <summary>
	/// Puts the view where its scroll bars say.
	/// </summary>
	public void UpdatePosition()
	{
		SetDragAmount(m_cHorizontal != null ? m_cHorizontal.value : 0f, m_cVertical != null ? m_cVertical.value : 0f, false);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, true);
	}

	/// <summary>
	/// Moves the content by relative along the view's movement (the view the other way), as a drag does.
	/// </summary>
	public void MoveRelative(Vector3 relative)
	{
		Vector2 d = movement == Movement.Horizontal ? new Vector2(relative.x, 0f) : new Vector2(0f, relative.y);
		MoveView(-d);
		UpdateScrollbars();
	}

	/// <summary>
	/// A wheel-like step: positive moves the view a quarter of its size towards the start.
	/// </summary>
	public void Scroll(float delta)
	{
		Vector4 cr = viewRegion;
		Vector2 d = movement == Movement.Horizontal ? new Vector2(-delta * cr.z * 0.25f, 0f) : new Vector2(0f, delta * cr.w * 0.25f);
		MoveView(d);
		RestrictWithinBounds();
	}

	/// <summary>
	/// Brings the view back inside the content at once.
	/// </summary>
	void RestrictWithinBounds()
	{
		Vector2 min, max;
		if (!GetBounds(out min, out max))
		{
			return;
		}
		Vector4 cr = viewRegion;
		Vector2 shift = Vector2.zero;
		if (movement != Movement.Vertical)
		{
			float left = cr.x - cr.z * 0.5f;
			shift.x = Mathf.Clamp(left, min.x, Mathf.Max(min.x, max.x - cr.z)) - left;
		}
		if (movement != Movement.Horizontal)
		{
			float top = cr.y + cr.w * 0.5f;
			shift.y = Mathf.Clamp(top, System.Math.Min(max.y, min.y + cr.w), max.y) - top;
		}
		MoveView(shift);
		UpdateScrollbars();
	}
}
