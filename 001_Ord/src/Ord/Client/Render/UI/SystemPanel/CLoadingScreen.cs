/*
 * Shows a loading overlay in one of two active modes: an advice mode with the title logo and
 * tap-to-cycle advice text, and an update mode whose progress bar has a scrolling texture that
 * follows the sprite's fill. Both modes also try to show a random unlocked unit illustration.
 * Instance finds the panel through the menu manager and runs Awake by hand, which caches the child
 * objects; SetOpekoAdvice or SetUpdateScreen then pick the mode, and Update branches on it each
 * frame. The illustration goes through GetUnitTexture, the asset download and the GetTexture
 * callback, which share m_sLoadTex and m_bUnitDisp.
 */
namespace Ord.Client.Render.UI.SystemPanel
{
    using UnityEngine;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Ord.Common;
    using Sound;

    /// <summary> 新規ロード画面 </summary>
    public class CLoadingScreen : MonoBehaviour
    {
        /// <summary> [static]インスタンス </summary>
        private static CLoadingScreen s_instance = null;
        /// <summary> [static]インスタンス取得 </summary>
        public static CLoadingScreen Instance { get {
				// If no instance has registered yet, the panel is looked up and Awake is called
				// directly, so the cached child references exist before the first caller uses
				// them.
				if( s_instance == null) 
				{
					s_instance = Menu.CMenuMan.Instance.GetGUIParts("SystemPanel/Loading").GetComponent<CLoadingScreen>();
					s_instance.Awake();
				}
				return s_instance; } }

        /// <summary>ロード画面表示タイプ</summary>
		private enum eLOADDISPTYPE
		{
			/// <summary>通常ロード表示</summary>
			NORMAL = 0,

            /// <summary>アップデート画面</summary>
            UPDATE,

            /// <summary>オペコのアドバイス</summary>
            ADVICE,
		};

		/// <summary>ロード画面表示タイプ</summary>
		private eLOADDISPTYPE m_eDispType;

		/// <summary>表示中か</summary>
		private bool m_bDisp;
		/// <summary>Loading画面</summary>
		private GameObject m_oUILoading;
		
		/// <summary>アドバイス文言</summary>
		private UILabel m_lAdvice;
		/// <summary>アドバイスNO</summary>
		private int m_iAdviceNo;
		/// <summary>いろいろ動かす君達</summary>
		private UITweener[] m_aryTweenerLoad;
		/// <summary>パーティクル</summary>
		private ParticleSystem[] m_aryParticleLoad;

		/// <summary>表示1</summary>
		private GameObject m_oAdvice;
		/// <summary>タイトルロゴ</summary>
		private GameObject m_oTitleLogo;

		/// <summary>表示2</summary>
		private GameObject m_oUpdates;
		/// <summary>プログレスバーパーセント文言</summary>
		private UILabel m_lPercent;
		/// <summary>プログレスバー深度変更用</summary>
		private UISprite m_spPercent;

		/// <summary>表示3</summary>
		private GameObject m_oIllust;
		/// <summary>マスターデータレア系からランダムで立ち絵表示させる君</summary>
		private UITexture m_texUnit;
		/// <summary>テキスト表示君</summary>
		private UILabel m_lUnit;
		/// <summary>ユニット表示フラグ</summary>
		public bool m_bUnitDisp = false;

		/// <summary>ロード画面。スクロールバー表示用</summary>
		private UITexture m_texBarScroll;
		/// <summary>UVRect用テクスチャポジション保持用</summary>
		private Rect m_Rectwork;
		public float ScrollSpeed = 0.02f;
		/// <summary>ロードするテクスチャの名前の保持。違うテクスチャをロードしてしまうのを防ぐ</summary>
		private string m_sLoadTex;



		/// <summary> ゲームオブジェクト起動時に一度呼ばれる </summary>
		// Use this for initialization
		private void Awake()
		{
            //インスタンス
            s_instance = this;
            // This guard lets the child lookups and callback registration run once, even though
            // Awake can be reached both through Instance and through the engine; a second call
            // only reassigns s_instance.
            if (m_oUILoading == null) { 
                //取得
                Transform my = transform;
                m_oUILoading = my.FindChild("UI_Loading").gameObject;
				
                m_oAdvice = m_oUILoading.transform.FindChild("Opeko_TalkWindow").gameObject;
				m_lAdvice = m_oAdvice.transform.FindChild("TalkText").GetComponent<UILabel>();


				// The outer Getlight system and a nested child of the same name are both restarted
				// in onFinishTweenAlpha.
				m_aryParticleLoad = new ParticleSystem[2];
				m_aryParticleLoad[0] = m_oUILoading.transform.FindChild("Getlight").GetComponent<ParticleSystem>();
				m_aryParticleLoad[1] = m_oUILoading.transform.FindChild("Getlight").FindChild("Getlight").GetComponent<ParticleSystem>();

				m_oTitleLogo = m_oUILoading.transform.FindChild("Title_logo").gameObject;


				m_oUpdates = m_oUILoading.transform.FindChild("Updates").gameObject;
				m_lPercent = m_oUpdates.transform.FindChild("Percent").GetComponent<UILabel>();
				m_spPercent = m_oUpdates.transform.FindChild("ProgressBar_base").FindChild("ProgressBar").GetComponent<UISprite>();
				m_texBarScroll = m_oUpdates.transform.FindChild("ProgressBar_base/Bar_Scroll").GetComponent<UITexture>();


				m_texBarScroll.enabled = false;

				m_aryTweenerLoad = m_oUILoading.transform.FindChild("Getlight").FindChild ("Now_Loading").GetComponents<UITweener>();

				foreach( UITweener tween in m_aryTweenerLoad)
				{
					// EventDelegate.Set replaces the handlers already on each tweener, so
					// onFinishTweenAlpha is its only finish callback, and any one tween finishing
					// restarts them all, which makes the animation loop.
					EventDelegate.Set( tween.onFinished , onFinishTweenAlpha ) ;
				}

                //ユニット
                m_oIllust = m_oUILoading.transform.FindChild("Illust").gameObject;
                m_texUnit = m_oUILoading.transform.FindChild("Illust/Texture").GetComponent<UITexture>();
                m_lUnit = m_oUILoading.transform.FindChild("Illust/Label").GetComponent<UILabel>();

                //非表示
                m_bDisp = false;
                // Only the UI_Loading child is hidden; the component's own object is made active
                // next, so coroutines such as CoTimeOut can still start.
                m_oUILoading.SetActive(m_bDisp);

                //activeにしないとコルーチン動かない
                gameObject.SetActive(true);
            }
		}
        // Update is called once per frame
        void Update()
        {
            //通常表示画面なら処理する
            if (m_bDisp)
            {
                // Update does work only while m_bDisp is set, and NORMAL has no per-frame step.
                switch (m_eDispType)
                {
                    case eLOADDISPTYPE.NORMAL:
                        {
                        }
                        break;
                    case eLOADDISPTYPE.UPDATE:
						UpdateUpdate();
                        break;
                    case eLOADDISPTYPE.ADVICE:
						UpdateOpekoAdvice();
                        break;
                }
            }
        }

		/// <summary> ユニットの画像を取ってきてテクスチャにはりつける </summary>
		private void GetUnitTexture()
		{
			MUnitListMasterData tempdata;
			//テクスチャがnullの時か、白前提カードを引いたとき
			do {
				// With int arguments Random.Range excludes the max, so keys run from 2 to Count-2;
				// for example, with 10 IDs the key is 2 to 8. The loop repeats on a missing entry
				// or on Flag_unloked 0, so it needs at least one unlocked unit in that range.
				int unitkey = UnityEngine.Random.Range (2, MUnitListMaster.Instance.GetIDs ().Count-1);
				MUnitListMaster.Instance.TryGetMasterData (unitkey, out tempdata);
				if (tempdata == null) {
					Debug.Log ("null! " + unitkey);
				}
			} while (tempdata==null||tempdata.Flag_unloked == 0);
			// The expected asset name is kept so GetTexture can ignore a download that belongs to
			// an earlier pick.
			m_sLoadTex = tempdata.Id_card + "_L";	
			// When a texture comes back here the illustration shows at once; otherwise it waits
			// for GetTexture, with CoTimeOut as the fallback.
			m_texUnit.mainTexture = (Texture2D)CAssetBundleManager.Instance.DownloadAndGetAsset (tempdata.Id_card + "_L", tempdata.Id_card + "_L", GetTexture);
			m_lUnit.text = TextManager.Instance.GetText(eTEXT.UNIT_NAME, tempdata.ID);
			if (m_texUnit.mainTexture != null) {
				m_oIllust.SetActive (true);
				m_bUnitDisp = true;
			} else {
				StartCoroutine (CoTimeOut());
			}
		}

        private IEnumerator CoTimeOut()
        {
            // After two seconds m_bUnitDisp is set even if no texture came, which ends
            // GetTexture's retries on null; a later matching download can still show the
            // illustration.
            yield return new WaitForSeconds(2.0f);
            m_bUnitDisp = true;
        }
		/// <summary> Set関数 </summary>
		public void GetTexture(object obj)
		{
			if (obj == null) {
				// A null result means the download failed, so another random unit is tried while
				// the screen is shown and the illustration wait has not ended.
				if (m_bDisp && !m_bUnitDisp) {
					GetUnitTexture ();
				}
			} else {
				//ダウンロードしてきたobjから、取りたいテクスチャの文字列が含まれていれば（目的のテクスチャであれば）テクスチャの描画を行う
				if (obj.ToString ().Contains (m_sLoadTex)) {
					// Only an object whose ToString contains the current m_sLoadTex is applied; a
					// texture from an earlier pick falls through to the unload.
					m_texUnit.mainTexture = (Texture2D)obj;
					m_oIllust.SetActive (true);
					m_bUnitDisp = true;
				}
				// The unload uses the current m_sLoadTex rather than obj's name, and it runs
				// whether or not obj matched.
				CAssetBundleManager.Instance.Unload (m_sLoadTex,false);
			}
		}

        /// <summary> 全体表示用 </summary>
        public void SetOpekoAdvice(bool bEnable , bool bFadeReset = true)
        {
            // Clearing this lets GetTexture's null-retry path work again for the new display.
            m_bUnitDisp = false;
            m_oUILoading.SetActive(bEnable);

            //フェードリセット
            if (bFadeReset)
            {
                CFadeManager.FadeReset();
            }

            //フラグ
            m_bDisp = bEnable;
            // The mode is set even when hiding; with m_bDisp false, Update stays idle.
            m_eDispType = eLOADDISPTYPE.ADVICE;
            if (bEnable)
            {
                //追加オブジェクト非表示
                m_oAdvice.SetActive(true);
                m_oIllust.SetActive(false);
                m_oTitleLogo.SetActive(true);
                m_oUpdates.SetActive(false);

                //状態の初期化
                foreach( UITweener tween in m_aryTweenerLoad)
				{
					tween.ResetToBeginning();
					tween.PlayForward();
				}
                //アドバイス取得
                m_iAdviceNo = UnityEngine.Random.Range(1, 53);
                // The random start is 1 to 52 because the int max is exclusive, while ChangeAdvice
                // cycles through 1 to 53.
                m_lAdvice.text = TextManager.Instance.GetText(eTEXT.ADVICE, m_iAdviceNo);

                GetUnitTexture();
            }
        }

		/// <summary>
		/// Taps change the advice only in ADVICE mode; UPDATE mode ignores them.
		/// </summary>
		void UpdateOpekoAdvice()
		{
			//タッチしたらアドバイスを変更
			if (CInputMan.Instance.IsJustPush (0)) {
				ChangeAdvice ();
			}
		}

		/// <summary> アップデート表示 </summary>
		public void SetUpdateScreen(bool bEnable)
		{
			m_bUnitDisp = false;
			//フラグ
			m_bDisp = bEnable;
			m_oUILoading.SetActive(bEnable);
			m_eDispType = eLOADDISPTYPE.UPDATE;
			if( bEnable)
			{
				//追加オブジェクト非表示
				m_oAdvice.SetActive(true);
				m_oIllust.SetActive(false);
				m_oTitleLogo.SetActive(false);
				m_oUpdates.SetActive(true);

				//状態の初期化
				foreach( UITweener tween in m_aryTweenerLoad)
				{
					tween.ResetToBeginning();
					tween.PlayForward();
				}
				//アドバイス取得
				m_iAdviceNo = UnityEngine.Random.Range(1, 53);
				m_lAdvice.text = TextManager.Instance.GetText( eTEXT.ADVICE , m_iAdviceNo );

                // The illustration was just hidden above; it appears once a matching texture is
                // applied.
                GetUnitTexture();
			}
		}

		//update用の文言変更と、プログレスバースキン用バー画像のスクロール
		void UpdateUpdate()
		{
			//UVRectからconst fillamountを引いてfillbarを生成。テクスチャはスクロール

			//スプライトの進捗の数値をテクスチャに反映
			m_texBarScroll.fillAmount = m_spPercent.fillAmount;

			// Rect is a struct, so uvRect is copied, changed and assigned back; changing the
			// property's return value directly would not take effect.
			m_Rectwork = m_texBarScroll.uvRect;

			// The offset grows by ScrollSpeed every frame, so speed depends on frame rate: at 0.02
			// and 60 fps it moves 1.2 texture widths a second.
			m_Rectwork.x += ScrollSpeed;
			m_texBarScroll.uvRect = m_Rectwork;
		}

		/// <summary> アドバイスを変更する君 </summary>
		public void ChangeAdvice()
		{
			m_iAdviceNo++;
			// The number wraps after 53 back to 1, for example 52, then 53, then 1.
			if (m_iAdviceNo == 54) {
				m_iAdviceNo = 1;
			}
			m_lAdvice.text = TextManager.Instance.GetText( eTEXT.ADVICE , m_iAdviceNo );

		}

		/// <summary> 終わったときに呼び出され、ループさせる処理を書いたCallback関数</summary>
		public void onFinishTweenAlpha()
		{
			foreach( UITweener tween in m_aryTweenerLoad)
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			foreach (ParticleSystem ps in m_aryParticleLoad) {
				ps.Play ();
			}

		}

		/// <summary> プログレスバーの表示 </summary>
		public void SetProgressBarState(float percent, string text)
		{
			// Both bar parts get the same fill; in UPDATE mode, UpdateUpdate also copies the
			// sprite's fill to the texture every frame.
			m_texBarScroll.fillAmount = percent;
			m_spPercent.fillAmount = percent;
			m_lPercent.text = text;
		}
    }
}
