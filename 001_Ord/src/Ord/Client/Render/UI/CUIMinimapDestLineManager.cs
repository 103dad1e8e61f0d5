using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Ord.Client.Render.UI;

namespace Ord.Client.Render.UI
{
	/// <summary>
	/// 目的地ライン管理
	/// </summary>
	public class CUIMinimapDestLineManager : MonoBehaviour
	{

		#region MemberVariables

		// メモ : 目的地となるポイントの表示
		public GameObject		m_DestinationPointPrefab;

		// メモ : 自身の親オブジェクト
		private CUIMinimapManager m_cMinimapMng;
		
		// メモ : 目的地となるポイントのUI
		private GameObject		m_DestPointUI;
		
		// メモ : 目的地となるポイントのオブジェクト
		private GameObject		m_DestPointObj;
		
		// メモ : 目的地ラインの最大本数
		private int				m_DestLineUseNum;
		
		// メモ : 目的地ラインの現在使う本数
		private int				m_DestLineUseNow;
		
		// メモ : 目的地オブジェクトを表示させているかどうか
		private bool			m_DestUseFlg;
		
		// メモ : 経路座標の配列
		private Vector3[]		m_aryDestLine;

		// メモ : 経路座標の配列ミニマップスモール用
		private Vector3[]		m_aryDestLineSmall;
		
		//メモ : 目的地ライン実体
		private LineRenderer	m_DestLine;

		#endregion



		#region MessageFunctions

		/// <summary>
		/// メモ : 生成
		/// </summary>
		void Awake()
		{
			// Starts hidden; SetDestinationLine sets this once a route of at least two points
			// arrives, and CoLineDispWait reads it to decide whether the destination marker is
			// shown.
			m_DestUseFlg = false;

			// メモ : 親オブジェクトのミニマップ管理を取得
			m_cMinimapMng = transform.parent.GetComponent<CUIMinimapManager>();

			// メモ : 目的地ポイントのオブジェクト取得
			m_DestPointObj	= transform.FindChild("DestinationPoint").gameObject;
			m_DestPointObj.SetActive( true );

			// メモ : 目的地地点を表示するUI
			m_DestPointUI				= m_DestinationPointPrefab;
			// This writes to the prefab reference assigned in the inspector, so the scale and the
			// 135 degree tilt apply to whatever object that field points at.
			m_DestPointUI.transform.localScale = Vector3.one;
			m_DestPointUI.transform.rotation = Quaternion.Euler(0, 0, 135);
			m_DestPointUI.SetActive( false );

			// メモ : 目的地に向かう線の子オブジェクト取得
			m_DestLine = transform.FindChild( "DestinationLine" ).GetComponent<LineRenderer>();
			// Only vertex 1 is reset here; the full vertex list is rebuilt by SetDestinationLine.
			m_DestLine.SetPosition( 1, Vector3.zero );
		}

		public void OnDisable()
		{
			// Setting both counters equal means UpdateDestinationLine treats the route as finished
			// and hides the line until a new route is set.
			m_DestLineUseNow	= 0;
			m_DestLineUseNum	= 0;
		}

		void Update()
		{
		}

		#endregion


		#region Methods

		/// <summary>
		/// 目的地用ラインの更新
		/// </summary>
		private void UpdateDestinationLine()
		{
			// メモ : 目的地オブジェクトを表示できない場合はラインも表示しない
			// メモ : 現在使用中の行列脚数が目的地ラインリストの数と同じだったら表示させない
			if( m_DestLineUseNow == m_DestLineUseNum || m_cMinimapMng.m_PlayerData == null )
			{
				// メモ : 経路情報の画像は使用しないので表示を強制で消す
				m_DestLine.enabled = false;
				m_DestPointUI.SetActive( false );
				return;
			}
			
			// メモ : 自分の現在位置を変換後待避
			Vector3 playerPos = ToMinimapFromMap( m_cMinimapMng.m_PlayerData.m_WorldPosition );

			// 現在使用中の行列脚数が目的地ラインリストの数と違っていたら
			if( m_DestLineUseNow != m_DestLineUseNum ) 
			{
				// メモ : ここで3以内にはいっていたら次の座標に行く
				//        3以上なら現在位置でラインを更新
				float distance = Vector3.Distance( playerPos, m_aryDestLine[m_DestLineUseNow] );
				// A route point within 3 minimap units of the player counts as reached; the vertex
				// count shrinks by one so the line drops that point.
				if( distance < 3.0f ) 
				{
					// The line holds the route reversed, so dropping the tail vertex removes the
					// point nearest the start. Example: 5 points with UseNow 1 leaves 4 vertices.
					m_DestLine.SetVertexCount( m_DestLineUseNum - m_DestLineUseNow );
					m_DestLineUseNow++;
				}
				else
				{
					// メモ : リストの最後尾は現在位置に更新
					m_aryDestLine[m_DestLineUseNow-1] = playerPos;
					// Vertex (UseNum - UseNow) is the player end of the reversed line, so the line
					// always starts at the player's current minimap position.
					m_DestLine.SetPosition( m_DestLineUseNum - m_DestLineUseNow, playerPos );
				}
			}
		}

		/// <summary>
		/// 目的地の描画線をセットする
		/// 推奨経路の経路情報から目的地の描画線座標を作成
		/// </summary>
		/// <param name="endPointArray">End position array.</param>
		public void SetDestinationLine( Vector3[] endPointArray )
		{

			// メモ : 自身のデータが無い場合なにもしない
			if( m_cMinimapMng.m_PlayerData == null ) {
				// Without player data there is no position to start the line from, so an incoming
				// route is ignored and the previous state is kept.
				return;
			}

			// 目的地の座標情報が1点以下ならここで処理終了
			if(endPointArray.Length <= 1)
			{
				// A single point or an empty array gives no segment to draw; only the marker is
				// hidden, and the counters keep their old values.
				m_DestPointUI.SetActive( false );
				return;
			}

			// 次の使用本数とこれから始まるインデックスをセット
			m_DestLineUseNum	= endPointArray.Length;
			// Index 0 is the route start, so tracking begins at the first point after it.
			m_DestLineUseNow	= 1;
			
			// ミニマップが表示状態に変更されてたらオブジェクトを表示
			if( m_cMinimapMng.GetMinimapBigFlg() )
				m_DestPointUI.SetActive( true );
			
			// メモ : 座標のゴミがでるので座標を切る
			m_DestPointObj.transform.position = new Vector3( 0, 0, 0 );
			
			// ミニマップの座標で目的地の座標が何処なのか算出する
			Vector3 uipos	= ToMinimapFromMap( endPointArray[ endPointArray.Length-1 ] );
			// Shifts the marker 15 units left and 15 up from the final route point on the minimap.
			uipos.x -= 15.0f;
			uipos.y += 15.0f;

			// メモ : オブジェクトに目的地の座標を代入
			m_DestPointObj.transform.localPosition = uipos;

			m_DestUseFlg	= true;

			// 座標を変換する
			List<Vector3> aryDestLine = new List<Vector3>();
			Vector3 pos;
			foreach ( Vector3 vert in endPointArray )
			{
				pos = ToMinimapFromMap( vert );
				aryDestLine.Add( pos );
			}
			// メモ : 配列へ変換
			m_aryDestLine = aryDestLine.ToArray();
			
			// メモ : 本数をセットする
			m_DestLine.SetVertexCount( m_aryDestLine.Length );

			// 目的地に線を引く
			for ( int i = 0; i < m_aryDestLine.Length; i++ )
			{
				// The vertices are written in reverse order: vertex 0 is the destination and the
				// last vertex is the route start.
				m_DestLine.SetPosition( i, m_aryDestLine[m_aryDestLine.Length - 1 - i] );
			}


			{
				// The line is built either way, but it is only drawn while the big map is open.
				if( m_cMinimapMng.GetMinimapBigFlg() ) {
					m_DestLine.enabled = true;
				} else {
					m_DestLine.enabled = false;
				}
			}
		}

		/// <summary>
		/// 目的地ラインの表示を消す
		/// 戻る処理で使用する
		/// </summary>
		public void DestinationLineReset()
		{
		}
		
		public void MinimapDispEnd()
		{
		}
		
		public void MinimapDispStart()
		{
		}
		
		/// <summary>
		/// ミニマップ表示開始する時に線が表示されないので強制で存在するように描画
		/// </summary>
		/// <returns>The line display wait.</returns>
		private IEnumerator CoLineDispWait()
		{
			// フレーム終了まで待ってからラインを表示する
			yield return new WaitForEndOfFrame();
			
			// ラインの描画を開始する
			m_DestLine.enabled = true;

			// 目的地を表示中かどうかでオブジェクトの表示を変える
			m_DestPointUI.SetActive( m_DestUseFlg );
		}


		#region Coordinate

		/// <summary>
		/// メモ : マップ座標をミニマップ座標に変換
		/// </summary>
		private Vector3 ToMinimapFromMap( Vector3 pos )
		{
			// Every Vector3 field is assigned before return, so the struct needs no initialiser.
			Vector3		uipos;
			
			// メモ : 拡大率を反映
			uipos.x		= pos.x * m_cMinimapMng.GetMapCollectionValueBig();
			// World Z becomes minimap Y, because the minimap is a top-down view laid on the UI
			// plane.
			uipos.y		= pos.z * m_cMinimapMng.GetMapCollectionValueBig();
			// A fixed z of 0.1 keeps every converted point on one UI depth.
			uipos.z		= 0.1f;
			
			return ( uipos );
		}
		
		/// <summary>
		/// メモ : マップ座標をミニマップスモールのミニマップ座標に変換
		/// </summary>
		private Vector3 ToMinimapFromMapSmall( Vector3 pos )
		{
			// Same mapping as ToMinimapFromMap but uses the small-map ratio; the two results
			// differ whenever the two ratios differ.
			Vector3		uipos;
			
			// メモ : 拡大率を反映
			uipos.x		= pos.x * m_cMinimapMng.GetMapCollectionValueSmall();
			uipos.y		= pos.z * m_cMinimapMng.GetMapCollectionValueSmall();
			uipos.z		= 0.1f;
			
			return ( uipos );
		}

		#endregion

		#endregion



		#region class CUIClass
		
		/// <summary>
		/// メモ : 目的地ミニマップ表示ライン用クラス
		/// </summary>
		public class CUIClass {
			
			// メモ : オブジェクト
			public GameObject		m_Obj;
			
			// メモ : スプライト
			public UISprite			m_Sprite;
		}

		#endregion
	}
}
