/*
 * Copies the sprite name from the sibling UnitCard_UnitIllust sprite, unless one is assigned in
 * the inspector, onto this object's sprite. It then destroys the object after m_DeleteTime
 * seconds.
 */
using UnityEngine;
using System.Collections;


namespace Ord.Client.Render.UI {
	public class CUICardDeathAnimation : MonoBehaviour {
		public float m_DeleteTime;

		[SerializeField]
		private UISprite m_UnitIllustSprite;
	

		/// <summary>
		/// Start
		/// </summary>
		IEnumerator Start() {

			if (m_UnitIllustSprite == null) {
				m_UnitIllustSprite = transform.parent.FindChild("UnitCard_UnitIllust").GetComponent<UISprite>();
			}

			GetComponent<UISprite>().spriteName = m_UnitIllustSprite.spriteName;

			yield return new WaitForSeconds(m_DeleteTime);
			Destroy(gameObject);
		}
	}
}
