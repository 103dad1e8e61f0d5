/*
 * Wraps one native web view, identified by the integer ID that PluginController.WebViewPlugin
 * hands out. The static CreateWebViewObject methods ask WebViewPlugin to create the view, which
 * also registers this object so that native page events come back through the virtual On methods
 * to the settable handler delegates. Position and size are kept on the C# side, and every change
 * resends the full rectangle through SetRect, because that call takes all four values together.
 * Dispose, also reached from the finalizer, queues the native destroy and resets the ID to
 * INVALID_ID.
 */
using UnityEngine;
using System;

/// <summary>
/// WebView生成ウィンドウを管理するクラス
/// 外部クラスで生成する場合はCreateWebViewObject()を利用する
/// </summary>
public class WebViewObject : IDisposable
{
	//===============================

	/// <summary>
	/// WebVeiwの表示座標とサイズ
	/// </summary>
	private Vector2 position = Vector2.zero;
	/// <summary>
	/// Cached copies of the last rectangle sent to the native side; a view made by the url-only
	/// CreateWebViewObject keeps these defaults, zero position and a 1x1 size, until they are
	/// changed.
	/// </summary>
	private Vector2 size = new Vector2(1.0f, 1.0f);

	//===============================

	/// <summary>
	/// WebVeiwの表示使用するIDとURL パラメータ取得用
	/// </summary>
	private string url;
	/// <summary>
	/// Starts invalid; the constructor sets the native ID, and Close resets it.
	/// </summary>
	private int id = PluginController.WebViewPlugin.INVALID_ID;
	
	/// <summary>
	/// WebViewが開かれているか
	/// </summary>
	private bool isShow;

	//===============================
	#region コンストラクタ処理
	/// <summary>
	/// WebViewObjectを初期化する
	/// </summary>
	/// <param name="id">WebViewが使用するID</param>
	/// <param name="url">表示したいURL ローカル上のファイルはasset配下のdataディレクトリが基準</param>
	public WebViewObject(int id, string url, PluginController.WebViewPlugin.RESULT_TYPE result)
	{
		// In this code it is called only from WebViewPlugin.Create after a successful native
		// create, so id is a live native ID here.
		this.id  = id;
        this.url = url;
		
        // These no-op defaults let OnPageStarted, OnPageFinished, OnReceivedError and
        // OnShouldOverrideUrlLoading invoke the handlers without a null check.
        PageStarted         = ()=>{};
        PageFinished        = ()=>{};
        ReceivedError       = ()=>{};
        ShouldOverrideUrlLoading = (string msg)=>{};
    }
    #endregion

    //=============================================================
    #region プロパティとイベント

    /// <summary>
    /// ブラウザ履歴を遡ると表示したいURLから変わってしまうのでURLを維持したいなら利用しない
    /// </summary>
    public string URL
    {
        // The getter returns the stored url field, which LoadURL and Post(url, postData) update;
        // the setter is the same as calling LoadURL.
        get { return url; }
        set { LoadURL(value); }
    }

    /// <summary>
    /// SetPositionのget/setプロパティ
    /// </summary>
    /// <returns>WebViewの現在の座標</returns>
    public Vector2 Position
    {
        // Setting goes through SetPosition, so every assignment makes a native SetRect call; Size
        // behaves the same way through SetSize.
        get { return position; }
        set { SetPosition(value); }
    }

    /// <summary>
    /// SetSizeのget/setプロパティ
    /// </summary>
    /// <returns>WebViewの現在の高さ幅</returns>
    public Vector2 Size
    {
        get { return size; }
        set { SetSize(value); }
    }

    /// <summary>
    /// Only Close, through the private setter, changes the ID after construction.
    /// </summary>
    public int ID
    {
        get { return id; }
        private set { id = value; }
    }

    /// <summary>
    /// 構造体(bool)
    /// WebViewがUnity上に表示されているかどうかを返す
    /// </summary>
    /// <returns>表示されていたらtrue</returns>
    public bool IsShow
    {
        // Changed only by SetVisibility and Close; creation leaves it false.
        get { return isShow; }
        private set { isShow = value; }
    }
    
    /// <summary>
    /// ページの読み込み開始時に呼ばれるイベント
    /// </summary>
    public Action PageStarted { get; set; }

    /// <summary>
    /// ページの読み込み完了時に呼ばれるイベント
    /// </summary>
    public Action PageFinished { get; set; }


    /// <summary>
    /// Fires when the native side reports a load error for this view; no error details are passed.
    /// </summary>
    public Action ReceivedError { get; set; }
    

    /// <summary>
    /// WebViewがURL遷移を行うタイミングで呼ばれるイベント
    /// </summary>
    public Action<string> ShouldOverrideUrlLoading { get; set; }
    
    #region GeneraterMethod
    /// <summary>
    /// WebViewObjectを生成する
    /// </summary>
    /// <param name="result">生成結果を返す</param>
    /// <param name="url">WebViewで表示するURL</param>
    /// <returns>生成したインスタンスを返す</returns>
    public static WebViewObject CreateWebViewObject(out PluginController.WebViewPlugin.RESULT_TYPE result, string url)
    {
        // Uses the url-only native create, so SetUp is not called: the position and size fields
        // keep their defaults, and the handlers stay the constructor's no-ops.
        WebViewObject webView = PluginController.WebViewPlugin.Create(url, out result);
        return webView;
    }
    /// <summary>
    /// WebViewObjectを生成する オーバーロード
    /// </summary>
    /// <param name="result">生成結果を返す</param>
    /// <param name="url">WebViewで表示するURL</param>
    /// <param name="position">WebViewを表示する座標</param>
    /// <param name="size">WebViewの大きさ</param>
    /// <param name="isPositionAbsolute">trueなら座標を絶対値、falseなら画面に対する率(0 ~ 1.0f)で指定する</param>
    /// <param name="isSizeAbsolute">trueならサイズを絶対値、falseなら画面に対する率(0 ~ 1.0f)で指定する</param>
    /// <returns>生成したインスタンスを返す</returns>
    public static WebViewObject CreateWebViewObject(out PluginController.WebViewPlugin.RESULT_TYPE result, string url, Vector2 position, Vector2 size, bool isPositionAbsolute = false, bool isSizeAbsolute = false)
    {
        // Converts rate or absolute inputs into one pixel rectangle, used both for the native
        // create and for SetUp, so the cached position and size match what was sent apart from the
        // int truncation.
        Rect rect = CalculatRect(position, size, isPositionAbsolute, isSizeAbsolute);
        WebViewObject webView = PluginController.WebViewPlugin.Create(url, rect, out result);
        if (webView != null) {
            // Installs no-op handlers; callers can replace them later through the public handler
            // properties.
            webView.SetUp(rect, ()=>{}, ()=>{}, ()=>{}, (string msg)=>{});
        }
        return webView;
    }
    public static WebViewObject CreateWebViewObject(out PluginController.WebViewPlugin.RESULT_TYPE result,
                                                    string url, Vector2 position, Vector2 size,
                                                    Action pageStarted, 
                                                    Action pageFinished, 
                                                    Action receivedError, 
                                                    Action<string> shouldOverrideUrlLoading,
                                                    bool isPositionAbsolute = false, 
                                                    bool isSizeAbsolute     = false)
    {
        Rect rect = CalculatRect(position, size, isPositionAbsolute, isSizeAbsolute);
        WebViewObject webView = PluginController.WebViewPlugin.Create(url, rect, out result);
        if (webView != null) {
            // The handlers are stored as given and the On methods call them without a null check,
            // so pass non-null delegates.
            webView.SetUp(rect, pageStarted, pageFinished, receivedError, shouldOverrideUrlLoading);
        }
        return webView;
    }
    #endregion

    /// <summary>
    /// インスタンス破棄処理
    /// </summary>
    ~WebViewObject()
    {
        // Finalization goes through Dispose, so an object dropped without Dispose still queues its
        // native destroy; after an explicit Dispose the ID is already invalid and nothing more is
        // sent.
        Dispose();
    }
    #endregion

    //=============================================================
    #region 表示位置調整系関数

    /// <summary>
    /// WebViewの表示座標を設定する
    /// </summary>
    /// <param name="position">WebView座標</param>
    public void SetPosition(Vector2 position)
    {
        this.position = position;
        // The whole rectangle is sent because the native call takes all four values; the cached
        // size is truncated to int.
        PluginController.WebViewPlugin.SetRect(ID, (int)this.position.x, (int)this.position.y, (int)size.x, (int)size.y);
    }

    /// <summary>
    /// 率(0 ~ 1.0f)で座標を指定するメソッド SetPositionとちがってVector2のFloat値で座標を指定する
    /// </summary>
    /// <param name="positionRate"></param>
    public void SetPositionRate(Vector2 positionRate)
    {
        // Rates are clamped to 0 to 1 and scaled by the screen size in pixels: with a Screen.width
        // of 1080, x 0.5 gives 540, and x 1.4 is clamped to 1, giving 1080. Only the pixel result
        // is kept in position.
        positionRate.x = Mathf.Clamp(positionRate.x, 0, 1.0f);
        positionRate.y = Mathf.Clamp(positionRate.y, 0, 1.0f);

        position.x = Screen.width  * positionRate.x;
        position.y = Screen.height * positionRate.y;
        PluginController.WebViewPlugin.SetRect(ID, (int)position.x, (int)position.y, (int)size.x, (int)size.y);
    }

    /// <summary>
    /// WebViewObjectを引数の値に基づいた大きさにする
    /// </summary>
    /// <param name="size">サイズ指定</param>
    public void SetSize(Vector2 size)
    {
        this.size = size;
        PluginController.WebViewPlugin.SetRect(ID, (int)position.x, (int)position.y, (int)this.size.x, (int)this.size.y);
    }

    /// <summary>
    /// SetPositionRateベースのサイズ調整用メソッド
    /// </summary>
    /// <param name="sizeRate">サイズ指定</param>
    public void SetSizeRate(Vector2 sizeRate)
    {
        // Uses the same clamping and scaling as SetPositionRate, applied to size; position is left
        // unchanged.
        sizeRate.x = Mathf.Clamp(sizeRate.x, 0, 1.0f);
        sizeRate.y = Mathf.Clamp(sizeRate.y, 0, 1.0f);

        size.x = Screen.width  * sizeRate.x;
        size.y = Screen.height * sizeRate.y;
        PluginController.WebViewPlugin.SetRect(ID, (int)position.x, (int)position.y, (int)size.x, (int)size.y);
    }

    /// <summary>
    /// ユニティ用に調整した変数を、PluginController.WebViewPluginで使用できる型に変換する
    /// </summary>
    /// <returns>The rect.</returns>
    /// <param name="position">Position.</param>
    /// <param name="size">Size.</param>
    /// <param name="isPositionAbsolute">If set to <c>true</c> is position absolute.</param>
    /// <param name="isSizeAbsolute">If set to <c>true</c> is size absolute.</param>
    private static Rect CalculatRect(Vector2 position, Vector2 size, bool isPositionAbsolute, bool isSizeAbsolute)
    {
        // Position and size are converted independently: on a 1080x1920 screen a rate position of
        // (0.1, 0.25) becomes (108, 480), while an absolute size of (500, 800) is passed through
        // unclamped.
        float retPositionX = position.x;
        float retPositionY = position.y;
        if (!isPositionAbsolute) {
            retPositionX = Mathf.Clamp(position.x, 0, 1.0f);
            retPositionY = Mathf.Clamp(position.y, 0, 1.0f);
            retPositionX = Screen.width  * retPositionX;
            retPositionY = Screen.height * retPositionY;
        }

        float retSizeX = size.x;
        float retSizeY = size.y;
        if (!isSizeAbsolute) {
            retSizeX = Mathf.Clamp(size.x, 0, 1.0f);
            retSizeY = Mathf.Clamp(size.y, 0, 1.0f);
            retSizeX = Screen.width  * retSizeX;
            retSizeY = Screen.height * retSizeY;
        }
        return new Rect(retPositionX, retPositionY, retSizeX, retSizeY);
    }

    #endregion

    //=============================================================
    #region 便利表示機能群

    /// <summary>
    /// ユーザーが指定したWebページを読み込んて表示する
    /// </summary>
    /// <param name="url"></param>
    public void LoadURL(string url)
    {
        // url is stored before WebViewPlugin.LoadURL checks for empty, so URL reflects the request
        // even when nothing is sent.
        this.url = url;
        PluginController.WebViewPlugin.LoadURL(ID, this.url);
    }

    public void LoadData(string data, string mime, string encording)
    {
        PluginController.WebViewPlugin.LoadData(ID, data, mime, encording);
    }

    /// <summary>
    /// HTTP POST通信機能
    /// </summary>
    /// <param name="postData">POSTします</param>
    public void Post(string postData)
    {
        // Posts to the stored URL, which is the last one set through LoadURL or Post and may
        // differ from the page now shown after history navigation.
        PluginController.WebViewPlugin.PostURL(ID, URL, postData);
    }

    /// <summary>
    /// HTTP POST通信機能 オーバーロード
    /// </summary>
    /// <param name="url">表示したいURL オフラインの場合はasset内のdataディレクトリが基準</param>
    /// <param name="postData">POSTします</param>
    public void Post(string url, string postData)
    {
        // Stores url so that later Post(postData) calls reuse it.
        this.url = url;
        PluginController.WebViewPlugin.PostURL(ID, URL, postData);
    }

    /// <summary>
    /// WebViewで捕捉するスキーマを登録する
    /// </summary>
    /// <param name="schema">スキーマ</param>
    public static void AddSchema(string schema)
    {
        // Static because schemas apply to the plugin as a whole rather than to this view's ID.
        PluginController.WebViewPlugin.AddSchema(schema);
    }

    /// <summary>
    /// 登録したスキーマを削除する
    /// </summary>
    /// <param name="schema">スキーマ</param>
    public static void RemoveSchema(string schema)
    {
        PluginController.WebViewPlugin.RemoveSchema(schema);
    }

    #endregion

    //=============================================================
    #region 状態操作系メソッド

    /// <summary>
    /// WebViewを表示または非表示にする
    /// </summary>
    /// <param name="visibility">表示ならtrue 非表示ならfalse</param>
    public void SetVisibility(bool visibility)
    {
        // IsShow is set after the native call whatever happened there, since the call returns
        // nothing.
        PluginController.WebViewPlugin.SetVisibility(ID , visibility);
        IsShow = visibility;
    }


    /// <summary>
    /// 履歴を一つ戻す
    /// </summary>
    public void GoBackPage()
    {
        PluginController.WebViewPlugin.GoBackPage(ID);
    }

    /// <summary>
    /// 履歴を一つ進める
    /// </summary>
    public void GoForwardPage()
    {
        PluginController.WebViewPlugin.GoForwardPage(ID);
    }

    /// <summary>
    /// ページを再読み込みする
    /// </summary>
    public void ReloadPage()
    {
        PluginController.WebViewPlugin.ReloadPage(ID);
    }

    /// <summary>
    /// WebViewを破棄する
    /// </summary>
    public void Dispose()
    {
        // Close returns early once the ID is invalid, so repeated Dispose calls and the finalizer
        // together send only one destroy.
        Close();
    }
    /// <summary>
    /// pluginで表示して貰う際に用いたIDを初期化する
    /// </summary>
    private void Close()
    {
        // isShow is cleared even when the ID is already invalid.
        isShow = false;
        if (ID == PluginController.WebViewPlugin.INVALID_ID) {
            return;
        }

        // Destroy removes this object from the event map at once and queues the native destroy;
        // resetting ID afterwards marks the object as closed.
        PluginController.WebViewPlugin.Destroy(ID);
        ID = PluginController.WebViewPlugin.INVALID_ID;
    }
    #endregion

    //=============================================================
    #region WebViewObject初期化
    /// <summary>
    /// ネイティブ側からコールされるコールバック関数
    /// PluginController.WebViewPlugin経由で呼ばれます
    /// </summary>
    public virtual void OnPageStarted()
    {
        // Reached from WebViewPlugin's event routing after it maps the native ID to this object;
        // subclasses can override these methods to react without replacing the delegates.
        PageStarted();
    }
    public virtual void OnPageFinished()
    {
        PageFinished();
	}
	public virtual void OnReceivedError()
	{
        ReceivedError();
	}
	public virtual void OnShouldOverrideUrlLoading(string url)
	{
        ShouldOverrideUrlLoading(url);
	}
    #endregion

    //=============================================================
    #region 数値セッター

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="rect">WebViewObjectの座標と高さ幅を含んだ構造体</param>
    private void SetUp(Rect rect, Action pageStarted, Action pageFinished, Action receivedError, Action<string> shouldOverrideUrlLoading)
    {
        // Stores the rectangle already sent at creation so that Position and Size report it, and
        // replaces the constructor's no-op handlers with the given ones.
        position = new Vector2(rect.x, rect.y);
        size = new Vector2(rect.width, rect.height);

        PageStarted             = pageStarted;
        PageFinished            = pageFinished;
        ReceivedError           = receivedError;
        ShouldOverrideUrlLoading= shouldOverrideUrlLoading;
    }
    #endregion

}//class WebViewObject
