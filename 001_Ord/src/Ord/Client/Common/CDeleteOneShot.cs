/*
 * Destroys its own game object DeleteTime seconds after Start when AutoDelete is set; otherwise
 * the object stays.
 */
using UnityEngine;
using System.Collections;

namespace Ord.Client.Common {
	public class CDeleteOneShot : MonoBehaviour  {
		public float	DeleteTime;
		public bool		AutoDelete;

		private IEnumerator Start() {
			if ( AutoDelete ) {
				yield return new WaitForSeconds( DeleteTime );
				Object.Destroy( gameObject );
			}
		} // Start()
	} // CDeleteOneShot
} // Ord.Client.Common
