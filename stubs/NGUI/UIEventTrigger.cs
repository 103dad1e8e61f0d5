// Stand-in for NGUI's UIEventTrigger: runs an EventDelegate list for each UICamera event
// message its object receives, with UIEventTrigger.current set to itself meanwhile.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	/// <summary>
	/// The trigger whose list is running; null otherwise.
	/// </summary>
	public static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (current != null)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = null;
		}
	}

	void OnClick()
	{
		Run(onClick);
	}

	void OnPress(bool pressed)
	{
		Run(pressed ? onPress : onRelease);
	}

	void OnDragOver(GameObject go)
	{
		Run(onDragOver);
	}

	void OnDragOut(GameObject go)
	{
		Run(onDragOut);
	}
}
