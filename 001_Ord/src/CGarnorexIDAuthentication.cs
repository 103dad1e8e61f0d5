/*
 * Keeps one persistent authentication object that wraps the GarnorexAuth plugin component found
 * among its children. Awake lets only the first instance register as Instance and survive scene
 * loads; any later copy destroys its plugin child objects and its own component. CoCheckToken asks
 * the plugin to check the token and waits frame by frame until s_bTokenCheck goes false. If
 * s_bTokenInForce is then false, it refreshes the token, waits on s_bTokenReflesh the same way,
 * and copies a changed token into CStartUp.sGarnorexToken. Google ID sign-in goes through
 * PluginController, and ReceaveAuthData records the reported state in m_bError.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ord.Client.Menu;

/// <summary>
/// アソビモIDで認証する
/// 認証したwwwフォームを設定する
/// </summary>
public class CGarnorexIDAuthentication : MonoBehaviour
{
    #region フィールド
    /// <summary>
    /// アソビモ認証情報
    /// </summary>
    private AuthInfo m_authInfo;

    /// <summary>
    /// アソビモトークンの認証
    /// </summary>
    public com.garnorex.auth.GarnorexAuth m_cAuth;

    /// <summary>
    /// セマフォ
    /// </summary>
    public static bool m_bSemaphore = false;

    /// <summary>
    /// エラーフラグ
    /// </summary>
    public bool m_bError = false;
    #endregion
    //------------------------------------------------------------------
    #region トークン用のstaticな値
    /// <summary>
    /// トークンチェックフラグ
    /// falseになれば次へ
    /// </summary>
    public static bool s_bTokenCheck = false;

    /// <summary>
    /// アソビモトークンは有効な値か？
    /// </summary>
    public static bool s_bTokenInForce = false;

    /// <summary>
    /// アソビモトークンを新しいトークンに更新した
    /// </summary>
    public static bool s_bTokenReflesh = false;

    /// <summary>
    /// アソビモトークンは、前回と値が変わっている
    /// </summary>
    public static bool s_bTokenUpData = false;

    /// <summary>
    /// アソビモID認証インスタンス
    /// </summary>
    private static CGarnorexIDAuthentication s_instance;
    #endregion
    //------------------------------------------------------------------
    #region プロパティ
    /// <summary>
    /// アソビモID認証インスタンス
    /// </summary>
    public static CGarnorexIDAuthentication Instance { get { return s_instance; } }
    #endregion
    //------------------------------------------------------------------
    #region アソビモ認証処理

    /// <summary>
    /// MonoBehaviourメッセージ: Awake
    /// </summary>
    private void Awake()
    {
        // もし2個以上生成されたら、それを壊す。
        if( m_bSemaphore == true )
        {
            // A duplicate removes only its PluginController and GarnorexAuth children and this
            // component; its GameObject stays. Returning here leaves s_instance on the first
            // object.
            Destroy( this.transform.FindChild("PluginController").gameObject );
            Destroy( this.transform.FindChild("GarnorexAuth").gameObject );
            Destroy( this );                        return;
        }
        // Set before s_instance, so every later Awake takes the duplicate branch above.
        m_bSemaphore = true;
        s_instance = this;
        // Keeps this object, with its plugin children and token state, alive across scene loads.
        DontDestroyOnLoad( this );


        // 認証用のプラグイン
        m_cAuth = GetComponentInChildren<com.garnorex.auth.GarnorexAuth>();
    }

    //------------------------------------------------------------------
    /// <summary>
    /// 通信上での認証確認コルーチン
    /// </summary>
    public IEnumerator CoCheckToken()
    {
        // トークンチェックフラグをtrueに
        s_bTokenCheck = true;
        // COMMONで入っているトークンをチェック
        m_cAuth.CheckToken();
        // コールバックが来るまでは待つ
        while( s_bTokenCheck )
        {
            // Waits one frame per pass. There is no timeout, so the coroutine stays here until
            // s_bTokenCheck is set back to false.
            yield return 0;
        }

        // トークンが有効な値でなければ、リフレッシュトークンを行う
        if( s_bTokenInForce == false )
        {
            // リフレッシュトークンフラグをtrueに
            s_bTokenReflesh = true;
            // リフレッシュトークン
            m_cAuth.RefreshToken();
            // コールバックが来るまでは待つ
            while( s_bTokenReflesh )
            {
                // Same frame-by-frame wait, this time until s_bTokenReflesh is cleared.
                yield return 0;
            }

            // 新トークンが以前のトークンから変更したかどうか
            if ( CStartUp.sGarnorexToken != GetGarnorexToken() )
            {
                // 前回と違う値
                // トークンの値を更新
                s_bTokenUpData = true;
                // Example: if "A" was stored and the refresh yields "B", s_bTokenUpData becomes
                // true and "B" is stored. A second refresh that also yields "B" then sets the flag
                // to false. When the first check finds the token valid, this block is skipped and
                // s_bTokenUpData keeps its last value.
                CStartUp.sGarnorexToken = GetGarnorexToken();
            }
            else
            {
                // 前回通りの値
                s_bTokenUpData = false;
            }
        }
    }

    /// <summary>
    /// GarnorexIDの取得
    /// </summary>
    public string GetGarnorexID()
    {
        // An empty ID is returned at once and is not logged.
        if ( m_cAuth.GarnorexID == string.Empty )
        {
            return string.Empty;
        }

        CLogMan.Log( "m_cAuth.GarnorexID = " + m_cAuth.GarnorexID );

        return m_cAuth.GarnorexID;
    }

    /// <summary>
    /// アソビモトークンの値を取得する
    /// </summary>
    public string GetGarnorexToken()
    {
        if ( m_cAuth.GarnorexToken == string.Empty )
        {
            return string.Empty;
        }

        // Only a placeholder is logged, so the token value stays out of the log.
        CLogMan.Log( "m_cAuth.GarnorexToken = ***" );

        return m_cAuth.GarnorexToken;
    }
    /// <summary>
    /// アソビモアカウント確認画面を出す
    /// </summary>
    public void ShowAuthenticateMenu()
    {
        m_cAuth.ShowGarnorexAccountMenu();
    }

    /// <summary>
    /// GarnorexIDで認証開始
    /// </summary>
    public void AuthenticateGarnorex()
    {
        m_cAuth.Login();
    }

    /// <summary>
    /// GoogleIDで認証開始
    /// </summary>
    public void AuthenticateGoogleID()
    {
        // Clears the flag before a new attempt, so an error from an earlier attempt is not read as
        // this one's result.
        m_bError = false;
        PluginController.AuthenticateGoogleID( ReceaveAuthData, true, false );
    }

    /// <summary>
    /// GoogleIDの再認証開始
    /// </summary>
    public void AuthenticateGoogleIDRe()
    {
        m_bError = false;
        // Same call as AuthenticateGoogleID except that the third argument is true.
        PluginController.AuthenticateGoogleID( ReceaveAuthData, true, true );
    }

    /// <summary>
    /// 認証情報の受信側
    /// </summary>
    /// <param name="authInfo"></param>
    private void ReceaveAuthData( AuthInfo authInfo )
    {
        // Keeps the latest info. The named non-error states below leave m_bError as it was.
        m_authInfo = authInfo;

        // 認証状況
        switch( authInfo.state )
        {
            case AuthInfo.AuthState.STATE_NONE:
                break;
            case AuthInfo.AuthState.STATE_SELECTING_AUTHID:
                break;
            case AuthInfo.AuthState.STATE_GETTING_AUTHTOKEN:
                break;
            case AuthInfo.AuthState.STATE_GETTING_ACSID:
                break;
            case AuthInfo.AuthState.STATE_CHECKING_GARNOREXTOKEN:
                break;
            case AuthInfo.AuthState.STATE_COMPLETE:
                break;
            case AuthInfo.AuthState.STATE_ACSID_NETWORK_ERROR:
                m_bError = true;
                break;
            case AuthInfo.AuthState.STATE_ERROR_MIN:
                m_bError = true;
                break;
            default:
                // Unlike the named cases, this branch always overwrites the flag. It becomes true
                // for any state at or after STATE_ERROR_MIN in enum order and false for any
                // earlier unnamed state.
                m_bError = authInfo.state >= AuthInfo.AuthState.STATE_ERROR_MIN;
                break;
        }
    }
    #endregion
    //------------------------------------------------------------------
}
