// Stand-in for NGUI's SpringPanel: eases a panel's object to a local position, moving its clip
// offset the other way so the view slides over the content, then disables itself.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	[SerializeField] Vector3 m_vTarget;
	[SerializeField] float m_fStrength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.m_vTarget = pos;
		sp.m_fStrength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, m_vTarget, 1f - (float)System.Math.Exp(-m_fStrength * Time.deltaTime));
		if ((after - m_vTarget).sqrMagnitude < 0.0001f)
		{
			after = m_vTarget;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
		}
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null)
		{
			sv.UpdateScrollbars();
		}
	}
}
