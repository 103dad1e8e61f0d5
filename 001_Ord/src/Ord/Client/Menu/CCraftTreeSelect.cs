/*
 * Hides the selection template at start and finds mask materials by name.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CCraftTreeSelect : MonoBehaviour
	{
		public GameObject			m_oSelectTemplate;		//　テンプレート
		public GameObject			m_oDummy;				//　ダミー
		public Material[]			m_matMaskMaterial;		//　マスク用素材
		public void Start()
		{
			if( m_oSelectTemplate != null )
			{
				m_oSelectTemplate.SetActive( false );
			}
		}
		/// <summary>
		/// Searches linearly; the first name match wins, and null means none matched.
		/// </summary>
		public Material GetMaterial( string sMaskName )
		{
			foreach( Material obj in m_matMaskMaterial ){
				if( obj.name == sMaskName ){
					return obj;
				}
			}
			
			return null;
		}
	}
}
