// Stand-in for Unity's Image Effects standard assets: the MotionBlur camera effect (named by the client without a namespace).
using UnityEngine;

/// <summary>
/// Draws nothing.
/// </summary>
public class MotionBlur : MonoBehaviour
{
}
