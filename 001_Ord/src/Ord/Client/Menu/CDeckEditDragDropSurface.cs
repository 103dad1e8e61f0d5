using UnityEngine;

namespace Ord.Client.Menu
{
	/// <summary>
	/// Marks the desk surface a dragged card can be dropped on: CDeckEditDragDropItem looks for it among the drop target's parents and places the card under it.
	/// </summary>
	public class CDeckEditDragDropSurface : MonoBehaviour
	{
	}
}
