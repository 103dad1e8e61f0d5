// Stand-in for NGUI's UIDragScrollView: its object's drags move the scroll view (the one above it
// unless set) with the touch, along the view's movement.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null)
		{
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null && scrollView.enabled)
		{
			scrollView.MoveRelative(delta);
		}
	}
}
