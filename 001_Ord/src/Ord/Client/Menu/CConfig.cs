/*
 * Drives a settings menu: Awake caches the UI_Config nodes, limits the scroll view to vertical
 * movement and fills the item labels from the COMMON_WINDOW text table. Each time the menu is
 * shown, OnEnable resets the scroll bar and clears the flags. While m_bSerialCode is set, Update
 * polls CWebAPIAccess each frame, and once the request ends it turns the JSON result_code into a
 * message for DispSerialResult. OpenWebView and WebViewClose work as a pair: opening registers
 * WebViewClose as the web view's close callback and turns off the menu's colliders and scrolling,
 * and closing turns the colliders back on.
 */
using UnityEngine;
using Ord.Client.Common;
using Ord.Common;

namespace Ord.Client.Menu
{
  /// <summary>
  /// コンフィグ
  /// </summary>
  public class CConfig : MonoBehaviour
  {
    //*********************************************************************
    // 変数
    //*********************************************************************
    // 各ノード
    private Transform m_tConfig;
    /// <summary>
    /// The Scroll node; its direct children are the menu items whose colliders OpenWebView and
    /// WebViewClose toggle.
    /// </summary>
    private Transform m_tScroll;

    // ドラッグ範囲外でも変更するのにつける
    private UIScrollView m_scrollView;
    private UIScrollBar m_scrollBar;
    /// <summary>
    /// Collider on Scroll/ScrollView. It is enabled in OnEnable and WebViewClose, and disabled in
    /// OnDisable and OpenWebView.
    /// </summary>
    private Collider m_Collider;

    // フェード用フラグ
    public bool m_bBackTitle;

    //webviewを開いているかどうか
    public bool m_bSerialCode;
    /// <summary>
    /// Set to true by OpenWebView and to false by WebViewClose, so it is true only between those
    /// two calls.
    /// </summary>
    public bool m_bOpenWebView;

    //シリアルコード結果表示用
    private bool m_bSerialResult;
    private GameObject m_oSerialResult;
    private UILabel m_lSerialResult;
    private GameObject m_oSerialCode;

    private CWebViewController WebViewController;

    //*********************************************************************
    // Unity からコールされる関数
    //*********************************************************************
    private void Awake()
    {
      // Transform 取得
      Transform huga =  this.transform;
      // Awake uses each FindChild result without a null check, so a renamed or missing node makes
      // a later call here throw.
      m_tConfig = huga.FindChild( "UI_Config" );
      m_tScroll = m_tConfig.FindChild( "Scroll" );

      // クリップを上げられないようにしておく
      m_scrollView = m_tConfig.FindChild( "Scroll" ).GetComponent<UIScrollView>();
      m_scrollBar = m_tConfig.FindChild( "ScrollBarHeight_Base" ).GetComponent<UIScrollBar>();
      // Restricts dragging to the vertical axis.
      m_scrollView.movement = UIScrollView.Movement.Vertical;
      m_Collider = m_tConfig.FindChild( "Scroll/ScrollView" ).GetComponent<Collider>();

      //get text
      m_tScroll.FindChild("01_OfficialWebSite_Sprite/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 45);
      m_tScroll.FindChild("02_Option_Sprite/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 46);
      m_tScroll.FindChild("03_CopyLight_Sprite/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 47);
      m_tScroll.FindChild("04_Account_Sprite/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 59);
      m_tScroll.FindChild("05_Support_Sprite/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 48);
      m_tScroll.FindChild("06_CChange_Sprite/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 49);
    }
    /// <summary>
    /// 表示になったとき
    /// </summary>
    private void OnEnable()
    {
      // Runs on every showing, so the scroll bar starts from value 0 each time the menu opens.
      m_scrollBar.value = 0;
      m_Collider.enabled = true;

      // タイトルに戻す用のフラグを下げておく
      m_bBackTitle = false;

      //シリアルコード認証したかどうか。
      m_bSerialCode = false;
    }

    /// <summary>
    /// 非表示になった時
    /// </summary>
    private void OnDisable()
    {
      // Pairs with OnEnable, so the hidden menu's collider takes no input.
      m_Collider.enabled = false;
    }

    private void Update()
    {
      // Polling only starts once another caller sets m_bSerialCode; this class only clears it.
      if(m_bSerialCode){
        if( CWebAPIAccess.Instance.bConnecting == false ){
          // The flag is cleared as soon as the connection ends and before the error check, so each
          // request's result is handled once, on both the success path and the error path.
          m_bSerialCode = false;

          if(CWebAPIAccess.Instance.m_bError == false )
          {
            // A result_code that matches none of the cases below shows nothing, and polling still
            // stops.
            string result_code = CWebAPIAccess.Instance.m_JsonObject.GetField( "result_code" ).str;

            bool bPrizeFlg = false;
            int iPrize = 0;
            string sMsgTemp = string.Empty;

            Debug.Log("シリアルコード入力判定 = " + result_code);

            switch( result_code )
            {
            // 応答OK
            case "00000":
              {

                // Entries with coin 0 only set bPrizeFlg, and the others are added up. For coins
                // 100, 0, 50 the result is iPrize 150 with bPrizeFlg true, so the message is the
                // formatted coin text for 150, then a line break, then the prize text.
                foreach (JSONObject json_List_obtain_product in CWebAPIAccess.Instance.m_JsonObject.GetField("obtain_product").list)
                {
                  if( json_List_obtain_product.GetField("coin").n == 0 )
                  {
                    bPrizeFlg = true;
                  }
                  else
                  {
                    iPrize += (int)json_List_obtain_product.GetField("coin").n;
                  }
                }

                // With no coin entries and no zero-coin entries, sMsgTemp stays empty and an empty
                // message is passed on.
                if(iPrize != 0)
                {
                  sMsgTemp += string.Format( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 32 ), iPrize );
                  sMsgTemp +="\r\n";
                }
                if( bPrizeFlg )
                {
                  sMsgTemp += TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 31 );
                }

                //結果を表示する。
                DispSerialResult(true,sMsgTemp);
              }break;
            // シリアル認証失敗
            case "10000":
              {
                DispSerialResult(true,TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 33 ));
              }break;
            // コード使用済み
            case "10001":
              {
                DispSerialResult(true,TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 34 ));
              }break;
            // コードの連続入力禁止
            case "10002":
              {
                DispSerialResult(true,TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 35 ));
              }break;
            // コード入力回数制限
            case "10003":
              {
                DispSerialResult(true,TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 36 ));
              }break;
            // 不正ユーザー
            case "10004":
              {
                DispSerialResult(true,TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 37 ));

              }break;
            // エラー
            case "10005":
              {
                DispSerialResult(true,TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 38 ));

              }break;
            }// switch
          }
          else
          {
            // Reached when CWebAPIAccess reports an error; it shows the status code instead of
            // reading the JSON.
            DispSerialResult(true,"ProtocolError:"+CWebAPIAccess.Instance.m_StatusCode.ToString() );
          }
        }// if
      }// if
    }// Update

    //*********************************************************************
    // 各ボタン関数
    /// <summary>
    /// スクロールできないようにする
    /// </summary>
    public void CheckScroll()
    {
      // Hides the bar by setting its alpha to 0 and stops the scroll view, leaving the list fixed
      // where it is.
      m_scrollBar.alpha = 0;
      m_scrollView.enabled = false;
    }

    public void DispSerialResult(bool flg,string msg = "")
    {
    }
    public void CloseSerialResult()
    {
      DispSerialResult(false);
    }

    public void SerialCodeSend()
    {
    }

    /// <summary>
    /// タイトルに戻るボタンを押したとき。
    /// </summary>
    public void FadeTitle()
    {
      // The prefab cleanup is skipped when no CStartUpLoad instance exists, but the flag is still
      // raised.
      if(CStartUpLoad.Instance != null)CStartUpLoad.Instance.DeleteHometownPrefabs();

      // The flag stays true until OnEnable clears it the next time the menu is shown.
      m_bBackTitle = true;
    }

    /// <summary>
    /// お知らせを開く
    /// </summary>
    public void OpenInfo()
    {
      // OpenWebView runs first, so the close callback and the input lock are in place before the
      // page is requested.
      this.OpenWebView();
      CWebViewController.Instance.OpenInformation();
    }
    
    /// <summary>
    /// ポリシーページを開く
    /// </summary>
    public void OpenPolicy()
    {
      this.OpenWebView();
      CWebViewController.Instance.OpenPolicy();
    }
    
    /// <summary>
    /// WebViewにてURLを開く
    /// </summary>
    /// <param name="url"></param>
    public void OpenUrl( string url )
    {
      this.OpenWebView();
      CWebViewController.Instance.Open( url );
    }

    /// <summary>
    /// WebView を開く
    /// </summary>
    /// <returns></returns>
    public void OpenWebView()
    {
      // Registers WebViewClose so that closing the web view restores this menu's input.
      CWebViewController.Instance.SetOnCloseFunc( this.WebViewClose );

      m_bOpenWebView = true;
      m_Collider.enabled = false;
      // Only direct children of Scroll are visited; colliders on deeper descendants keep their
      // state.
      for( int iTempCnt = 0; iTempCnt < m_tScroll.childCount; iTempCnt++)
      {
        Transform tTemp = m_tScroll.GetChild(iTempCnt);
        if( tTemp.GetComponent<Collider>() != null )
        {
          if( tTemp.GetComponent<Collider>().enabled  == true )
          {
            tTemp.GetComponent<Collider>().enabled = false;
          }
        }
      }
      
      // Stops scrolling while the web view is open.
      m_scrollView.enabled = false;
    }

    /// <summary>
    /// WebView を閉じる
    /// </summary>
    public void WebViewClose()
    {
      m_bOpenWebView = false;
      // Turns input back on that OpenWebView turned off.
      m_Collider.enabled = true;
      for( int iTempCnt = 0; iTempCnt < m_tScroll.childCount; iTempCnt++)
      {
        if( m_tScroll.GetChild(iTempCnt).GetComponent<Collider>() != null )
        {
          // Enables the collider on each direct child that has one, even if it was disabled before
          // the web view opened.
          m_tScroll.GetChild(iTempCnt).GetComponent<Collider>().enabled = true;
        }
      }
      // Scrolling does not come back after the web view closes: CheckScroll keeps the scroll view
      // disabled and hides the bar.
      CheckScroll();
    }
  }
}
