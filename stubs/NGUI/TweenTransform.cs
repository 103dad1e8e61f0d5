// Stand-in for NGUI's TweenTransform: moves, turns and scales its object from one transform's
// placement to another's (from the object's own starting placement when from is unset).
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	bool m_bHasStart;
	Vector3 m_vStartPos;
	Quaternion m_qStartRot;
	Vector3 m_vStartScale;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null)
		{
			return;
		}
		if (from == null && !m_bHasStart)
		{
			m_bHasStart = true;
			m_vStartPos = transform.position;
			m_qStartRot = transform.rotation;
			m_vStartScale = transform.localScale;
		}
		Vector3 pos = from != null ? from.position : m_vStartPos;
		Quaternion rot = from != null ? from.rotation : m_qStartRot;
		Vector3 scale = from != null ? from.localScale : m_vStartScale;
		transform.position = pos * (1f - factor) + to.position * factor;
		transform.rotation = Quaternion.Lerp(rot, to.rotation, factor);
		transform.localScale = scale * (1f - factor) + to.localScale * factor;
	}

	/// <summary>
	/// The end is a transform, not a value, so there is nothing to copy.
	/// </summary>
	public override void SetEndToCurrentValue()
	{
	}
}
