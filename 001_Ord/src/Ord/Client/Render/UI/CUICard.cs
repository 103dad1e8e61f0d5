/*
 * Empty component that declares no fields or methods.
 */
using UnityEngine;


namespace Ord.Client.Render.UI {
	public class CUICard : MonoBehaviour {
	


		

	}
}
