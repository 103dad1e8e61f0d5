// Stand-in for NGUI's NGUITools: the two helpers the client calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// The first T on the object or one of its parents.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (; trans != null; trans = trans.parent)
		{
			T comp = trans.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	/// <summary>
	/// Tells the widgets below the object that their parent changed so they find their panel
	/// again; widgets here keep no panel, so there is nothing to tell.
	/// </summary>
	public static void MarkParentAsChanged(GameObject go)
	{
	}
}
