using UnityEngine;

/// <summary>
/// A shake that dies away: each added push moves the offset, which swings back through zero and
/// shrinks every frame (CGUIMan shakes a unit stone with it when the unit is hit).
/// </summary>
public class CWiggle
{
	/// <summary>Share of the offset kept each frame.</summary>
	private const float DAMPING = 0.8f;

	private Vector3 m_vMagnitude = Vector3.zero;

	public void AddMagnitude(Vector3 vAdd)
	{
		m_vMagnitude += vAdd;
	}

	/// <summary>
	/// One frame: the offset flips side and shrinks.
	/// </summary>
	public void Update()
	{
		m_vMagnitude *= -DAMPING;
		if (m_vMagnitude.sqrMagnitude < 0.01f)
		{
			m_vMagnitude = Vector3.zero;
		}
	}

	public Vector3 GetMagnitude()
	{
		return m_vMagnitude;
	}
}
