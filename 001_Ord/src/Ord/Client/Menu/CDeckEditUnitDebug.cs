using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Menu
{
	/// <summary>
	/// Debug setting of the deck edit: with b_DebugFlg the deck edit lays out these unit numbers
	/// instead of the player's units.
	/// </summary>
	public class CDeckEditUnitDebug : MonoBehaviour
	{
		public bool b_DebugFlg = false;

		/// <summary>Unit numbers put in the troops (deck) area.</summary>
		public List<int> TroopsAreaUnitNoList = new List<int>();

		/// <summary>Unit numbers put on the desk.</summary>
		public List<int> DeskAreaUnitNoList = new List<int>();
	}
}
