/*
 * Holds only empty region markers, with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace Ord.Client{
	public class CTestDeckEdit : MonoBehaviour {
		#region Init

		#endregion

		#region Set & Reset
		
		#endregion

		#region Get

		#endregion

		#region Load

		#endregion

		#region Save

		#endregion

		#region State
		
		#endregion

		#region Update

		#endregion

		#region Other

		#endregion

	}
}
