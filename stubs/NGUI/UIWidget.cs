// Stand-in for NGUI's UIWidget: a rectangle with colour, depth, size and pivot that holds what
// is set and reports it back. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		Left = 3,
		Center,
	}

	public Color color = Color.white;
	public Material material;
	public int depth;
	public Pivot pivot = Pivot.Center;
	public bool autoResizeBoxCollider;

	[SerializeField] int m_iWidth = 100;
	[SerializeField] int m_iHeight = 100;
	[SerializeField] Texture m_cMainTexture;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public virtual Texture mainTexture
	{
		get { return m_cMainTexture; }
		set { m_cMainTexture = value; }
	}

	public int width
	{
		get { return m_iWidth; }
		set { SetDimensions(value, m_iHeight); }
	}

	public int height
	{
		get { return m_iHeight; }
		set { SetDimensions(m_iWidth, value); }
	}

	public Vector2 localSize
	{
		get { return new Vector2(m_iWidth, m_iHeight); }
	}

	public void SetDimensions(int w, int h)
	{
		m_iWidth = w;
		m_iHeight = h;
		if (autoResizeBoxCollider)
		{
			ResizeCollider();
		}
	}

	/// <summary>
	/// Where the transform sits in the rect: 0 is the left/bottom edge, 1 the right/top edge.
	/// </summary>
	Vector2 pivotOffset
	{
		get
		{
			int i = (int)pivot;
			return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
		}
	}

	internal override Rect parentRect
	{
		get
		{
			Vector3 pos = transform.localPosition;
			Vector2 po = pivotOffset;
			return new Rect(pos.x - po.x * m_iWidth, pos.y - po.y * m_iHeight, m_iWidth, m_iHeight);
		}
	}

	public override void SetRect(float x, float y, float w, float h)
	{
		Vector2 po = pivotOffset;
		Vector3 pos = transform.localPosition;
		pos.x = x + po.x * w;
		pos.y = y + po.y * h;
		transform.localPosition = pos;
		SetDimensions(Mathf.RoundToInt(w), Mathf.RoundToInt(h));
	}

	/// <summary>
	/// Fits the object's box collider to the widget's rectangle.
	/// </summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			Vector2 po = pivotOffset;
			box.center = new Vector3((0.5f - po.x) * m_iWidth, (0.5f - po.y) * m_iHeight, box.center.z);
			box.size = new Vector3(m_iWidth, m_iHeight, box.size.z);
		}
	}
}
