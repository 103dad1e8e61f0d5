using UnityEngine;

namespace Ord.Client.Battle
{
	/// <summary>
	/// A line marker placed on a unit's prefab for editing; units switch it off when they are born.
	/// </summary>
	public class CLineMarker : MonoBehaviour
	{
	}
}
