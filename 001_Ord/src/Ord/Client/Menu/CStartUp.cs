/*
 * Runs the app's startup sequence from a component that is kept across scene loads. Awake copies
 * the inspector access point settings into statics, keeps this object and the start UI alive,
 * picks up a web view and raises s_bUpdate. Update then starts CoStartUp once. The coroutine
 * checks the version info, authenticates, logs in, opens the START notice, waits for the asset
 * bundles and loads the main scene. A failed step logs and ends the coroutine while m_bRunning
 * stays true, so another run starts only after the object is re-enabled.
 */
using System.Collections;
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// 起動シーン(StartUp_Root)：起動設定・デバッグ設定を持ち、バージョン確認・ログイン・ダウンロード・メインシーン読み込みを進める
	/// </summary>
	public class CStartUp : MonoBehaviour
	{
		/// <summary>アセットバンドルの取得先</summary>
		public enum eACCESSPOINT_AB
		{
			RELEASE,
			STAGING,
			VPS,
		}

		//--------------------------------------------------
		// 起動設定
		//--------------------------------------------------
		/// <summary>デバッグ起動(コンソール等)</summary>
		public bool m_bDebug = false;
		/// <summary>バージョン違いを無視する</summary>
		public bool m_bDebugVersion = false;
		/// <summary>接続先</summary>
		public eACCESSPOINT m_eAccessPoint = eACCESSPOINT.RELEASE;
		/// <summary>アセットバンドル取得先を指定する</summary>
		public bool m_bAccessPointCustom = false;
		/// <summary>指定時のアセットバンドル取得先</summary>
		public eACCESSPOINT_AB m_eAccessPoint_AssetBundle = eACCESSPOINT_AB.RELEASE;
		/// <summary>チュートリアルを行う</summary>
		public bool m_bTutorialOn = true;
		/// <summary>デバッグ用チュートリアル番号(eFIRST_LANCH_FLAG)</summary>
		public int m_iTutorialDebug = 0;
		/// <summary>KPIリージョンを指定する</summary>
		public bool m_bUseKpiRegion = false;
		/// <summary>指定時のKPIリージョン</summary>
		public eKpiRegion m_eUseKpiRegion = eKpiRegion.JA;
		/// <summary>Facebookでログインする</summary>
		public bool m_bFaceBookLogin = false;
		/// <summary>対戦マップの固定(-1 で固定しない)</summary>
		public int m_iMapNo = -1;
		/// <summary>画質設定の初期値</summary>
		public COption.eLEVEL m_eDefaultSettingLevel = COption.eLEVEL.MIDLEVEL;

		/// <summary>バージョン情報(XML)のアドレス</summary>
		public string m_sVersionAdress = string.Empty;
		/// <summary>ダウンロード後に読み込むメインシーン名</summary>
		public string m_sSceneName = string.Empty;

		//--------------------------------------------------
		// 起動中に共有する値
		//--------------------------------------------------
		/// <summary>起動処理(ダウンロード)を行う。タイトル表示・メインシーン読み込みで下ろされる</summary>
		public static bool s_bUpdate = false;
		/// <summary>起動時にログイン済みで最初のタイトル</summary>
		public static bool s_bFirstTitle = false;
		/// <summary>アソビモトークン</summary>
		public static string sGarnorexToken = null;
		/// <summary>コントロールセンターのアドレス(バージョン情報から)</summary>
		public static string sControlCenterAddress = null;
		/// <summary>お知らせ表示用のWebView</summary>
		public static CWebViewController s_WebViewController = null;
		/// <summary>使用言語</summary>
		public static eLANGUAGE s_eLanguage = eLANGUAGE.JAPANESE;
		/// <summary>アセットバンドル取得先を指定する</summary>
		public static bool s_bAccessPointCustom = false;
		/// <summary>接続先</summary>
		public static eACCESSPOINT s_eAccessPoint = eACCESSPOINT.RELEASE;
		/// <summary>指定時のアセットバンドル取得先</summary>
		public static eACCESSPOINT_AB s_eAccessPoint_AssetBundle = eACCESSPOINT_AB.RELEASE;

		/// <summary>
		/// Set by each Awake, so the last startup object to wake wins. It is null before any has
		/// woken, and GetVersionAdress then returns null.
		/// </summary>
		private static CStartUp s_instance = null;
		public static CStartUp Instance
		{
			get { return s_instance; }
		}

		/// <summary>起動処理の実行中</summary>
		private bool m_bRunning = false;

		private void Awake()
		{
			s_instance = this;
			// メインシーンでもダウンロード画面に戻れるように残す
			DontDestroyOnLoad( gameObject );

			// Copied only here, so later changes to the instance fields do not reach the statics
			// that other code reads.
			s_eAccessPoint = m_eAccessPoint;
			s_bAccessPointCustom = m_bAccessPointCustom;
			s_eAccessPoint_AssetBundle = m_eAccessPoint_AssetBundle;

			// GameObject.Find returns active objects only. If the start UI is missing or inactive,
			// no web view is kept and the START notice is skipped.
			GameObject oStartUI = GameObject.Find( "UI Root_Start" );
			if( oStartUI != null )
			{
				// ダウンロード画面も残す(メインシーンの CStartUpLoad が隠し、エラーからの戻りで出す)
				DontDestroyOnLoad( oStartUI );
				// Inactive children are searched too; if there are several web views, the first
				// one found is used.
				CWebViewController[] acWebView = oStartUI.GetComponentsInChildren<CWebViewController>( true );
				s_WebViewController = ( acWebView.Length > 0 ) ? acWebView[0] : null;
			}

			s_bUpdate = true;
		}

		/// <summary>
		/// Unity stops a coroutine when its object is deactivated, so without this reset the flag
		/// would stay true and Update would never start a new run.
		/// </summary>
		private void OnEnable()
		{
			// 非表示→再表示(エラーからの戻り)で止まった起動処理をやり直す
			m_bRunning = false;
		}

		private void Update()
		{
			// The flag stops a second coroutine from starting on later frames. CoStartUp never
			// clears it, so there is at most one run per enable.
			if( s_bUpdate && !m_bRunning )
			{
				m_bRunning = true;
				StartCoroutine( CoStartUp() );
			}
		}

		/// <summary>
		/// バージョン確認 → ログイン → アセットバンドルのダウンロード → メインシーン読み込み
		/// </summary>
		private IEnumerator CoStartUp()
		{
			// Expected on the same object; its asset bundle init and scene load are called below.
			CStartUp_AssetBundle cAssetBundle = GetComponent<CStartUp_AssetBundle>();
			s_bFirstTitle = false;

			// バージョン情報
			yield return StartCoroutine( CStartUp_AssetBundle.CoAppInfoSet() );
			if( CStartUp_AssetBundle.s_bVersionInfoFalse )
			{
				Debug.Log( "StartUp: version info failed." );
				yield break;
			}

			// 認証してログイン
			CGarnorexIDAuthentication cAuth = CGarnorexIDAuthentication.Instance;
			// An empty ID starts authentication, then polls once a frame with no time limit until
			// an ID arrives or m_bError is set. A known ID only has its token checked.
			if( cAuth.GetGarnorexID() == string.Empty )
			{
				cAuth.AuthenticateGarnorex();
				while( cAuth.GetGarnorexID() == string.Empty && !cAuth.m_bError )
				{
					yield return null;
				}
				if( cAuth.m_bError )
				{
					Debug.Log( "StartUp: authentication failed." );
					yield break;
				}
			}
			else
			{
				yield return StartCoroutine( cAuth.CoCheckToken() );
			}
			// A token already held from an earlier run is kept rather than read again.
			if( string.IsNullOrEmpty( sGarnorexToken ) )
			{
				sGarnorexToken = cAuth.GetGarnorexToken();
			}

			CCLConnect.Instance.ConnectStart( sGarnorexToken, CLocalSaveData.GetRegion() );
			// One frame passes before IsOnline is polled. The loop waits while it reads true, and
			// only m_bConnectError decides whether login failed.
			yield return null;
			while( CCLConnect.Instance.IsOnline )
			{
				yield return null;
			}
			if( CCLConnect.Instance.m_bConnectError )
			{
				Debug.Log( "StartUp: login failed." );
				yield break;
			}
			// Raised only after login succeeds, so any earlier failure leaves it false.
			s_bFirstTitle = true;

			// ダウンロード中のお知らせ
			if( s_WebViewController != null && CStartUp_AssetBundle.s_cVerAdreInfo.Site.ContainsKey( "START" ) )
			{
				s_WebViewController.OpenURL( CStartUp_AssetBundle.s_cVerAdreInfo.Site["START"], null );
			}

			// アセットバンドル
			cAssetBundle.InitAssetBundle();
			yield return null;
			// Waits with no time limit until init completes or a version failure is flagged. The
			// failure flag is checked again after the loop because either condition can end it.
			while( !CStartUp_AssetBundle.s_bInitComp && !CStartUp_AssetBundle.s_bVersionFailure )
			{
				yield return null;
			}
			if( CStartUp_AssetBundle.s_bVersionFailure )
			{
				Debug.Log( "StartUp: asset bundle download failed." );
				yield break;
			}

			// メインシーン(読み込み後に s_bUpdate が下りる)
			cAssetBundle.AssetBundleSceneLoad( m_sSceneName );
		}

		/// <summary>
		/// アプリのバージョン
		/// </summary>
		public static string GetApplicationVersion()
		{
			return Application.version;
		}

		/// <summary>
		/// バージョン情報(XML)のアドレス。起動オブジェクトがなければ null
		/// </summary>
		public static string GetVersionAdress()
		{
			if( s_instance == null )
			{
				return null;
			}
			return s_instance.m_sVersionAdress;
		}

		/// <summary>
		/// 接続先がローカルか
		/// </summary>
		public bool ISAccessPointLocal()
		{
			// Compares the inspector field, not the static copy.
			return m_eAccessPoint == eACCESSPOINT.LOCAL;
		}

		/// <summary>
		/// 画質設定の初期値
		/// </summary>
		public COption.eLEVEL GetDefalutSettingLevel()
		{
			return m_eDefaultSettingLevel;
		}
	}
}
