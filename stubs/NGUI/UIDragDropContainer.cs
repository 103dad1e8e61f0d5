// Stand-in for NGUI's UIDragDropContainer: marks a drop area; dropped items go under
// reparentTarget, or under the container when that is unset.
using UnityEngine;

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
