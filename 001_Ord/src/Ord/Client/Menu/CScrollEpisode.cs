 using UnityEngine;
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Sound;
namespace Ord.Client.Menu
{
	/// <summary>
	/// Drag-scrolled list that moves only vertically.
	/// </summary>
	public class CScrollEpisode : MonoBehaviour
	{
		// Use this for initialization
		void Start () 
		{
		
		}
		
		// Update is called once per frame
		void Update () 
		{
		
		}

		void OnDragStart()
		{
		}
		
		public void OnDrag(Vector2 delta)
		{
			// The horizontal component is zeroed so dragging never moves the list sideways.
			delta.x = 0.0F;
			this.transform.localPosition += (Vector3)delta;
		}
		
		void OnDragEnd()
		{
		}
	}
}
