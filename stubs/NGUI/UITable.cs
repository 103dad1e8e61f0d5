// Stand-in for NGUI's UITable: stacks its active children top to bottom, each below the one
// before by the height of the widgets it holds, sorted by onCustomSort when set (else by name),
// on Reposition (and at Start, and on the next frame after repositionNow is set).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public Comparison<Transform> onCustomSort;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf)
			{
				children.Add(t);
			}
		}
		if (onCustomSort != null)
		{
			children.Sort(onCustomSort);
		}
		else
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		float y = 0f;
		foreach (Transform t in children)
		{
			// The child's widgets span [bottom, top] around its origin; its top goes at y.
			float top = 0f, bottom = 0f;
			bool any = false;
			foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
			{
				Rect r = w.parentRect;
				Vector3 lo = t.InverseTransformPoint(w.transform.parent.TransformPoint(new Vector3(0f, r.y, 0f)));
				Vector3 hi = t.InverseTransformPoint(w.transform.parent.TransformPoint(new Vector3(0f, r.y + r.height, 0f)));
				top = any ? Mathf.Max(top, hi.y) : hi.y;
				bottom = any ? System.Math.Min(bottom, lo.y) : lo.y;
				any = true;
			}
			t.localPosition = new Vector3(t.localPosition.x, y - top, t.localPosition.z);
			y -= top - bottom;
		}
	}
}
