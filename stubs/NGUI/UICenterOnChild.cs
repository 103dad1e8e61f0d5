// Stand-in for NGUI's UICenterOnChild: on CenterOn springs the view so the child sits in its
// middle, keeps it as centeredObject and calls onCenter; when it starts or is enabled it centres on
// the active child nearest the middle.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	GameObject m_oCentered;
	UIScrollView m_cScrollView;

	public GameObject centeredObject
	{
		get { return m_oCentered; }
	}

	void OnEnable()
	{
		m_cScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		Recenter();
	}

	void Start()
	{
		Recenter();
	}

	/// <summary>
	/// Centres on the active child nearest the middle of the view.
	/// </summary>
	void Recenter()
	{
		if (m_cScrollView == null)
		{
			return;
		}
		Transform nearest = null;
		float fNearest = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			float fDistance = OffsetFromCenter(child).sqrMagnitude;
			if (child.gameObject.activeInHierarchy && fDistance < fNearest)
			{
				nearest = child;
				fNearest = fDistance;
			}
		}
		CenterOn(nearest);
	}

	/// <summary>
	/// Offset of the child from the middle of the view, in the scroll view's space.
	/// </summary>
	Vector3 OffsetFromCenter(Transform child)
	{
		Transform view = m_cScrollView.transform;
		UIPanel panel = m_cScrollView.GetComponent<UIPanel>();
		Vector4 cr = panel != null ? panel.finalClipRegion : new Vector4(0f, 0f, 0f, 0f);
		Vector3 offset = view.InverseTransformPoint(child.position) - new Vector3(cr.x, cr.y, 0f);
		offset.z = 0f;
		if (m_cScrollView.movement == UIScrollView.Movement.Horizontal)
		{
			offset.y = 0f;
		}
		else if (m_cScrollView.movement == UIScrollView.Movement.Vertical)
		{
			offset.x = 0f;
		}
		return offset;
	}

	public void CenterOn(Transform target)
	{
		if (m_cScrollView == null)
		{
			m_cScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
		if (m_cScrollView == null || target == null)
		{
			return;
		}
		SpringPanel.Begin(m_cScrollView.gameObject, m_cScrollView.transform.localPosition - OffsetFromCenter(target), 8f);
		m_oCentered = target.gameObject;
		if (onCenter != null)
		{
			onCenter(m_oCentered);
		}
	}
}
