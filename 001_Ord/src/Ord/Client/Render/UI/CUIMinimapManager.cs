/*
 * Coordinates a two-mode minimap: a small map and a big map that are swapped by activating one
 * child object and deactivating the other, plus a timed weapon-targeting sequence shown on the big
 * map. Awake caches child objects and texture widths, Start derives view radii from sprite
 * heights, and Update recomputes each frame the scale factors that turn world distances into
 * map-local UI units. Other components read these factors, radii and the mode flag through the
 * getters. The big factor stays 0 until Update has run while active with a non-zero camera
 * distance, and the small one until Update or GetMapCollectionValueSmall sets it. The weapon flow
 * runs MinimapWeaponAction, a grow animation and a countdown; TapBigMap then sends one server
 * request, and a shrink animation returns to small mode.
 */
using UnityEngine;
using System.Collections;
using Ord.Client.Render.UI;
using Ord.Client.Sound;
using Ord.Client.Render.Data;
using Ord.Client.Render.Data.RenderClass;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI
{
	/// <summary>
	/// ミニマップ管理
	/// </summary>
	public class CUIMinimapManager : MonoBehaviour
	{

		#region MemberVariables

		// 敵拠点攻撃ギミックの起動時間
		// 時間経過で起動
		public float WeaponTargetTime = 3.0f;
		
		// 経過時間
		private float m_ElapsedTime;
		
		// ミニマップとマップとの拡大率(スモールマップ)
		// マップに表示されるアイコンをこの値に基づいて動かす
		private float m_MapCollectionValueSmall;
		
		// ミニマップとマップとの拡大率(ビッグマップ)
		private float m_MapCollectionValueBig;
		
		// ミニマップにおけるビューエリアの半径
		[System.NonSerialized] public float m_MiniMapSmallRadius;

		// ミニマップにおけるビューエリアのスモールマップＵＩのサイズ
		[System.NonSerialized] public float m_MinimapSmallSize;
		
		// ミニマップにおけるビューエリアの半径
		[System.NonSerialized] public float m_MiniMapBigRadius;
		
		// ミニマップにおけるビューエリアのサイズ
		[System.NonSerialized] public float m_MinimapBigSize;
		
		// 最大マップ上の半径
		[System.NonSerialized] public float m_MapRadius;

        /// <summary>
        /// Small view radius plus the camera icon's half height; Update divides it by the world
        /// view distance to get the small-map scale, and GetMinimapRadiusW returns it in small
        /// mode.
        /// </summary>
        float m_MiniMapSmallRadiusW;    // ミニマップにおけるビューエリア半径＋カメラアイコンUIのサイズの合計
        /// <summary>
        /// Big counterpart, set in Start from the full height of the big base texture plus the big
        /// camera icon's half height.
        /// </summary>
        float m_MiniMapBigRadiusW;    // ミニマップにおけるビューエリア半径＋カメラアイコンUIのサイズの合計

		/// <summary>
		/// Full heights of the camera icons, twice their half heights; the big one is subtracted in
		/// Update before the big scale is derived.
		/// </summary>
		float m_BigCameraUISize;
		float m_SmallCameraUISize;

		/// <summary>
		/// Layout position of the big map captured in Awake; the grow animation ends here and the
		/// shrink animation moves away from it a quarter per frame.
		/// </summary>
		Vector3  m_vBigFinishPosition;
		/// <summary>
		/// Scale at which the big map is as wide as the small map texture, e.g. widths 200 and 800
		/// give 0.25 on x and y; it is built from a Vector2, so z is 0.
		/// </summary>
		Vector3  m_vBigStartSize;

		// 武器ギミックが起動可能な残り時間用オブジェクト
		GameObject m_oWeaponTimeLimit;
		
		// 武器ギミック起動可能時間表示手段
		UILabel m_lWeaponTimeLimit;
		
		// 時間カウントコルーチン
		Coroutine m_corWeaponTimeLimit;
		
		// 武器ギミックを使用済みか判定用フラグ
		bool m_bWeaponGimmicUse;
		
		// BIGマップ内に写っている武器効果範囲
		UISprite m_spWeaponRange;
		
		// BIGマップの最下層に写る武器攻撃場所エフェクト
		GameObject m_oWeaponTargetEffect;

		// メモ : 目的地ライン作成クラス
		private CUIMinimapDestLineManager	m_cDestLineMng;

		// メモ : 自身のデータ
		public CPartyData					m_PlayerData;

		// メモ : 要潜入場所ポータル色
		public Color						m_PortalFriendColor;

		// メモ : 要潜入場所電波塔色
		public Color						m_TowerFriendColor;

		// メモ : 要破壊場所ポータル色
		public Color						m_PortalEnemyColor;

		// メモ : 要破壊場所電波塔色
		public Color						m_TowerEnemyColor;

		// メモ : 開放要素場所電波塔色
		public Color						m_TowerBaseColor;

		// メモ : BIGマップ生存フラグ
		private bool						m_MinimapBigFlg;
		
		// メモ : ミニマップの基本オブジェクト
		[System.NonSerialized]
		public GameObject					m_MiniMapBaseObj;
		
		// メモ : スモールマップのオブジェクト
		private GameObject					m_MinimapSmallObj;
		
		// メモ : ビッグマップのオブジェクト
		private GameObject					m_MinimapBigObj;
		
		// メモ : スモールマップを管理するクラス
		private CUIMinimapSmall				m_cMinimapSmall;
		
		// メモ : ビッグマップを管理するクラス
		private CUIMinimapBig				m_cMinimapBig;

		/// <summary>
		/// メモ : HP残量0で出現するドクロ
		/// </summary>
		private GameObject					m_WipedOutMarker;

		/// <summary>
		/// スタンプ用オブジェクト
		/// </summary>
		private GameObject					m_StampObj;

		// メモ : アクティブか否か
		private bool						m_bActive;
		
		// メモ : 敵拠点攻撃ギミックの番号
		private byte						m_WeaponGimmicNo;
		
		// メモ : 敵拠点攻撃ギミック初期タゲ位置
		private Vector3						m_vWeaponDefaultAttackPoint;
		
		// メモ : 敵拠点ギミックの攻撃範囲
		private float 						m_fAttackRange;
		
		// メモ : テスト用
		private GameObject TestObj;

		#endregion



		#region MessageFunctions

		/// <summary>
		/// メモ : 生成
		/// </summary>
		void Awake()
		{
			// MinimapSmallの設定
			m_MiniMapBaseObj		= gameObject;
			// FindChild returns null for a missing child, so each lookup here throws if the object
			// is absent; every later method uses these references without null checks, except
			// SetMinimapAngle.
			m_MinimapSmallObj		= transform.FindChild( "MinimapSmall" ).gameObject;
			m_cMinimapSmall			= m_MinimapSmallObj.GetComponent<CUIMinimapSmall>();
			
			// MinimapBigの設定
			m_MinimapBigObj			= transform.FindChild("MinimapBig").gameObject;
			m_cMinimapBig			= m_MinimapBigObj.GetComponent<CUIMinimapBig>();

			// Destination取得
			m_cDestLineMng			= transform.FindChild("Destination").GetComponent<CUIMinimapDestLineManager>();

			// Markerの設定
			m_WipedOutMarker	= transform.FindChild("MarkerUI/WipedOutMarker").gameObject;
			m_StampObj	= transform.FindChild("MarkerUI/Stamp").gameObject;

			// MinimapそれぞれのTextureのsize取得
			m_MinimapSmallSize = m_MinimapSmallObj.transform.FindChild( "Frame/Map" ).GetComponent<UITexture>().localSize.x;
			// The ratio of these two texture widths becomes the starting scale of the big-map grow
			// animation.
			m_MinimapBigSize   = m_MinimapBigObj.transform.FindChild( "MinimapBigBase" ).GetComponent<UITexture>().localSize.x;

			// メモ : 拡大画面の一時変数
			m_vBigFinishPosition = m_MinimapBigObj.transform.localPosition;
			m_vBigStartSize      = new Vector2( m_MinimapSmallSize / m_MinimapBigSize, m_MinimapSmallSize / m_MinimapBigSize );
			
			// 武器ギミック管理オブジェクトの読み込み
			m_oWeaponTimeLimit = transform.FindChild("WeaponTimeLimit").gameObject;
			m_lWeaponTimeLimit = m_oWeaponTimeLimit.transform.FindChild("Label").GetComponent<UILabel>();
			
			// 射程表示ゲージの取得
			m_spWeaponRange = transform.FindChild("MinimapBig/MinimapBigBase/UI_MinimapWeaponRange").GetComponent<UISprite>();
			
			// ギミック使用POINTオブジェクトの取得
			m_oWeaponTargetEffect = transform.FindChild("MinimapBig/WeaponElectionLight").gameObject;
		}

		// メモ : activeにされた
		// 目的地ラインリセット
		void OnEnable()
		{
			// メモ : ルートナビ上リセット
			m_cDestLineMng.DestinationLineReset();
		}
		
		// メモ : 無効にされた
		void OnDisable()
		{
			// Stopping the countdown keeps a disabled manager from auto-firing through TapBigMap;
			// the field still holds the stopped handle.
			if (m_corWeaponTimeLimit != null)
			{
				StopCoroutine(m_corWeaponTimeLimit);
			}
		}

		// メモ : Use this for initialization
		void Start()
		{	
			// ミニマップにおけるビューエリアのサイズ
			float minimapRadius		= m_MinimapSmallObj.transform.FindChild( "Frame" ).FindChild( "MapRing" ).GetComponent<UISprite>().height / 2;
			
			// ビュー中心のカメラUIのサイズの半径
			float camUIRadius	= m_MinimapSmallObj.transform.FindChild( "UI_MinimapCameraFree" ).GetComponent<UISprite>().height / 2;
			
			// ミニマップにおけるビューエリアの半径
			m_MiniMapSmallRadius = ( minimapRadius - camUIRadius );
			
			// ミニマップにおけるビューエリアの半径＋カメラアイコンUIのサイズの合計
			m_MiniMapSmallRadiusW	= minimapRadius + camUIRadius;

			// Small radii example: ring height 200 and camera icon height 40 give radius 100 - 20
			// = 80, radius with icon 120, and icon size 40 for GetCameraUISize.
			m_SmallCameraUISize = camUIRadius * 2;

			// ミニマップにおけるビューエリアのサイズ
			float minimapRadius_big	= m_MinimapBigObj.transform.FindChild("MinimapBigBase").GetComponent<UITexture>().height;
			
			// ビューエリア範囲のアイコンサイズ
			float camUIRadius_Big	= m_MinimapBigObj.transform.FindChild("UI_MinimapCameraFreeBig").GetComponent<UISprite>().height / 2;
			
			// ミニマップにおけるビューエリアの半径
			m_MiniMapBigRadius		= minimapRadius_big - camUIRadius_Big;
			
			// ミニマップにおけるビューエリアの半径＋カメラアイコンUIのサイズの合計
			m_MiniMapBigRadiusW		= minimapRadius_big + camUIRadius_Big;

			// The big radii use the base texture's full height, not half: height 400 and icon
			// height 60 give 370 and 430, and icon size 60.
			m_BigCameraUISize = camUIRadius_Big * 2;

			// From here Update computes the scale factors.
			m_bActive = true;

			// Starts in small mode; this also plays the shrink sound and hides stamp and wiped-out
			// sprites.
			SetMinimapBigFlg(false);

			m_oWeaponTimeLimit.SetActive(false);
		}
		
		// メモ : Update is called once per frame
		void Update()
		{
			// Debug builds only: holding Right Shift and pressing O starts the weapon sequence for
			// gimmick 0 with a zero default point and range 100.
			if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.O) && Input.GetKey(KeyCode.RightShift) )
			{
				MinimapWeaponAction(0, Vector3.zero, 100.0f);
			}

			// メモ : アクティブ状態でなかったら何もしない
			if( false == m_bActive )
				return;
			
			// メモ : マップ最大時の現在の半径を取得する
			m_MapRadius = Vector3.Distance( CRenderData.CameraData.m_MoveCameraOut, CRenderData.CameraData.m_MoveCameraIn );
			
			// メモ : マップ半径が0なら何もしない
			if( m_MapRadius == 0 )
				return;
			
			// メモ : マップ上のアイコンの位置調整
			// 		  m_MapRadius表示できる範囲直径とミニマップのサークル範囲直径カメラアイコン含む		
			// スモールマップと最大距離の表示割合
			m_MapCollectionValueSmall = m_MiniMapSmallRadiusW / m_MapRadius;
			// ビッグマップ最大距離表示割合
			m_MapCollectionValueBig	  = ( m_MiniMapBigRadiusW - m_BigCameraUISize ) / m_MapRadius;
			// With the examples above, the small scale is 120 / 200 = 0.6 UI units per world unit.
			// The big scale is capped: any value of 1.6 or more becomes 1.3, while 1.59 stays.
			// Example: (430 - 60) / 200 = 1.85, so 1.3 is used.
			if( m_MapCollectionValueBig >= 1.6f ){
				m_MapCollectionValueBig = 1.3f;
			}
		}
		
		#endregion
		
		
		
		#region Methods

		/// <summary>
		/// ミニマップのスモール・ビッグ別角度設定
		/// </summary>
		/// <param name="angle">Angle.</param>
		public void SetMinimapAngle( float angle )
		{
			// Both maps rotate about z only; the null checks let the call work if a map component
			// was not found in Awake.
			if( m_cMinimapSmall != null ){
				m_cMinimapSmall.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, angle );
			}
			
			if( m_cMinimapBig != null ){
				m_cMinimapBig.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, angle );
			}
		}

		/// <summary>
		/// データ最初化
		/// ゲーム終了時に呼ばれる
		/// </summary>
		public void ResetData()
		{
			// Forces small mode first, which plays the shrink sound, then lets each map clear its
			// own data and hides the weapon range and target effect.
			CloseBigMap();
			m_cMinimapSmall.ResetData();
			m_cMinimapBig.ResetData();
			m_spWeaponRange.enabled = false;
			m_oWeaponTargetEffect.SetActive(false);
		}
		
		/// <summary>
		/// Toggling every direct child switches both maps, the markers and the weapon label
		/// together; while m_bActive is false Update skips its scale work.
		/// </summary>
		public void SetMapActive( bool flg )
		{
			// メモ : アクティブかどうか
			m_bActive = flg;
			
			// メモ : ミニマップ配下をアクティブにする
			for( int i = 0; i < transform.childCount; ++i ){
				transform.GetChild( i ).gameObject.SetActive( flg );
			}
			
			if( flg ){
				// Re-applies the current mode so only one of the two maps stays active after all
				// children were enabled; this also plays that mode's sound.
				SetMinimapBigFlg( m_MinimapBigFlg );
			}
		}
		
		/// <summary>
		/// ビッグマップかスモールマップかを判定する
		/// </summary>
		public void SetMinimapBigFlg( bool flg )
		{
			// スタンプ用
			UISprite[] spStampList = m_StampObj.transform.GetComponentsInChildren<UISprite>();
			
			// 全滅用
			UISprite[] spWipedoutList = m_WipedOutMarker.transform.GetComponentsInChildren<UISprite>();
			
			// メモ : フラグを更新
			m_MinimapBigFlg = flg;
			
			// メモ : ビッグマップの時
			if( m_MinimapBigFlg ) {
			
				// ビッグマップ描画実行
				m_cMinimapBig.MinimapDispStart();
				m_cDestLineMng.MinimapDispStart();
				
				// スモールマップ描画終了
				m_cMinimapSmall.MinimapDispEnd();
				
				// ビッグマップアクティブ設定・スモールマップ非アクティブ
				m_MinimapBigObj.transform.localScale    = Vector3.one;
				// Full scale and the layout position are restored, undoing any partial state left
				// by the grow or shrink animations.
				m_MinimapBigObj.transform.localPosition = m_vBigFinishPosition;
				m_MinimapBigObj.SetActive( true );
				m_MinimapSmallObj.SetActive( false );
				
				// ビッグマップ開く音
				CSoundMan.Play( "SE_b_0052" );
			}
			// メモ : スモールの時
			else {

				// 武器ギミック時間表示オブジェクト非表示化
				m_oWeaponTimeLimit.SetActive(false);

				// ビッグマップ描画終了
				m_cMinimapBig.MinimapDispEnd();
				m_cDestLineMng.MinimapDispEnd();
				
				// スモールマップ描画実行
				m_cMinimapSmall.MinimapDispStart();
				
				// ビッグマップ非アクティブ設定・スモールマップアクティブ設定
				m_MinimapBigObj.SetActive( false );
				m_MinimapSmallObj.SetActive( true );
				
				// メモ : ビッグマップから戻るとき。使用中スタンプアイコンを非表示にする
				foreach( UISprite value in spStampList ) {
					// Stamp and wiped-out sprites were collected before the flag changed and are
					// faded by alpha 0, not deactivated.
					value.alpha = 0.0f;
				}
				
				// メモ : ビッグマップから戻るとき。使用中ドクロを非表示にする
				foreach( UISprite value in spWipedoutList ) {
					value.alpha = 0.0f;
				}
				
				// 縮小音
				CSoundMan.Play( "SE_b_0053" );
			}
		}
		
		/// <summary>
		/// ミニマップ上の敵拠点武器ギミック用モーション実行
		/// </summary>
		/// <param name="gimmicNo">ギミック番号</param>
		/// <param name="vDefaultAttackPoint">デフォルトの武器ギミック使用位置</param>
		/// <param name="fAttackRange">武器ギミックが使用できるタゲ圏内</param>
		public void MinimapWeaponAction( byte gimmicNo, Vector3 vDefaultAttackPoint, float fAttackRange )
		{
			// Hides the previous target effect and stores the gimmick number, default point and
			// range; TapBigMap reads the first two when firing at the default point.
			m_oWeaponTargetEffect.SetActive(false);
			m_WeaponGimmicNo = gimmicNo;
			m_vWeaponDefaultAttackPoint = vDefaultAttackPoint;
			m_fAttackRange = fAttackRange;
			
			// The sequence spans several frames, so this returns before the big map has finished
			// growing.
			StartCoroutine(CoMinimapWeaponAction(gimmicNo, vDefaultAttackPoint, fAttackRange));
		}

		/// <summary>
		/// 敵拠点施設武器ギミック用モーションを移動範囲を示して開始する
		/// </summary>
		private IEnumerator CoMinimapWeaponAction(byte gimmicNo, Vector3 vDefaultAttackPoint, float fAttackRange)
		{
			// Switches drawing to the big map without SetMinimapBigFlg, so no open sound is played
			// and the full-size layout is not applied; the big map reuses the small map's texture.
			m_cMinimapBig.MinimapDispStart();
			m_cDestLineMng.MinimapDispStart();
			m_cMinimapSmall.MinimapDispEnd();

			// ビッグマップにスモールマップの表示する場所のテクスチャー設定
			m_cMinimapBig.m_texMapGraphic.mainTexture = m_cMinimapSmall.m_texMapGraphic.mainTexture;
			Transform tBig = m_MinimapBigObj.transform;
			
			// 配置場所と大きさ初期化
			tBig.localPosition = Vector3.zero;
			// The big map starts at the origin, scaled down to the small map's width.
			tBig.localScale    = m_vBigStartSize;
			
			// ビッグマップ表示と小マップ非表示化
			m_MinimapBigObj.SetActive( true );
			m_MinimapSmallObj.SetActive( false );
			
			yield return 0;
			
			// ビッグマップ拡大演出
			Vector3 addScale = ( Vector3.one - tBig.localScale ) / 4;
			// Each step adds a quarter of the starting gap, so after 4 frames scale reaches 1 and
			// position reaches m_vBigFinishPosition; from 0.25 each step adds 0.1875.
			Vector3 addPos   = ( m_vBigFinishPosition - tBig.localPosition ) / 4;
			
			// 4フレームで拡大
			for( int i = 0; i < 4; ++i )
			{
				tBig.localScale    += addScale;
				tBig.localPosition += addPos;
				yield return 0;
			}
			
			CMapGimmickData gimmickdata;
			// The return value is ignored; with no entry for the number, out leaves gimmickdata at
			// its type's default and the reads below depend on that.
			CRenderData.MapGimmickData.TryGetValue( gimmicNo, out gimmickdata );
			
			// メモ : ギミックの回転角度をラジアンに変える
			float Rad = ((float)gimmickdata.m_DegAngle * Mathf.Deg2Rad);

			Vector3 vTargetPoint = gimmickdata.m_WorldPosition;
			
			// 設置したギミックを基準にデフォルトの座標からギミック駆動位置の座標を参照位置座標に代入する
			vTargetPoint.x += vDefaultAttackPoint.z * Mathf.Sin(Rad);
			// Only the z of the default point is used, as a distance along the gimmick's heading:
			// at 90 degrees with z = 10 the target moves +10 on x and about 0 on z, at 0 degrees
			// +10 on z.
			vTargetPoint.z += vDefaultAttackPoint.z * Mathf.Cos(Rad);
			
			// ギミック使用点に演出エフェクト配置     マップ座標をミニマップ座標に変換
			Vector3 vTargetPointUI = m_cMinimapBig.ToMinimapFromMap(vTargetPoint);
			
			// ギミック使用点エフェクトをミニマップに表示
			m_oWeaponTargetEffect.transform.localPosition = vTargetPointUI;
			// The effect marks the default target, converted into big-map local units by the big
			// map itself.
			m_oWeaponTargetEffect.gameObject.SetActive(true);
			
			// BIGマップ状態にする
			m_MinimapBigFlg = true;
			
			// メモ : まだ武器ギミックを使っていない状態にする
			m_bWeaponGimmicUse = false;
			
			// 起動案内ラベルは常時表示
			m_oWeaponTimeLimit.SetActive(true);
			
			// 制限時間を配置
			m_lWeaponTimeLimit.text = WeaponTargetTime.ToString();
			
			//経過時間初期化
			m_ElapsedTime = 0.0f;

			// 残時間をコルーチンでカウントダウン開始
			if (m_corWeaponTimeLimit != null)
			{
				// The big flag and use flag were just reset; any earlier countdown is stopped so
				// only one timer drives the auto-fire.
				StopCoroutine(m_corWeaponTimeLimit);
			}
			// The handle is kept so OnDisable and the next weapon action can stop it.
			m_corWeaponTimeLimit = StartCoroutine(CoWeaponGimmickTimeLimit());

			
			// フラグの状態で描画を制御
			m_cMinimapBig.MinimapDispStart();
			m_cMinimapSmall.MinimapDispEnd();
		}
		
		/// <summary>
		/// 武器ギミック起動時に表示される残時間カウントダウン
		/// </summary>
		/// <returns>The weapon gimmick time limit.</returns>
		private IEnumerator CoWeaponGimmickTimeLimit()
		{
			// Example with WeaponTargetTime 3: after 0.4 s the label shows ceil(2.6) = 3, after
			// 2.1 s it shows 1, and once elapsed reaches 3 it shows 0 and fires.
			while (true)
			{
				m_ElapsedTime += Time.deltaTime;

				// 残時間を切り上げで表示
				int LimitTime = Mathf.CeilToInt(WeaponTargetTime - m_ElapsedTime);
				m_lWeaponTimeLimit.text = LimitTime.ToString();

				if (LimitTime <= 0)
				{
					// Auto-fires at the default point; TapBigMap returns early if the weapon was
					// already used or big mode is off, so a manual tap before this moment prevents
					// a second request.
					TapBigMap(true);
					yield break;
				}

				// Loops once per frame, adding that frame's deltaTime.
				yield return new WaitForEndOfFrame();
			}

		}

		/// <summary>
		/// 武器ギミック終了演出
		/// </summary>
		private IEnumerator CoMinimapWeaponEndAction()
		{
			// フラグの状態で描画を制御
			m_cMinimapBig.MinimapDispEnd();
			// Drawing goes back to the small map before the animation, while the big object is
			// still visible and shrinking.
			m_cMinimapSmall.MinimapDispStart();
			
			// 武器ギミック時間表示オブジェクト非表示化
			m_oWeaponTimeLimit.SetActive(false);
			
			// 表示時間も初期化
			m_lWeaponTimeLimit.text = WeaponTargetTime.ToString();
			
			//経過時間初期化
			m_ElapsedTime = 0.0f;
			
			// ビッグマップのTransformを取得
			Transform tBig = m_MinimapBigObj.transform;
			
			// Reverses the grow: a quarter of the gap to the start scale per frame, and a quarter
			// of the finish position subtracted, which lands on the origin when the map starts at
			// m_vBigFinishPosition.
			Vector3 addScale = ( m_vBigStartSize - tBig.localScale ) / 4;
			Vector3 addPos   = - m_vBigFinishPosition / 4;
			
			// ミニマップビッグマップ縮小演出
			for( int i = 0; i < 4; ++i )
			{
				
				tBig.localScale    += addScale;
				tBig.localPosition += addPos;
				yield return 0;
			}
			
			// ビッグマップフラグをオフにして終了
			m_MinimapBigFlg = false;
			// Ends in normal small mode: deactivates the big map, hides the weapon label and plays
			// the shrink sound.
			SetMinimapBigFlg(m_MinimapBigFlg);
		}
		
		/// <summary>
		/// ビッグマップをタップした時の武器ギミック使用
		/// </summary>
		public void TapBigMap( bool bAttackDefaultPosition = false )
		{
			// メモ : ビッグマップOFFなら、または武器ギミック使用済みならリターン
			if( !m_MinimapBigFlg || m_bWeaponGimmicUse)
				return;
				
			// The true branch is what the countdown uses; the other converts the cursor. Each
			// branch sends RequestWeapon once, sets the use flag and ends with the shrink
			// sequence, so one request is sent per weapon action.
			if( bAttackDefaultPosition )
			{
				// 武器ギミックIDにてギミック基本位置情報を取得する
				CMapGimmickData gimmickdata;
				CRenderData.MapGimmickData.TryGetValue( m_WeaponGimmicNo, out gimmickdata );

				// メモ : ギミックの回転角度をラジアンに変える
				float Rad = ((float)gimmickdata.m_DegAngle * Mathf.Deg2Rad);

				// Same target derivation as in CoMinimapWeaponAction, but from the stored gimmick
				// number and default point.
				Vector3 vTargetPoint = gimmickdata.m_WorldPosition;
				
				// 設置したギミックを基準にデフォルトの座標からギミック駆動位置の座標を参照位置座標に代入する
				vTargetPoint.x += m_vWeaponDefaultAttackPoint.z * Mathf.Sin(Rad);
				vTargetPoint.z += m_vWeaponDefaultAttackPoint.z * Mathf.Cos(Rad);

				// ギミック使用点に演出エフェクト配置     マップ座標をミニマップ座標に変換
				Vector3 vTargetPointUI = m_cMinimapBig.ToMinimapFromMap(vTargetPoint);
				
				// ギミック使用点エフェクトの位置を設定
				m_oWeaponTargetEffect.transform.localPosition = vTargetPointUI;
				// The effect is hidden here, while the tap branch shows it for half a second.
				m_oWeaponTargetEffect.SetActive(false);
				
				// ギミック使用命令をサーバにリクエストを投げる
				Ord.Client.Menu.CCLConnect.Listener.RequestWeapon(vTargetPoint.x, vTargetPoint.z, m_WeaponGimmicNo);
				
				// ギミックは使用開始
				m_bWeaponGimmicUse = true;
				
				StartCoroutine(CoMinimapWeaponEndAction());
			}
			else
			{
				// クリックした場所を取得
				Vector3 vWorldPos = CInputMan.Instance.CursorPosition();
				
				// カメラアスペクト比を取得
				float m_cameraAspects = (float)Screen.width / (float)Screen.height;
				
				// 画面座標を修正
				vWorldPos.x = vWorldPos.x / Screen.width * m_cameraAspects * 2 - m_cameraAspects;
				// Maps the cursor into a centered space with y from -1 to 1 and x from minus to
				// plus the aspect. Example on 1920x1080 (aspect 1.78): x 1440 gives 0.75 * 3.56 -
				// 1.78 = 0.89, y 540 gives 0.
				vWorldPos.y = vWorldPos.y / Screen.height * 2 - 1;

				// 表示されているミニマップ位置計算
				Vector3 vTargetPointUI = m_cMinimapBig.transform.InverseTransformPoint(vWorldPos);
				
				// ミニマップ位置からマップ位置に変換
				Vector3 vTargetPoint = m_cMinimapBig.transform.InverseTransformPoint(vWorldPos);
				// Reverses the world-to-UI conversion: local x divided by the big scale is world
				// x, local y divided by it is world z, height is 0. Example: local (130, -65) with
				// scale 1.3 gives world (100, 0, -50).
				vTargetPoint.x = m_cMinimapBig.transform.InverseTransformPoint(vWorldPos).x / GetMapCollectionValueBig();
				vTargetPoint.y = 0;
				vTargetPoint.z = m_cMinimapBig.transform.InverseTransformPoint(vWorldPos).y / GetMapCollectionValueBig();
				
				// メモ : 武器ギミック射程オブジェクト非表示化
				m_spWeaponRange.enabled = false;
				
				// 武器ギミック使用命令をサーバにリクエストを投げる
				Ord.Client.Menu.CCLConnect.Listener.RequestWeapon(vTargetPoint.x, vTargetPoint.z, m_WeaponGimmicNo);
				
				// ギミックは使用開始
				m_bWeaponGimmicUse = true;
				
				// The effect gets the local point before division, so it appears where the map was
				// tapped.
				StartCoroutine(CoWeaponTargetAction(vTargetPointUI));
			}
		}
		
		/// <summary>
		/// 武器攻撃目標誘導
		/// </summary>
		/// <returns></returns>
		private IEnumerator CoWeaponTargetAction(Vector3 vMapAttackPos)
		{
			// 武器ギミック使用エフェクトをミニマップに表示
			m_oWeaponTargetEffect.transform.localPosition = vMapAttackPos;
			m_oWeaponTargetEffect.SetActive(true);
			
			// ちょっとした間
			yield return new WaitForSeconds(0.5f);
			
			// After a 0.5 second pause the same shrink sequence as in the default branch runs.
			StartCoroutine(CoMinimapWeaponEndAction());
		}
		
		/// <summary>
		/// 大小に応じた設定
		/// </summary>
		public void ChangeMapMode()
		{
			// Toggles the mode and applies it through SetMinimapBigFlg, which also plays a sound.
			if( m_MinimapBigFlg ) {
				m_MinimapBigFlg = false;
			} else {
				m_MinimapBigFlg = true;
			}

			SetMinimapBigFlg( m_MinimapBigFlg );
		}

		/// <summary>
		/// ビッグマップを閉じる
		/// </summary>
		public void CloseBigMap()
		{
			// Runs the full small-mode path even if the map is already small.
			m_MinimapBigFlg = false;
			SetMinimapBigFlg( m_MinimapBigFlg );
		}
		
		/// <summary>
		/// カメラの画像変更
		/// </summary>
		/// <param name="flg">If set to <c>true</c> flg.</param>
		public void ChangeCameraGraphic(bool flg)
		{
			m_cMinimapSmall.ChangeCameraGraphic( flg );
			m_cMinimapBig.ChangeCameraGraphic( flg );
		}
		
		/// <summary>
		/// 全滅をMinimapに通知する
		/// </summary>
		/// <param name="partyNo">Party no.</param>
		public void WipedOutInform( int partyNo )
		{
			m_cMinimapBig.SetWaipedOutUI( partyNo );
		}
		
		/// <summary>
		/// スタンプのオブジェクトを通知する
		/// </summary>
		/// <param name="SettingPos">Setting position.</param>
		/// <param name="stampName">Stamp name.</param>
		public void StampInform( Vector3 SettingPos, Ord.Common.Enum.eSTAMP_NAME stampName )
		{
            // GetHashCode of an enum with int values returns the value itself, so value 3 becomes
            // stamp_0002; both maps receive the same sprite name.
            string spriteName = string.Format("stamp_{0:D4}", (stampName.GetHashCode() - 1));
			m_cMinimapBig.SetStampUI( SettingPos, spriteName );
			m_cMinimapSmall.SetStampUI( SettingPos, spriteName );
		}



		#region 目的地ポイント関数

		/// <summary>
		/// 目的地の描画線をセットする
		/// </summary>
		/// <param name="endPointArray">End position array.</param>
		public void SetDestinationLine( Vector3[] endPointArray )
		{
		}

		/// <summary>
		/// 目的地の描画線を戻す
		/// </summary>
		public void DestinationLineReset()
		{
		}

		#endregion

		#endregion
		
		
		
		#region 各マップ情報

		// メモ : getter

		/// <summary>
		/// スモールの拡大比率を取得する
		/// </summary>
		/// <returns>The map collection value small.</returns>
		public float GetMapCollectionValueSmall()
		{
			// Lazy path for callers that run before Update: re-runs Start, which also resets to
			// small mode with its sound, then computes only the small scale. A camera distance of
			// 0 gives infinity or NaN here rather than an exception.
			if( 0 == m_MapCollectionValueSmall ) {
				Start();
				
				// メモ : マップ最大時の現在の半径を取得する
				m_MapRadius = Vector3.Distance( CRenderData.CameraData.m_MoveCameraOut, CRenderData.CameraData.m_MoveCameraIn );

				// メモ : マップ上のアイコンの位置調整
				// 		m_MapRadius表示できる範囲直径とミニマップのサークル範囲直径カメラアイコン含む		
				// スモールマップと最大距離の表示割合
				m_MapCollectionValueSmall = m_MiniMapSmallRadiusW / m_MapRadius;
			}

			return ( m_MapCollectionValueSmall );
		}
		
		/// <summary>
		/// ビッグの拡大比率を取得する
		/// </summary>
		/// <returns>The map collection value big.</returns>
		public float GetMapCollectionValueBig()
		{
			// Returns 0 until Update has run while active with a non-zero camera distance.
			return ( m_MapCollectionValueBig );
		}
		
		/// <summary>
		/// 基本、初期の度数のことである。
		/// </summary>
		/// <returns>The base deg.</returns>
		public float GetBaseDeg()
		{
			// メモ : 通常の画面の回転は逆
			float		deg	= 360.0f - transform.localRotation.eulerAngles.z;

			// Inverts the local z rotation: 30 gives 330, and 0 gives 360 rather than 0.
			return ( deg );
		}
		
		/// <summary>
		/// ビッグマップかどうかを返す
		/// </summary>
		/// <returns><c>true</c>, if minimap big flg was gotten, <c>false</c> otherwise.</returns>
		public bool GetMinimapBigFlg()
		{
			// メモ : ビッグマップか否かを返す
			return ( m_MinimapBigFlg );
		}
		
		/// <summary>
		/// ミニマップの円形画像の枠の長さを取得する
		/// </summary>
		/// <returns>The minimap radius.</returns>
		public float GetMinimapRadius()
		{
			// メモ : ビッグかスモールか
			if( m_MinimapBigFlg == true ) {
				return ( m_MiniMapBigRadius );
			}
			
			// This radius excludes the camera icon; GetMinimapRadiusW returns the one including
			// it.
			return ( m_MiniMapSmallRadius );
		}
		
		/// <summary>
		/// ミニマップの円形画像の枠の長さを大きくカウントした長さを返す
		/// </summary>
		/// <returns>The minimap radius w.</returns>
		public float GetMinimapRadiusW()
		{
			// メモ : ビッグかスモールか
			if( m_MinimapBigFlg == true ) {
				return ( m_MiniMapBigRadiusW );
			}
			
			return ( m_MiniMapSmallRadiusW );
		}
		
		/// <summary>
		/// カメラ領域のサイズを取得する
		/// </summary>
		/// <returns>The camera UI size.</returns>
		public float GetCameraUISize()
		{
			// メモ : ビッグかスモールか
			if( true == m_MinimapBigFlg ) {
				return ( m_BigCameraUISize );
			}
			
			return ( m_SmallCameraUISize );
		}
		
		#endregion
		
		
		
		#region 強制ミニマップ書き換え

		/// <summary>
		/// ミニマップを書き換える
		/// </summary>
		public void SetMapGraphic( string spriteName )
		{
			// メモ : ビッグマップに現在有効なスプライトを設定
			m_cMinimapBig.SetMapGraphic( spriteName );
			
			// メモ : スモールマップに現在有効なスプライトを設定
			m_cMinimapSmall.SetMapGraphic( spriteName );
		}

		#endregion

		#region ミニマップ部隊目標設定関連

		/// <summary>
		/// Troop and map target markers are forwarded only to the small map.
		/// </summary>
		public void SetTroopsTargetUI(int TargetID, string sColor)
		{
			m_cMinimapSmall.SetTroopsTargetUI(TargetID, sColor);
		}
		public void SetMapTargetUI(Vector3 vTarget, string sColor)
		{
			m_cMinimapSmall.SetMapTargetUI(vTarget, sColor);
		}

		public void ClearTroopsTargetUI(int TargetID)
		{
			m_cMinimapSmall.DeleteTroopsTargetUI(TargetID);
		}
		public void ClearMapTargetUI(Vector3 vTarget)
		{
			m_cMinimapSmall.DeleteMapTargetUI(vTarget);
		}

		#endregion
	}

}
