/*
 * Holds the unit and deck capacities that purchase sections share as static state.
 */
using UnityEngine;

using Ord.Common;
using Ord.Client.Common;

namespace Ord.Client.Menu
{
	public class CSect_PurchaseBase : CSect_Base
	{
		static protected	int		m_CurrentUnitCap = 0;
		static protected	int		m_CurrentDeckCap;

	}
}
