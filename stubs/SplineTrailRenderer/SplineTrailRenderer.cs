// Stand-in for the SplineTrailRenderer asset: a trail drawn behind a moving object.
using UnityEngine;

/// <summary>
/// Draws nothing; holds the length set.
/// </summary>
public class SplineTrailRenderer : MonoBehaviour
{
	public float maxLength;

	public void Clear()
	{
	}
}
