// Stand-in for Unity Standard Assets (UnityStandardAssets.ImageEffects): the BloomOptimized camera effect.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// Draws nothing; holds the values set.
	/// </summary>
	public class BloomOptimized : MonoBehaviour
	{
		public float threshold;

		public float intensity;
	}
}
