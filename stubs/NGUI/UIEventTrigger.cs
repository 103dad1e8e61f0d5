// Stand-in for NGUI's UIEventTrigger: runs its onClick list when its object receives the OnClick
// message, with UIEventTrigger.current set to itself meanwhile. The other lists are held and not
// run (a press or drag message does nothing here).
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
}
