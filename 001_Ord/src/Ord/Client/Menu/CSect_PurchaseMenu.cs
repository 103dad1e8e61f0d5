/*
 * Registers a purchase menu section that adds nothing to the shared purchase base.
 */
using UnityEngine;

using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Render;


namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_PurchaseMenu")]
	public class CSect_PurchaseMenu : CSect_PurchaseBase
	{
	}

}
