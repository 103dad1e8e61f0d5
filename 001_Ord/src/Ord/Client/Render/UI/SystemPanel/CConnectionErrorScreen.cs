namespace Ord.Client.Render.UI.SystemPanel
{

    using UnityEngine;
    using System.Collections;

	/// <summary> 接続エラー画面 </summary>
	public class CConnectionErrorScreen : MonoBehaviour
    {
        
		//接続エラーフラグ
		public static bool s_bError;
		//フェードアウトフラグ
		public static bool s_bFadeOut;

		/// <summary> [static]インスタンス </summary>
		private static CConnectionErrorScreen s_instance = null;
		/// <summary> [static]インスタンス取得 </summary>
		public static CConnectionErrorScreen Instance { get { return s_instance; } }

		/// <summary> 接続エラー表示 </summary>
		private GameObject m_oConnectionError;
		/// <summary> 接続エラー文章 </summary>
		private UILabel m_lCommunicationError;
		/// <summary> エラー番号 </summary>
		private UILabel m_lErrorID;
		/// <summary> 説明文章 </summary>
		private UILabel m_lComment;
		/// <summary> ボタン </summary>
		private GameObject m_oButton;

		/// <summary> 表示中フラグ </summary>
		private static bool m_bDisp;
		/// <summary> 入力受付フラグ </summary>
		private bool m_bTap;

		/// <summary> ゲームオブジェクト起動時に一度呼ばれる </summary>
		// Use this for initialization
		void Awake()
		{
			// Only one dialog is expected; a later Awake replaces the static instance.
			s_instance = this;

			Transform my = transform;
			m_oConnectionError = my.FindChild ("UI_Connection_error").gameObject;
			m_lCommunicationError = m_oConnectionError.transform.FindChild ("error_window_Sprite/CommunicationError").GetComponent<UILabel>();
			m_lErrorID = m_oConnectionError.transform.FindChild ("error_window_Sprite/ErrorID").GetComponent<UILabel>();
			m_lComment = m_oConnectionError.transform.FindChild ("error_window_Sprite/Text").GetComponent<UILabel>();
			m_oButton = m_oConnectionError.transform.FindChild ("error_window_Sprite/ok_Sprite").gameObject ;

			m_oConnectionError.SetActive(false);

			//BoxColiderの大きさ
			var selectcollier = m_oConnectionError.AddComponent<BoxCollider>();
			// The collider spans the whole screen so taps anywhere land on the dialog and not on
			// the UI behind it.
			selectcollier.size = new Vector3 (Screen.width, Screen.height, 10.0f);

			//座標
			my.localPosition = new Vector3 (0, 0, -600);
		}

		/// <summary> 毎フレーム呼ばれる </summary>
		void Update()
		{
			//入力受付状態に
			if (m_bTap)
            {
				// m_bTap is set only after the two-second wait or by CloseScreen, so a tap that
				// raised the error cannot dismiss it at once.
				if (CInputMan.Instance.IsJustPush(0) ) 
				{
                    // Once closed, m_bTap stays true, so later taps call CloseScreen again, which
                    // does nothing while m_bDisp is false.
                    CloseScreen();
				}
			}
		}

        public bool ISDisp()
        {
            // m_bDisp is static, so this reports the shared displayed state, not just this
            // instance's.
            return m_bDisp;
        }

		/// <summary> 接続エラー表示 </summary>
		public void DispScreen()
		{ 
			//表示
			if(!m_bDisp)
			{
                // Nothing happens while the dialog is already showing, so repeated errors neither
                // replay the sound nor restart the wait.
                Sound.CSoundMan.Play("SE_b_0082");
				//表示
				m_oConnectionError.SetActive (true);

				//表示中
				m_bDisp = true;
				//入力受付不可状態に
				m_bTap = false;

				//コルーチン
				StartCoroutine (CoTapWait ());
			}
		}

		/// <summary> 接続エラー表示（内容指定） </summary>
		/// <param name="sErrorHeader">エラー内容（通信エラー内容）</param>
		/// <param name="sErrorID">エラー番号</param>
		/// <param name="sErrorComment">説明文章</param>
		/// <param name="bFix">閉じられない表示にするか</param>
		public void DispScreen(string sErrorHeader, string sErrorID,string sErrorComment , bool bFix = false)
		{
            // A fixed error overrides any dialog already showing, with its button hidden and all
            // coroutines stopped, so m_bTap never becomes true and taps never close it.
            if(bFix)
            {
                Sound.CSoundMan.Play("SE_b_0082");
                //通信エラー
                m_lCommunicationError.text = sErrorHeader;
                m_lErrorID.text = sErrorID;
                //説明文章
                m_lComment.text = sErrorComment;

                //表示
                m_oConnectionError.SetActive (true);
                m_oButton.SetActive(false);

                //表示中
                m_bDisp = true;
                //入力受付不可
                m_bTap = false;

                //タップ待機ストップ
                StopAllCoroutines();

                s_bError = true;
            }
			//非表示中
			else if( !m_bDisp )
			{
                // A non-fixed error is ignored while any dialog is showing, so the first message
                // is kept.
                Sound.CSoundMan.Play("SE_b_0082");
				//通信エラー
				m_lCommunicationError.text = sErrorHeader;
				m_lErrorID.text = sErrorID;
				//説明文章
				m_lComment.text = sErrorComment;

				//表示
				m_oConnectionError.SetActive (true);
                m_oButton.SetActive(true);

				//表示中
				m_bDisp = true;
				//入力受付不可
				m_bTap = false;

				//タップ待機ストップ
				StopCoroutine ("CoTapWait");

				//コルーチンタップ待機
				StartCoroutine ("CoTapWait");

				//フラグ TRUE
				s_bError = true;

                //フェードアウト中なら、フェードアウトを直ちに止める
                if (s_bFadeOut)
                {
                    //フェードアウト完了
                    CFadeManager.FadeOut(0.0f, null, null);
                    // A pending fade-out is finished at once with zero duration so the dialog is
                    // not covered or left half faded.
                    s_bFadeOut = false;
                }
			}
		}

		/// <summary> 接続エラー非表示 </summary>
		public void CloseScreen()
		{
			//表示中なら
			if( m_bDisp )
			{
                // The dismiss sound plays only when a dialog was actually showing.
                Sound.CSoundMan.Play("SE_c_0002");
				//非表示
				m_oConnectionError.SetActive (false);

				//非表示中
				m_bDisp = false;

				//入力受付状態に
				m_bTap = true;

			}
		}

		/// <summary> タップ待機 </summary>
		private IEnumerator CoTapWait()
		{
			//2秒待機
			yield return new WaitForSeconds (2.0f);

			//入力受付状態に
			m_bTap = true;

			// The only job is to open input after the delay; StopAllCoroutines from a fixed error
			// cancels it.
			yield break;
		}
	}
}
