/*
 * Runs the title screen and its tap-to-start sequence. OnBind switches CMenuMan into title mode
 * and removes the fade. It also starts title prefab preparation, resolves TitleCamera, records its
 * field of view and position, and hides the motion blur and the tap text. Update does nothing
 * until the title asset download is done. It then initializes CTitle once and records the castle
 * position as the zoom target. Once the update count passes 8, a tap moves through a short wait, a
 * camera zoom and then a jump. The jump goes to registration or the home town, or to
 * CSect_BattleQuest4 when the title requests it.
 */
namespace Ord.Client.Menu {

using UnityEngine;
using UnityStandardAssets.ImageEffects;

using Ord;
using Ord.Common;

using Ord.Client.Sound;
using Ord.Client.Render;
using Ord.Client.PlayerData;
using Ord.Client.Network;
using Ord.Client.Render.UI;
using Ord.Component;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.SystemPanel;




	[OrdMenuResist("CSect_GameMain")]
	[OrdStartUpResist("CSect_GameMain", 6999)]
	public class CSect_GameMain : CSect_Base
	{
		private GameObject			m_oTitleText;
        private CTitle				m_cTitle = null;
        
        //--------------------------------------------------
        private Camera					m_Camera = null;
        private Transform				m_tCamera = null;
        private Vector3					m_vZoomPoint;
        private bool					m_bAction = false;
        private int						m_iMoveCnt;
        /// <summary>
        /// Set from constants declared further down, which C# permits because constants do not
        /// depend on declaration order.
        /// </summary>
        private int m_iCnt				= TITLE_MOVE_NUMCNT;
        private int m_fWaitCntMax		= TITLE_WAITCNT_MAX;
        
		const int TITLE_MOVE_NUMCNT = 25;		// カメラのズーム値(大きいほど遅い)
		const int TITLE_WAITCNT_MAX = 5;		// タイトル画面押下後の画面突入演出までの待機フレーム値
        
        private float				m_fCameraFOVBase;
        private Vector3				m_vCameraPosBase;
        private GameObject			m_oUI_Title;

        private int					m_fWaitCnt;
		private bool				m_bWait;
		
		private MotionBlur			m_MotionBlur;

		public CSect_GameMain()
		{
		}

		protected override void GUITable()
		{
            //// シーン.ステート
            m_pData = null;
		}

		public override string[] MyPrefabName()
		{
			return new string[]{"MenuPanel/Title"};
		}

	    // メニューのタイトル文字列
	    public override string Caption()
	    {
	    	return string.Empty;		// そもそも非表示
	    }
	    
		public override void Update()
		{
			base.Update();
        	
			// Without CStartUpLoad there is no download to wait for, and the title proceeds at
			// once.
			if (CStartUpLoad.Instance != null && CStartUpLoad.Instance.m_bDownLoadCompTitle == false) {				// タイトル演出用アセットバンドルのダウンロード完了していなかったら
				return;
			}
        	
        	// タイトル入場時の演出に相当するところを判定する
        	if (m_cTitle == null) {
        		// Runs once per bind, because OnSeparate sets m_cTitle to null so the next bind
        		// repeats this setup.
        		m_cTitle = m_oMyPrefabs[0].GetComponent<CTitle>() as CTitle;
				m_cTitle.InitTitle();
				
				// タイトル画面はフェードアウトを始めから始める(演出を楽にするため)
				CFadeManager.FadeIn(0.2f, null, null);
				
				// タイトル画面演出用カメラのズーム公演中心位置の取得
				GameObject oRoot = CMenuMan.Instance.TitleRoot;
				GameObject oCastle = oRoot.transform.FindChild("Title/Hometown_catsle1").gameObject;
				m_vZoomPoint = oCastle.transform.localPosition;
        	}
        	
        	// タイトル画面の処理に相当するところを判定する
        	if (m_cTitle && m_iUpdateCount > 8) {		// アセットバンドル読み込み開始から数フレーム経ってタイトルキャッチの演出が準備完了したら
				if (null != m_oTitleText)
				{
					// サーバー接続のヘビゴンテキスト変わり目制御
					if (CCLConnect.Instance.IsOnline)
					{
						m_oTitleText.SetActive(false);
					}
					else{
						m_oTitleText.SetActive(true);
					}
				}
				
				
				// Taps are ignored while the wait or the zoom is running, so the sequence starts
				// at most once until both flags are clear.
				if (m_cTitle.IsTapped() && !m_bWait && !m_bAction)	// タイトルコンテンツアクティヴ かつ まだ画面押下演出に入っていない
				{
					if( null == m_oUI_Title )
					{
						m_oUI_Title = CMenuMan.Instance.TitleRoot.transform.FindChild("Camera/UI_Title").gameObject;
					}
					
					m_oUI_Title.SetActive(false);
					m_bAction = false;
					m_bWait = true;		// 待機演出に入る
					m_iMoveCnt = 0;
					m_fWaitCnt = 0;		// 待機カウントを初期化
				}
				
				
                if (m_bWait) // 待機演出に入っていたら
                {
                	m_fWaitCnt++;									// 強制待機
                	// The counter is incremented before the check, so with a maximum of 5 the zoom
                	// starts on the sixth waiting frame.
                	if (m_fWaitCnt > m_fWaitCntMax) {				// 一定値越えたら
                		m_MotionBlur.enabled = true;				// モーションブラー開始
        				m_bWait = false;							// 待機終了
        				m_bAction = true;							// 本編に入る
        				CSoundMan.Play("SE_c_0007");				// タップ音(手に触ったのがわかる)
        				CFadeManager.FadeOut(0.3f, null, null);
        				// The jump at the end of Update also requires m_bAction to be false, so it
        				// happens only after the zoom below completes.
        				m_cTitle.m_bGoHometown	= true;				// タイトルに諸処理をとりあえず依頼する
                	}
                }
        		
				if (m_bAction)	// タイトルコンテンツアクティヴ かつ 画面押下演出に入っていたら
				{
					// Each frame covers half the remaining gap to the zoom point and to a field of
					// view of 20; starting from 60, the field of view goes 40, 30, 25, 22.5 and so
					// on.
					Vector3 vDistance = m_vZoomPoint - m_tCamera.localPosition;
					float fDistance = m_Camera.fieldOfView - 20;
					vDistance = vDistance / 2;
					fDistance = fDistance / 2;
					Vector3 vPosition = m_tCamera.localPosition;
					
					// 開始と終了の差分の半分を変化させていく
					vPosition += vDistance;
					
					m_Camera.fieldOfView -= fDistance;
					m_tCamera.localPosition = vPosition;
					
					m_iMoveCnt++;
					
					// 一定値近付いたら終わり
					if (m_iMoveCnt > m_iCnt)
					{
						// 終了時の値を設定
						m_Camera.fieldOfView = 20;
						m_tCamera.localPosition = m_vZoomPoint;
						// The zoom ends on its 26th frame, when m_iMoveCnt exceeds 25. The snapped
						// target values are replaced by the base ones in the same frame, so the
						// camera ends at its OnBind state.
						m_bAction = false;
						
						// 値を戻す
						m_Camera.fieldOfView = m_fCameraFOVBase;
						m_tCamera.localPosition = m_vCameraPosBase;
					}
				}
				
				//=============================================================
				//── フロー演出
				//=============================================================
				if (m_cTitle.m_bGoBattleStudy) {								// 固有衝突戦へ
					// With CSceneMerger, the jump waits for map loading to end and leaves
					// m_bGoBattleStudy set; without it, the flag is cleared before jumping.
					// Returning skips the home-town check for this frame.
					if (CSceneMerger.Instance != null) {
						if (CMenuMan.Instance.IsLoadingMap() ==false) {	// マップ読み込み中でない
							CMenuMan.Instance.SetFacilityRoot(true, false);

							CLoadingScreen.Instance.SetOpekoAdvice(false, true);

							OnClickJumpSect("CSect_BattleQuest4");
							return;
						}
					}
					else {
						m_cTitle.m_bGoBattleStudy = false;
						CLoadingScreen.Instance.SetOpekoAdvice(false, true);

						OnClickJumpSect("CSect_BattleQuest4");
						
						return;
					}
				}
        	
				if (m_cTitle.m_bGoHometown && !m_bAction) {					// ゲーム開始
					m_cTitle.m_bGoHometown = false;
					
					// タイトル演出用アセットバンドル解放
					if (CStartUpLoad.Instance != null) {
						CStartUpLoad.Instance.DeleteTitlePrefabs();
					}
					
					// IsNameEntry decides between registration and the home town, and the saved
					// relay point matches the chosen section.
					if (m_cTitle.IsNameEntry()) {
						CLocalSaveData.SaveRelayPoint("GoRegistration");
						OnClickJumpSect("CSect_Registration");
					}
					else {
						CLocalSaveData.SaveRelayPoint("GoHomeTown");
						OnClickJumpSect("CSect_HomeTown");
					}
					
					// The camera is put back after the jump has been requested.
					m_Camera.fieldOfView = m_fCameraFOVBase;
					m_tCamera.localPosition = m_vCameraPosBase;
					
				}
			}
		}
		
		
		public override void OnBind()
		{
			CMenuMan.Header.RootObj.SetActive(false);
			base.OnBind();
			
			CMenuMan.Instance.SetTitle(true);
			CMenuMan.Instance.SetHomeTown(false);
			CMenuMan.Instance.SetWorldMap(false);
			
			// ======このままだと演出できないのでフェードを外す====== //////////////
			CFadeManager.FadeOut(0.0f, null, null);
        	
			// スタートアップマネージャで指定していたアセットバンドルがどうなっているか次第でタイトル演出の用意を開始する
			if (CStartUpLoad.Instance != null) {
				CStartUpLoad.Instance.SetTitlePrefabs();
			}
			
			// 演出に利用するカメラの解決
			m_Camera = CMenuMan.Instance.TitleRoot.transform.FindChild("TitleCamera").GetComponent<Camera>();
			m_tCamera = CMenuMan.Instance.TitleRoot.transform.FindChild("TitleCamera").transform;
			
			// とりあえずコンテンツに影響のない値で初期化しておく
			m_fCameraFOVBase		= m_Camera.fieldOfView;
			m_vCameraPosBase		= m_tCamera.localPosition;
			
			// ボタン系の判定感知、演出が破綻するので再度最終値を取得
			m_oUI_Title = CTool.GetChildObject_ByName(CMenuMan.Instance.TitleRoot, "UI_Title");
			m_oUI_Title.SetActive(true);
			
			m_bAction					= false;
			m_bWait						= false;
			
			
			// ヘビゴン接続失敗時の拠点
			CHomeTown.s_bBeforeTitle	= true; //セーブデータが無い場合でもホームタウンに行けるように
			
			// モーションブラー演出
			m_MotionBlur = m_Camera.gameObject.GetComponent<MotionBlur>() as MotionBlur;
			m_MotionBlur.enabled = false;
			
			// プレイして!!
			m_oTitleText = CTool.GetChildObject_ByName(CMenuMan.Instance.TitleRoot,"Title_TAPTOSTART");
			m_oTitleText.SetActive(false);
			
			// 中断中拠点位置情報はタイトル画面では消しておく
			CLocalSaveData.SaveRelayPoint("Title");
		}
        
        
        
		/// <summary>
		/// SetTitle(false) is skipped when CMenuMan's StopPlaymode is set.
		/// </summary>
		public override void OnSeparate()
		{
			m_cTitle		= null;
        	
			if( CMenuMan.Instance.StopPlaymode == false )
			{
				CMenuMan.Instance.SetTitle(false);
			}
			
			
			base.OnSeparate();
		}
	}
}
