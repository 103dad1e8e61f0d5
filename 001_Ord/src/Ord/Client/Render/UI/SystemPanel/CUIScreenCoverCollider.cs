/*
 * A screen-wide cover whose child collider is switched on or off through Enable. The instance is
 * fetched on first use from the menu manager's system panel and cached.
 */
using UnityEngine;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI.SystemPanel
{
	public class CUIScreenCoverCollider : MonoBehaviour 
	{
		#region メンバー
		static CUIScreenCoverCollider instance;

		private GameObject m_CoverObject;
		#endregion

		#region プロパティ
		public static CUIScreenCoverCollider Instance
		{
			// The first access finds the object through CMenuMan and keeps the component in a
			// static field.
			get { return instance = instance ?? CMenuMan.Instance.GetGUIParts("SystemPanel/ScreenCoverCollider").GetComponent<CUIScreenCoverCollider>();}
		}
		public bool Enable
		{
			set
			{
				// Enable can run before Awake if the object is still inactive, so the child is
				// looked up here when it has not been found yet.
				m_CoverObject = m_CoverObject ?? this.transform.FindChild("UI_ScreenCoverCollider").gameObject;
				m_CoverObject.SetActive( value );
			}
		}
		#endregion
		void Awake()
		{
			m_CoverObject = this.transform.FindChild("UI_ScreenCoverCollider").gameObject;
		}
	}
}
