// Stand-in for UIUnityRenderer, an NGUI add-on that gives a Unity renderer (particles) an NGUI depth.
using UnityEngine;

/// <summary>
/// Draws nothing; holds the depth set.
/// </summary>
public class UIUnityRenderer : MonoBehaviour
{
	public int depth;
}
