/*
 * Passes each press and release on this object to CTableMoveLimit.SetTableAct.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
public class CDeckEditDeskScroll : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		CTableMoveLimit.SetTableAct(isPressed);
	}

}
}
