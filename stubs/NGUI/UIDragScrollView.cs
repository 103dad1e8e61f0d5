// Stand-in for NGUI's UIDragScrollView: passes the presses and drags its object receives to a
// scroll view (the one above it unless set), while it is enabled.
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

	void OnPress(bool pressed)
	{
		if (enabled && scrollView != null)
		{
			scrollView.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null)
		{
			scrollView.Drag(delta);
		}
	}
}
