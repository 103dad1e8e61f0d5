// Stand-in for NGUI's UIRoot: the top of a UI tree. The active roots are listed; the UI is laid
// out pixel for pixel, so its height is the screen's.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int activeHeight
	{
		get { return Screen.height; }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
