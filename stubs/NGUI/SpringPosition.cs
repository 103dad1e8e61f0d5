// Stand-in for NGUI's SpringPosition: eases its object's local position to target each frame
// while enabled, then disables itself.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;

	[SerializeField] float m_fStrength = 10f;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPosition>();
		}
		sp.target = pos;
		sp.m_fStrength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 pos = Vector3.Lerp(transform.localPosition, target, 1f - (float)System.Math.Exp(-m_fStrength * Time.deltaTime));
		if ((pos - target).sqrMagnitude < 0.0001f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}
