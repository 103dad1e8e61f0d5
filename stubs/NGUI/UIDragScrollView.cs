// Stand-in for NGUI's UIDragScrollView: holds the scroll view its object's drags would move (the
// one above it unless set). Touches only tap (UICamera), so no drag reaches it.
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
}
