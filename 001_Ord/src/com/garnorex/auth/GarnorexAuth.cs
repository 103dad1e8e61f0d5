#if UNITY_ANDROID
#region Using
using UnityEngine;
using System.IO;
using Facebook.Unity;
using Ord.Client;
using Ord.Client.Render;
using Ord.Client.Render.UI.SystemPanel;
#endregion

namespace com.garnorex.auth
{
    public class GarnorexAuth : MonoBehaviour
    {
        private string lastEvent = "";

        /// <summary>
        /// 前回ログイン時と違うアソビモIDログインからの起動かどうか
        /// </summary>
        public bool bChangeGarnorexID = false;

        //アソビモIDメニュー表示中かどうか
        public bool m_bAccountWindowOpen = false;

        //認証方法
        public AuthenticationFrom authFrom;

        //TokenはpostData用でAuthFromはDebug用
        //ログアウト時に新規アカウントで再度ログインする際に、退避しておく必要がある
        public AuthenticationType authType;

        //アソビモID
        public string GarnorexID = "";

        //アソビモトークン
        public string GarnorexToken = "";

        void Log(string log)
        {
        }

        //初期化と自動ログイン系処理
        public void Login()
        {
            Log("初期化と自動ログイン系処理");

            GarnorexAccountAndMobileInit();

            FB.Init(() =>
            {
                if (FB.IsLoggedIn)
                {
                    Log("FBSDKでログインしていたら、FBによるアソビモ認証を行う");
                    Log("Success:AppId=" + FB.AppId);
                    GarnorexAuthBinding_Android.LoginWithFacebook(
                        AccessToken.CurrentAccessToken.TokenString, FB.AppId);
                }
                else
                {
                    GarnorexAccountAndMobileLogin();
                }
            },
            (isGameShown) =>
            {
                Log("Facebook:onHideUnity:" + isGameShown);
            });
        }

        //Androidのメニュー表示
        public void ShowGarnorexAccountMenu()
        {
            //ズーム機能を無効化する
            if (CUIScreenCoverCollider.Instance != null)
            {
                CUIScreenCoverCollider.Instance.enabled = true;
            }

            GarnorexAuthBinding_Android.ShowMenu();

            m_bAccountWindowOpen = true;
        }

        public void CheckToken()
        {
            GarnorexAuthBinding_Android.CheckToken();
        }

        public void RefreshToken()
        {
            GarnorexAuthBinding_Android.RefreshToken();
        }

        public void CloseGarnorexAccountMenu()
        {
            GarnorexAuthBinding_Android.ForceCloseMenu();
        }

        //アソビモIDの初期化
        private void GarnorexAccountAndMobileInit()
        {
            string lang_ = "en";
            string url = "https://en.gameportal.example/";

            switch( Application.systemLanguage )
            {
                case SystemLanguage.Japanese: 
                    lang_ = "ja";
                    url = "https://www.gameportal.example/";
                    break;
                case SystemLanguage.English:
                    lang_ = "en";
                    break;
                case SystemLanguage.Korean:
                    lang_ = "ko";
                    break;
                case SystemLanguage.ChineseTraditional:
                    url = "https://tw.gameportal.example/";
                    lang_ = "zh-TW";
                    break;
                case SystemLanguage.ChineseSimplified:
                    url = "https://tw.gameportal.example/";
                    lang_ = "zh-CN";
                    break;
                case SystemLanguage.Chinese:
                    url = "https://tw.gameportal.example/";
                    lang_ = "zh-CN";
                    break;
                case SystemLanguage.Thai:
                    lang_ = "th";
                    break;
                case SystemLanguage.Spanish:
                    lang_ = "es";
                    break;
                case SystemLanguage.Portuguese:
                    lang_ = "pt";
                    break;
                case SystemLanguage.French:
                    lang_ = "fr";
                    break;
                case SystemLanguage.German:
                    lang_ = "de";
                    break;
                case SystemLanguage.Russian:
                    lang_ = "ru";
                    break;
                default:
                    break;
            }
            GarnorexAuthBinding_Android.Initialize(lang_, this.gameObject.name, "https://account.gameportal.example/main/" + lang_ + "/", "Auth" + Path.DirectorySeparatorChar);
            GarnorexAuthBinding_Android.SetOfficialSiteUrl(url);
            GarnorexAuthBinding_Android.SetContactSiteUrl(url + "contact/");
        }

        //ログイン押下時 アソビモID/モバイル認証
        private void GarnorexAccountAndMobileLogin()
        {
            Log("GarnorexAccountAndMobileLogin Start");

            GarnorexAuthBinding_Android.Login();
        }

        //Facebookログインでアカウントエラー発生時の対応
        public void LogoutByFacebookAccountError()
        {
            GarnorexAuthBinding_Android.LogoutByFacebookAccountError();
        }

        #region プラグインからのイベント

        //通常ログイン
        public void OnAuthFinish(string result)
        {
            Log("result = " + result);

            //FBログインしている場合はログアウト
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
            }

            //今のIDの退避
            string preId = GarnorexID;

            //SUCCESS
            if (result == "SUCCESS")
            {
                //端末内から取得
                GarnorexID = GarnorexAuthBinding_Android.GetGarnorexId();
                GarnorexToken = GarnorexAuthBinding_Android.GetGarnorexToken();
                authFrom = AuthenticationFrom.Mobile;
                authType = AuthenticationType.Android;
                return;
            }
            //Google Playログイン：ACCESS_ACCOUNTS取得できなかった時の終了挙動
            //再起動を促して、ログインに失敗したのでアプリを終了する
            else if (result == "ERROR_PERMISSION_CANCELLED")
            {
                Application.Quit();
                Log("App Exit ERROR_PERMISSION_CANCELLED");
                return;
            }
            //Google Playログイン：Googleアカウントにログインしていない時の終了挙動
            else if (result == "ERROR_CANT_FIND_GOOGLE_ACCOUNT")
            {
                Application.Quit();
                Log("App Exit ERROR_CANT_FIND_GOOGLE_ACCOUNT");
                return;
            }
            //Google Playログイン：User Credentialの設定画面遷移の場合は遷移はアプリを終了&再起動しない
            else if (result == "INTENT_ACCESS_PERMISSION")
            {
                return;
            }
            //ログイン失敗時にIDが復帰するなら更新する
            else
            {
                if (!preId.Equals(GarnorexID))
                {
                    Log("GarnorexID chenged!");
                    bChangeGarnorexID = true;
                }
            }

            lastEvent = "OnAuthFinish:" + result;
        }

        public void OnLoginFinish()
        {
            Log("OnLoginFinish");

            string authFromStr = string.Empty;
            string authTypeStr = string.Empty;

            string preId = GarnorexID;

            //必要情報を端末から取得
            GarnorexID = GarnorexAuthBinding_Android.GetGarnorexId();
            GarnorexToken = GarnorexAuthBinding_Android.GetGarnorexToken();
            authFromStr = GarnorexAuthBinding_Android.GetAuthenticationState();
            authTypeStr = GarnorexAuthBinding_Android.GetAuthenticationType();

            if (authTypeStr.Equals("android"))
            {
                authType = AuthenticationType.Android;
            }
            else if (authTypeStr.Equals("ios"))
            {
                authType = AuthenticationType.Ios;
            }
            else if (authTypeStr.Equals("master"))
            {
                authType = AuthenticationType.Master;
            }

            if (authFromStr.Equals(AuthenticationFrom.GarnorexAccount.ToString()))
            {
                authFrom = AuthenticationFrom.GarnorexAccount;
            }
            else if (authFromStr.Equals(AuthenticationFrom.Facebook.ToString()))
            {
                authFrom = AuthenticationFrom.Facebook;
            }

            Log("GarnorexID =" + GarnorexID);
            Log("AuthType = " + authType);
            Log("AuthState = " + authFrom);

            //ログイン前とログイン後で違うかどうか
            if (!preId.Equals(GarnorexID))
            {
                Log("GarnorexID chenged!");
                bChangeGarnorexID = true;
            }

            lastEvent = "OnLoginFinish";
        }

        //認証確認
        public void OnCheckToken(string isValid)
        {
            Log("OnCheckToken:" + isValid);
            lastEvent = "OnCheckToken:" + isValid;

            global::CGarnorexIDAuthentication.s_bTokenCheck = false;
            if( isValid == "true" )
            {
                global::CGarnorexIDAuthentication.s_bTokenInForce = true;
            }
            else
            {
                global::CGarnorexIDAuthentication.s_bTokenInForce = false;
            }
        }

        //認証再取得
        public void OnRefreshToken(string isValid)
        {
            Log("OnRefreshToken:" + isValid);

            lastEvent = "OnRefreshToken:" + isValid;

            global::CGarnorexIDAuthentication.s_bTokenReflesh = false;
            GarnorexToken = GarnorexAuthBinding_Android.GetGarnorexToken();
        }

        public void OnCloseMenu()
        {
            Log("OnCloseMenu");
            lastEvent = "OnCloseMenu";
            m_bAccountWindowOpen = false;

            //ズーム機能を有効化する
            if (CUIScreenCoverCollider.Instance != null)
            {
                CUIScreenCoverCollider.Instance.enabled = false;
            }
        }

        public void OnOtherEvent(string info)
        {
            Log("OnOtherEvent:" + info);
            lastEvent = "OnOtherEvent:" + info;

            if (info.Equals("WebSiteOpened:official"))
            {
            }
        }
        #endregion
    }
}
#endif
