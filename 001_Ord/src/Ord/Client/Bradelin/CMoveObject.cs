/*
 * Drives a NavMeshAgent from test input. The Vertical and Horizontal axes push the agent directly,
 * a left click sends it to the clicked point, a right click warps it there, and a middle click
 * computes a path to the clicked point and keeps its corners. OnRenderObject draws those corners
 * as red lines relative to the Map0001 transform. OnGUI dumps nearest-edge and off-mesh-link
 * details into a text box. Start must run before the others because it fetches the agent, creates
 * the path, list and text buffer, and finds the map object.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


namespace Ord.Client.Bradelin
{

	/// <summary>
	/// 
	/// パスファインディング、オブジェクト移動のテスト用
	/// 
	/// </summary>

	public class CMoveObject : MonoBehaviour
	{

		private NavMeshAgent	m_cNaviAgent;						// キャラナビメッシュエージェント
		private NavMeshPath	m_cNaviPath;						// ナビゲーション経路
		/// <summary>
		/// Holds the corners of the last path with at least two corners; only CalcPath refills it.
		/// </summary>
		private List<Vector3> m_lsLines;							// 線分表示用
		private GameObject	m_hRootChar;							// ルートキャラ
		private Transform	m_tRootTrs;							// ルートトランスフォーム
		private StringBuilder	m_cText;								// デバッグ用文字

		public void	Awake()
		{
			// 初期化
		}

		public void	Start()
		{
			// 開始

			m_cNaviAgent		= GetComponent<NavMeshAgent>();
			m_cNaviPath		= new NavMeshPath();
		
			m_lsLines			= new List<Vector3>();
			// The scene must contain an object named Map0001, or the transform lookup on the next
			// line fails.
			m_hRootChar		= GameObject.Find( "Map0001" );
			m_tRootTrs		= m_hRootChar.transform;

			m_cText			= new StringBuilder( 1000 );
		}

		public void Update()
		{
			// 更新

			// 移動テスト

			Vector3 vDir	= Vector3.forward	* Input.GetAxis( "Vertical" ) +
					 Vector3.right		* Input.GetAxis( "Horizontal" );

			// Squared length above 0.01 means axis input longer than 0.1; for example, axes (0.05,
			// 0.05) give 0.005 and are ignored. Full input on one axis moves 5 units per second.
			if ( vDir.sqrMagnitude > 0.01f )
			{
				m_cNaviAgent.Move( vDir * Time.deltaTime * 5.0f );
			}

			// キャラクター移動

			if ( Input.GetMouseButtonDown( 0 ) )		// 方角指定
			{
				Ray cRay = Camera.main.ScreenPointToRay( Input.mousePosition );

				RaycastHit cHit = new RaycastHit();
				if ( Physics.Raycast( cRay, out cHit ) )
				{
					Debug.Log( string.Format( "{0}:{1} {2}", cHit.point.x, cHit.point.y, cHit.point.z ) );

					// Resume undoes the Stop issued by CalcPath, so a left click after a middle
					// click makes the agent move again.
					m_cNaviAgent.Resume();
					m_cNaviAgent.SetDestination( cHit.point );	
				}
			}

			if ( Input.GetMouseButtonDown( 1 ) )		// 座標指定
			{
				Ray cRay = Camera.main.ScreenPointToRay( Input.mousePosition );

				RaycastHit cHit = new RaycastHit();
				if ( Physics.Raycast( cRay, out cHit ) )
				{
					// Warp places the agent on the hit point directly, without following a path.
					m_cNaviAgent.Warp( cHit.point );		// ワープ
				}
			}

			// 経路計算

			if ( Input.GetMouseButtonDown( 2 ) )
			{
				CalcPath();
			}

		}

		public void OnRenderObject()
		{
			// 描画

			if ( m_cNaviPath.corners.Length	< 2	)	return;		// 点チョイスなし

			// Nothing is drawn until a middle click has produced a path with two or more corners.
			DebugPrims.DrawLineList( m_tRootTrs, m_lsLines, Color.red );
		}

		public void OnGUI()
		{
			// ＵＩ表示

			NavMeshHit	hit;												// エッジ付近
			// Edge details are appended only when a closest edge is found on any area.
			if ( NavMesh.FindClosestEdge( gameObject.transform.position, out hit, NavMesh.AllAreas ) )
			{
				m_cText.Append( string.Format( " hit  {0}\n",  hit.hit ) );
				m_cText.Append( string.Format( " dist {0}\n",  hit.distance ) );
				m_cText.Append( string.Format( " mask {0}\n",  hit.mask ) );
				m_cText.Append( string.Format( " pos {0:0.00} {1:0.00} {2:0.00}\n",  hit.position.x,  hit.position.y,  hit.position.z ) );
				m_cText.Append( string.Format( " nml {0:0.00} {1:0.00} {2:0.00}\n",  hit.normal.x,  hit.normal.y,  hit.normal.z ) );
			}

			m_cText.Append( string.Format( "OnNavMesh {0}\nOnOffMeshLink {1}\n", 
				m_cNaviAgent.isOnNavMesh, m_cNaviAgent.isOnOffMeshLink ) );

			// The link fields are printed every pass, even when valid is false.
			OffMeshLinkData		cOffMeshLinkData	= m_cNaviAgent.nextOffMeshLinkData;
			m_cText.Append( string.Format( "\n" ) );

			m_cText.Append( string.Format( " valid {0}\n",  cOffMeshLinkData.valid ) );
			m_cText.Append( string.Format( " stt {0:0.00} {1:0.00} {2:0.00}\n",  cOffMeshLinkData.startPos.x,  cOffMeshLinkData.startPos.y,  cOffMeshLinkData.startPos.z ) );
			m_cText.Append( string.Format( " end {0:0.00} {1:0.00} {2:0.00}\n",  cOffMeshLinkData.endPos.x,  cOffMeshLinkData.endPos.y,  cOffMeshLinkData.endPos.z ) );
			m_cText.Append( string.Format( " activated {0}\n",  cOffMeshLinkData.activated ) );
			m_cText.Append( string.Format( " linkType {0}\n",  cOffMeshLinkData.linkType ) );

			OffMeshLink		cOffMeshLink	= cOffMeshLinkData.offMeshLink;
			if ( cOffMeshLink != null )
			{
				m_cText.Append( string.Format( "\n" ) );

				m_cText.Append( string.Format( " activated {0}\n",  cOffMeshLink.activated ) );
				m_cText.Append( string.Format( " occupied {0}\n",  cOffMeshLink.occupied ) );
				m_cText.Append( string.Format( " area {0}\n",  cOffMeshLink.area ) );
				m_cText.Append( string.Format( " autoUpdatePositions {0}\n",  cOffMeshLink.autoUpdatePositions ) );
				m_cText.Append( string.Format( " biDirectional {0}\n",  cOffMeshLink.biDirectional ) );
				m_cText.Append( string.Format( " costOverride {0}\n",  cOffMeshLink.costOverride ) );
				m_cText.Append( string.Format( " startTransform {0}\n",  cOffMeshLink.startTransform ) );
				m_cText.Append( string.Format( " endTransform {0}\n",  cOffMeshLink.endTransform ) );

			}


			// Clearing the shared builder after display stops text from piling up across OnGUI
			// calls, which can happen several times per frame.
			GUI.TextField( new Rect( 10, 10, 300, 300 ) , m_cText.ToString() );
			m_cText.Length	= 0;

		}

		private void	CalcPath()
		{
			// パス探し

			Ray cRay = Camera.main.ScreenPointToRay( Input.mousePosition );

			RaycastHit cHit = new RaycastHit();
			if ( Physics.Raycast( cRay, out cHit ) )
			{
				m_cNaviPath.ClearCorners();

				// The destination is set and the path is computed into m_cNaviPath, then Stop
				// halts the agent so only the preview path is shown until a left click resumes it.
				m_cNaviAgent.SetDestination( cHit.point );	

				m_cNaviAgent.CalculatePath( cHit.point, m_cNaviPath );
				m_cNaviAgent.Stop();

				// With fewer than two corners, the previous line list is kept.
				if ( m_cNaviPath.corners.Length	< 2	)	return;		// 点チョイスなし

				m_lsLines.Clear();
				for ( int iI = 0 ; iI < m_cNaviPath.corners.Length ; iI++ )
				{
				        m_lsLines.Add( m_cNaviPath.corners[ iI ] );		//  経路を保存
				}
			}

		}

	}

}
