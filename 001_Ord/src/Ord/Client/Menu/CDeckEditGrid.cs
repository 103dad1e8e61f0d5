using UnityEngine;

namespace Ord.Client.Menu
{
	/// <summary>
	/// The grid of the deck (troops) area, on the grid root of the deck edit.
	/// </summary>
	public class CDeckEditGrid : UIGrid
	{
		/// <summary>NGUI's switch for gliding cards to their cells; this grid places them at once.</summary>
		public bool animateSmoothly = true;

		/// <summary>
		/// Puts a card in the grid and lays the grid out again.
		/// </summary>
		public void AddChild(Transform tChild)
		{
			tChild.parent = transform;
			Reposition();
		}
	}
}
