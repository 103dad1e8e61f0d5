// Stand-in for Unity Standard Assets (UnityStandardAssets.ImageEffects): the MotionBlur camera effect.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// Draws nothing.
	/// </summary>
	public class MotionBlur : MonoBehaviour
	{
	}
}
