// Stand-in for NGUI's UIGrid: lays its children out in a row, one cell (cellWidth) apart, in
// child order, on Reposition (and at Start, and on the next frame after repositionNow is set).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Places the children cell by cell; inactive ones are skipped when hideInactive is set.
	/// </summary>
	public void Reposition()
	{
		int x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf)
			{
				continue;
			}
			t.localPosition = new Vector3(x * cellWidth, 0f, t.localPosition.z);
			x++;
		}
	}
}
