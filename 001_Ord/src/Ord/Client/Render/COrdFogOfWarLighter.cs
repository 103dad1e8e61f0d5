//
// COrdFogOfWarLighter.cs
//
// Ord - Fog of war zero プロジェクト　光源
//

using UnityEngine;

namespace Ord.Client.Render
{
	/// <summary>
	/// Every frame this object reports its position under slot No. A friendly one passes its
	/// SearchRange to the fog manager and is always shown. An enemy only reports its position and
	/// is shown when GetFogStatus(No) returns true.
	/// </summary>
	public class COrdFogOfWarLighter : MonoBehaviour 
	{
		public int No;
		public float SearchRange = 10.0f;				// パラメータ系は視界範囲の２分の１にしてくだされ。
		public bool isEnemy = false;
		private Transform m_Trans;
		private MeshRenderer m_MeshRenderer;

		private void Awake( )
		{
			m_Trans = transform;
			m_MeshRenderer = this.GetComponent<MeshRenderer>( );
		}

		private void Update( )
		{
			// FowのManagerに座席を確保します。
			if( !isEnemy ) {
				CRenderManager.FoW.SetLightingFogPosition( No, m_Trans.position, SearchRange );
				m_MeshRenderer.enabled = true;
			} else {
				CRenderManager.FoW.FowLight.SetPositionData( No, m_Trans.position );
				m_MeshRenderer.enabled = CRenderManager.GetFogStatus( No );
			}
		}
	}
}
