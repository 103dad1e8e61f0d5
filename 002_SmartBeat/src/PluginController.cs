/*
 * Connects Unity code to a singleton Java plugin object and turns its string replies into typed
 * callbacks. Public static methods store a caller's callback in a static field and then call the
 * Java object by method name through the lazily created PluginMain. Replies arrive later as JSON
 * or plain strings at the instance receiver methods, which parse them and pass the result to the
 * stored callback. The nested WebViewPlugin keeps a map from native view IDs to WebViewObject
 * wrappers so that native page events reach the right wrapper. It also holds native destroy calls
 * in a queue that only this component's Update and OnDestroy drain, so an active PluginController
 * is needed for those calls to run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All callback state is static, so every instance of this component shares the same receivers;
/// instances matter only for draining the WebView queue each frame and for hosting the receiver
/// methods below.
/// </summary>
public class PluginController : MonoBehaviour
{
    //=============================================================
    #region PropertyとEvent

    private static Action<BatteryInfo> batteryReceiver = (BatteryInfo batteryInfo) => { };
    /// <summary>
    /// Receivers start as empty lambdas, so a native reply that arrives before any Start method is
    /// called is dropped without error; the Start methods overwrite them, and a null passed there
    /// is caught by the null checks in the receiver methods.
    /// </summary>
    private static Action<NetworkInfo> networkReceiver = (NetworkInfo networkInfo) => { };
    /// <summary>
    /// Maps dialog IDs to their result callbacks; ShowDialog takes byte IDs that are widened to int
    /// keys, so keys stay within 0 to 255, and showing the same ID again replaces its entry.
    /// </summary>
    private static Dictionary<int, Action<DialogResult>> dialogReceiverList = new Dictionary<int, Action<DialogResult>>();
    /// <summary>
    /// Receives the shared AuthInfo instance held in _authInfo, not a copy, after AuthInfoReceiver
    /// has updated it.
    /// </summary>
    private static Action<AuthInfo> authReceiver = (AuthInfo authInfo) => { };
    /// <summary>
    /// Set only through SetDebugMessageListener and fed by MessageReceiver.
    /// </summary>
    private static Action<string> messageReceiver = (string message) => { };

    #endregion

    //=============================================================
    #region UnityEvent
    /// <summary>
    /// インスタンス生成時に行う処理
    /// </summary>
    void Awake()
    {
    }

    /// <summary>
    /// 描画直前に呼ばれます
    /// </summary>
    void Update()
    {
        // Drains queued WebView work, such as deferred destroys, once per frame; while no
        // PluginController is active, calls queued by WebViewPlugin.Destroy wait here.
        WebViewPlugin.Update();
    }

    /// <summary>
    /// アプリ終了時の処理
    /// </summary>
    void OnDestroy()
    {
        // Runs whatever is still queued, so views destroyed during the last frame still get their
        // native destroy before the component goes away.
        WebViewPlugin.OnDestroy();
    }

    #endregion

    //=============================================================
    #region Receiver
    //通信状態受信用メソッド
    void NetworkInfoReceiver(string json)
    {
        // Expects JSON with numeric type and level fields, so {"type":1,"level":3} yields type
        // value 1 and level 3. Any exception while parsing falls back to TYPE_NONE with level 0,
        // so the receiver is called even for bad input.
        NetworkInfo networkInfo = new NetworkInfo();
        try {
            JSONObject jsonObj = new JSONObject(json);

            // The JSON number is truncated to int; Enum.Parse on its decimal string also accepts
            // values that the enum does not declare, so an unknown code passes through as a raw
            // enum value instead of raising an error.
            int type = (int)jsonObj.GetField("type").n;
            networkInfo.type = (NetworkInfo.NetworkType)(int)Enum.Parse(typeof(NetworkInfo.NetworkType), type.ToString());

            networkInfo.level = (int)jsonObj.GetField("level").n;
        }
        catch{
            networkInfo.type  = NetworkInfo.NetworkType.TYPE_NONE;
            networkInfo.level = 0;
        }

        // The guard covers a null receiver passed to StartNetworkInfoListener.
        if(networkReceiver != null)
            networkReceiver(networkInfo);
    }

    //バッテリー状態受信用メソッド-----------
    void BatteryInfoReceiver(string json)
    {
        // Follows the same pattern as NetworkInfoReceiver, with the status field mapped onto
        // BatteryState; a parse failure reports STATUS_NONE and level 0.
        BatteryInfo batteryInfo = new BatteryInfo();
        try {
            JSONObject jsonObj = new JSONObject(json);

            int status= (int)jsonObj.GetField("status").n;
            batteryInfo.state = (BatteryInfo.BatteryState)(int)Enum.Parse(typeof(BatteryInfo.BatteryState), status.ToString());

            batteryInfo.level = (int)jsonObj.GetField("level").n;
        }
        catch{
            batteryInfo.state = BatteryInfo.BatteryState.STATUS_NONE;
            batteryInfo.level = 0;
        }

        if(batteryReceiver != null)
            batteryReceiver(batteryInfo);
    }

    void DialogResultReceiver(string json)
    {
        // Unlike the network and battery receivers, a parse failure here is swallowed and no
        // callback is called. The id number is cast to byte to match the byte IDs that ShowDialog
        // accepts.
        DialogResult result = new DialogResult();
        try {
            JSONObject jsonObj = new JSONObject(json);

            result.dialogID    = (byte)jsonObj.GetField("id").n;
            result.selectedNum = (int) jsonObj.GetField("selectedNum").n;
            result.selected    = jsonObj.GetField("selected").str;

            Action<DialogResult> action;
            // The callback is invoked and removeDiarogResult is sent only when a non-null callback
            // is registered for the ID; otherwise no removal is requested for that ID.
            if(dialogReceiverList.TryGetValue((int)result.dialogID, out action)) {
                if(action != null) {
                    action(result);
                    // The callback runs before the removal, so an exception it throws skips the
                    // removal and is swallowed by the empty catch below.
                    _RemoveDiarogResult(result.dialogID);
                }
            }
        }
        catch {
        }
    }

    void AuthInfoReceiver(string json)
    {
        // Writes the parsed fields into the shared AuthInfo object instead of a new one, so
        // references that callers already hold see the update. On an exception only state changes
        // to STATE_JSON_ERROR: fields assigned before the failure keep their new values, and the
        // remaining fields keep their old ones.
        try {
            JSONObject jsonObj = new JSONObject(json);
            int state = (int)jsonObj.GetField("state").n;

            AuthInfo.state      = (AuthInfo.AuthState)(int)Enum.Parse(typeof(AuthInfo.AuthState), state.ToString());
            AuthInfo.authID     = jsonObj.GetField("authID").str;
            AuthInfo.garnorexToken = jsonObj.GetField("garnorexToken").str;
            AuthInfo.garnorexID    = jsonObj.GetField("garnorexID").str;
        }
        catch{
            AuthInfo.state = AuthInfo.AuthState.STATE_JSON_ERROR;
        }

        // The receiver gets the same instance that the static AuthInfo property returns, not a
        // snapshot.
        if(authReceiver != null)
            authReceiver(AuthInfo);
    }

    /// <summary>
    /// Passes the raw string on without parsing.
    /// </summary>
    void MessageReceiver(string mes)
    {
        if(messageReceiver != null)
            messageReceiver(mes);
    }

    /// <summary>
    /// These four methods pass native WebView notifications unchanged to WebViewPlugin, which
    /// resolves the ID in each message to a registered WebViewObject.
    /// </summary>
    void OnWebViewPageStarted(string msg)
    {
        WebViewPlugin.OnPageStarted(msg);
    }
    void OnWebViewPageFinished(string msg)
    {
        WebViewPlugin.OnPageFinished(msg);
    }
    void OnWebViewReceivedError(string msg)
    {
        WebViewPlugin.OnReceivedError(msg);
    }
    void OnWebViewShouldOverrideUrlLoading(string message)
    {
        WebViewPlugin.OnShouldOverrideUrlLoading(message);
    }
    #endregion

    //=============================================================
    #region AndroidJavaObject

    private static AndroidJavaObject PluginMain
    {
        // On first use, looks up the Java class and calls its static getInstance, then caches the
        // result in _pluginMain; every native wrapper below goes through this getter, so whichever
        // wrapper runs first pays for the lookup.
        get {
            if(_pluginMain == null) {
                AndroidJavaClass pluginClass = new AndroidJavaClass("com.garnorex.androidPlugin.PluginMain");
                _pluginMain = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
            }
            return _pluginMain;
        }
    }
    private static AndroidJavaObject _pluginMain;

    #endregion

    //=============================================================
    #region Method

    /// <summary>
    /// アプリのパッケージ情報を所持したクラスを作って返す
    /// </summary>
    private static PackageInfo _CreatePackageInfo()
    {
        // Reads the package name, version name and version code from one JSON string; on any
        // failure packageName becomes "Error" and versionCode becomes -1, while versionName keeps
        // whatever the PackageInfo constructor left.
        PackageInfo packageInfo = new PackageInfo();
        try {
            string json         = PluginMain.Call<string>("getPackageInfo");
            JSONObject jsonObj  = new JSONObject(json);
            packageInfo.packageName = jsonObj.GetField("packageName").str;
            packageInfo.versionName = jsonObj.GetField("versionName").str;
            packageInfo.versionCode = (int)jsonObj.GetField("versionCode").n;
        }
        catch{
            packageInfo.packageName = "Error";
            packageInfo.versionCode = -1;
        }
        return packageInfo;
    }

    /// <summary>
    /// 通信状態の取得を開始する
    /// </summary>
    private static void _StartNetworkInfoListener()
    {
        // Nothing is returned here; updates come back later through NetworkInfoReceiver.
        PluginMain.Call("startNetworkInfoListener");
    }

    /// <summary>
    /// 通信状態の取得を終了する
    /// </summary>
    private static void _StopNetworkInfoListener()
    {
        PluginMain.Call("stopNetworkInfoListener");
    }

    private static void _StartBatteryInfoListener()
    {
        // Updates come back later through BatteryInfoReceiver, not as a return value.
        PluginMain.Call("startBatteryInfoListener");
    }

    private static void _StopBatteryInfoListener()
    {
        PluginMain.Call("stopBatteryInfoListener");
    }

    private static void _SetPluginExceptionHandler(string reportPath)
    {
        // The path is passed to Java as is; the doc comment on SetPluginExceptionHandler describes
        // where it is resolved.
        PluginMain.Call("setExceptionHandler", reportPath);
    }

    private static void _ShowDialog(int id, string title, string[] items, bool cancelable)
    {
        // The chosen item is reported later through DialogResultReceiver, or can be polled with
        // GetDialogResult using the same id.
        PluginMain.Call("showAlertDialog", id, title, items, cancelable);
    }

    private static string _GetDialogResult(int id)
    {
        // Returns the raw JSON held on the Java side for this id; GetDialogResult treats null or
        // empty as no result yet.
        return PluginMain.Call<string>("getDialogResult", id);
    }

    private static void _RemoveDiarogResult(int id)
    {
        // The string must match the Java method name exactly, character for character.
        PluginMain.Call("removeDiarogResult", id);
    }

    private static void _AuthenticateGoogleID(bool showDialogSingleAccount, bool forceSelectID)
    {
        // The outcome arrives later through AuthInfoReceiver, which fills the shared AuthInfo.
        PluginMain.Call("authenticateGoogleID", showDialogSingleAccount, forceSelectID);
    }

    private static void _Vibrate(long milliseconds)
    {
        PluginMain.Call("vibrate", milliseconds);
    }

    private static void _Vibrate(long[] pattern, int repeat)
    {
        // The pattern and repeat values follow the layout described on the public Vibrate
        // overload.
        PluginMain.Call("vibrate", pattern, repeat);
    }

    private static void _VibrateOff()
    {
        PluginMain.Call("vibrateOff");
    }

    #endregion

    //=============================================================
    #region WebView

    private static PackageInfo _packageInfo;
    /// <summary>
    /// Backing fields for the two lazily created objects below; once created, each lives for the
    /// rest of the app's run.
    /// </summary>
    private static AuthInfo    _authInfo;

    /// <summary>
    /// アプリのパッケージ情報を所持したクラスを返す
    /// </summary>
    public static PackageInfo PackageInfo
    {
        get {
            // The first read calls into the native plugin; the result, including the "Error"
            // fallback, is cached and never refreshed.
            if(_packageInfo == null)
                _packageInfo = _CreatePackageInfo();
        	return _packageInfo;
        }
    }

    public static AuthInfo AuthInfo
    {
        get {
            // Created empty on first access and then filled in place by AuthInfoReceiver, so
            // callers that hold this reference see later authentication results.
            if(_authInfo == null)
                _authInfo = new AuthInfo();
            return _authInfo;
        }
    }

    /// <summary>
    /// プラグイン例外発生時のレポート機能をセットするのに利用する
    /// Address:StorageDirectory/android/data/PackageName/files/"reportPath"
    /// 例:SetPluginExceptionHandler("report.txt");
    /// </summary>
    /// <param name="reportPath">レポート書き出し先</param>
    public static void SetPluginExceptionHandler(string reportPath)
    {
        _SetPluginExceptionHandler(reportPath);
    }

    #endregion

    //=============================================================
    #region Network

    /// <summary>
    /// ネットワーク環境の変化を受け取る
    /// この関数を呼び出した時点でネットワーク環境に変化がなかった場合は、時間がたった後に結果が返ってきます
    /// </summary>
    /// <param name="receiver"></param>
    public static void StartNetworkInfoListener(Action<NetworkInfo> receiver)
    {
        // The receiver replaces the previous one rather than being added to it, so only the latest
        // caller is notified.
        networkReceiver = receiver;
        _StartNetworkInfoListener();
    }

    /// <summary>
    /// ネットワーク変更の受け取りを終了する
    /// </summary>
    public static void StopNetworkInfoListener()
    {
        // networkReceiver stays set, so any later NetworkInfoReceiver call still reaches the last
        // receiver.
        _StopNetworkInfoListener();
    }

    #endregion

    //=============================================================
    #region Battery

    /// <summary>
    /// バッテリー残量や充電中かなどバッテリー関連情報を定期的に受け取る
    /// この関数を呼び出した時点でバッテリー状態に変化がなかった場合は、時間がたった後に結果が返ってきます
    /// </summary>
    public static void StartBatteryInfoListener(Action<BatteryInfo> receiver)
    {
        // Replaces any earlier battery receiver; only the latest one is notified.
        batteryReceiver = receiver;
        _StartBatteryInfoListener();
    }

    /// <summary>
    /// バッテリー関連情報の受け取りを終了する
    /// </summary>
    public static void StopBatteryInfoListener(){
        // batteryReceiver stays set, so any later BatteryInfoReceiver call still reaches it.
        _StopBatteryInfoListener();
    }

    /// <summary>
    /// 物理メモリの量
    /// </summary>
    public static int getSystemMemorySize()
    {
        // Comes from Unity's SystemInfo, in megabytes, not from the native plugin.
        return SystemInfo.systemMemorySize;
    }

    /// <summary>
    /// アプリが使用しているメモリサイズ
    /// </summary>
    public static uint GetUsedHeapSize()
    {
        // Reads Unity's Profiler counter directly; the value is in bytes.
        return Profiler.usedHeapSize;
    }

    #endregion

    //=============================================================
    #region Vibrator

    /// <summary>
    /// バイブレーション機能のラッパー
    /// 指定ミリ秒間振動させる
    /// </summary>
    /// <param name="milliseconds">振動させたい時間</param>
    public static void Vibrate(long milliseconds)
    {
        _Vibrate(milliseconds);
    }

    /// <summary>
    /// バイブレーション機能のラッパー
    /// パターン通り振動させる
    /// </summary>
    /// <param name="pattern">振動パターンを指定する配列 x番目>の値は偶数番目で振動を止める時間、奇数番目で振動させる時間</param>
    /// <param name="repeat">振動パターンの何番目から繰り返すか、 -1なら一周したら終わり</param>
    public static void Vibrate(long[] pattern, int repeat = -1)
    {
        // With repeat -1 the pattern plays once; a non-negative repeat gives the index to loop
        // from, so with {0, 200, 100, 200} and repeat 2 the loop starts at the 100 ms pause.
        _Vibrate(pattern, repeat);
    }

    /// <summary>
    /// 進行中の振動を中止する
    /// </summary>
    public static void VibrateOff()
    {
        _VibrateOff();
    }

    #endregion

    //=============================================================
    #region AlertDialog

    /// <summary>
    /// アラートダイアログを表示する
    /// 例：
    ///     string[] items = { "VeryHappy", "Happy", "Normal", "UnHappy", "VeryUnhappy", "Soso" };
    ///     PluginController.ShowDialog(0, "app_review_dialog_title", items, false, UpdateText);
    /// </summary>
    /// <param name="id">ダイアログのID 他のダイアログで使われていないIDを使用する</param>
    /// <param name="title">ダイアログのタイトル</param>
    /// <param name="items">選択肢</param>
    /// <param name="cancelable">キャンセル可能か</param>
    /// <param name="receiver">選択結果の受け取り先</param>
    public static void ShowDialog(byte id, string title, string[] items, bool cancelable, Action<DialogResult> receiver)
    {
        // Showing an ID again replaces its earlier callback; a null receiver just removes the old
        // entry, so no callback fires for this showing.
        if(dialogReceiverList.ContainsKey(id))
            dialogReceiverList.Remove(id);
        if(receiver != null)
            dialogReceiverList.Add(id, receiver);
        // The byte id is widened to int for the Java call.
        _ShowDialog(id, title, items, cancelable);
    }

    public static DialogResult GetDialogResult(byte id)
    {
        // Polls the Java side instead of waiting for DialogResultReceiver; returns null while no
        // result exists for the id.
        string json = _GetDialogResult(id);
        if(string.IsNullOrEmpty(json))
            return null;

        // A parse failure still returns the partly filled DialogResult, not null.
        DialogResult result = new DialogResult();
        try {
            JSONObject jsonObj = new JSONObject(json);
            result.dialogID    = (byte)jsonObj.GetField("id").n;
            result.selectedNum = (int) jsonObj.GetField("selectedNum").n;
            result.selected    = jsonObj.GetField("selected").str;

            Action<DialogResult> action;
            // A registered callback also fires here, so a result fetched by polling and one
            // delivered through DialogResultReceiver reach the same callback.
            if(dialogReceiverList.TryGetValue((int)result.dialogID, out action)) {
                if(action != null) {
                    action(result);
                    _RemoveDiarogResult(result.dialogID);
                }
            }
        }
        catch {
        }
        return result;
    }

    #endregion

    //=============================================================
    #region Google

    public static void AuthenticateGoogleID(Action<AuthInfo> receiver, bool showDialogSingleAccount = false, bool forceSelectID = false)
    {
        // Replaces any earlier auth receiver; the two flags are passed to Java unchanged.
        authReceiver = receiver;
        _AuthenticateGoogleID(showDialogSingleAccount, forceSelectID);
    }

    #endregion

    //=============================================================
    #region Debug

    /// <summary>
    /// ネイティブ側からのデバッグメッセージの受け取り先を設定する
    /// </summary>
    public static void SetDebugMessageListener(System.Action<string> receiver)
    {
        // Only stores the callback; no native call is made here.
        messageReceiver = receiver;
    }

    #endregion

    //=============================================================
    #region WebView

    public class WebViewPlugin
    {
        /// <summary>
        /// Codes returned through Create's out parameter; negative values are failures and NONE is
        /// the starting value before any check.
        /// </summary>
        public enum RESULT_TYPE {
            NONE                    =  0,
            SUCCESS                 =  1,
            FAILURE_CREATE_PC       = -1,
            FAILURE_COUNT_MAX       = -2, //生成できるビューの数の上限突破
            FAILURE_URL_NULL_OR_EMPTY   = -3, //Urlがナルもしくは空文字
            FAILURE_UNKNOWN         = -4, //不明
        };

        /// <summary>
        /// Marks a wrapper that has no live native view; WebViewObject.Close resets to it and skips
        /// destroying once it is set.
        /// </summary>
        public const int INVALID_ID = -1;

        /// <summary>
        /// Maps native view IDs to their wrappers so the event methods can route callbacks; an ID
        /// is added only after a successful create and removed at once by Destroy.
        /// </summary>
        private static Dictionary<int, WebViewObject> webViewObjList = new Dictionary<int, WebViewObject>();
        /// <summary>
        /// Holds native calls that are run later from Update or OnDestroy; Destroy is the only
        /// method in this class that enqueues.
        /// </summary>
        private static Queue<Action> actionQueue = new System.Collections.Generic.Queue<Action>();
        
        /// <summary>
        /// PluginController.Update内で呼ばないと開けない
        /// </summary>
        public static void Update()
        {
            // Count is checked on every pass, so an action that enqueues another causes it to run
            // in the same drain.
            while(actionQueue.Count != 0) {
                Action waitAction = actionQueue.Dequeue();
                waitAction.Invoke();
            }   
        }

        public static void OnDestroy()
        {
            // Same drain as Update, run when the controller is destroyed, so pending destroys are
            // not left behind.
            while(actionQueue.Count != 0) {
                Action waitAction = actionQueue.Dequeue();
                waitAction.Invoke();
            }   
        }

        //=============================================================
        #region WebViewの生成と破棄

        /// <summary>
        /// WebViewの生成と表示を行う
        /// </summary>
        /// <param name="url">WebViewに表示するURL</param>
        /// <param name="resultType">create時の結果</param>
        /// <returns>生成成功したらWebViewObject、失敗したらnullを返す</returns>
        public static WebViewObject Create(string url, out PluginController.WebViewPlugin.RESULT_TYPE resultType)
        {
            // Checks the url before touching the native plugin: a null or empty url returns null
            // with FAILURE_URL_NULL_OR_EMPTY and makes no native call.
            int id = PluginController.WebViewPlugin.INVALID_ID;
            resultType = PluginController.WebViewPlugin.RESULT_TYPE.NONE;
            WebViewObject retWebView = null;

            if (string.IsNullOrEmpty(url))
            {
                resultType = PluginController.WebViewPlugin.RESULT_TYPE.FAILURE_URL_NULL_OR_EMPTY;
                return null;
            }

            // A wrapper is created only when the code is SUCCESS and the ID is valid; otherwise
            // null is returned and resultType says why.
            resultType = _Create(out id, url);
            if(   resultType    == PluginController.WebViewPlugin.RESULT_TYPE.SUCCESS
                && id           != PluginController.WebViewPlugin.INVALID_ID)
            {
                retWebView = new WebViewObject(id, url, resultType);
                // Indexer assignment overwrites any wrapper already stored under a reused ID.
                webViewObjList[id] = retWebView;
            }
            return retWebView;
        }
        /// <summary>
        /// Same as the overload above, but also sends the rectangle, whose floats _Create truncates
        /// to int.
        /// </summary>
        public static WebViewObject Create(string url, Rect rect, out PluginController.WebViewPlugin.RESULT_TYPE resultType)
        {
            int id = PluginController.WebViewPlugin.INVALID_ID;
            resultType = PluginController.WebViewPlugin.RESULT_TYPE.NONE;
            WebViewObject retWebView = null;

            if (string.IsNullOrEmpty(url))
            {
                resultType = PluginController.WebViewPlugin.RESULT_TYPE.FAILURE_URL_NULL_OR_EMPTY;
                return null;
            }

            resultType = _Create(out id, url, rect);
            if(   resultType    == PluginController.WebViewPlugin.RESULT_TYPE.SUCCESS
                && id           != PluginController.WebViewPlugin.INVALID_ID)
            {
                retWebView = new WebViewObject(id, url, resultType);
                webViewObjList[id] = retWebView;
            }
            return retWebView;
        }
        /// <summary>
        /// WebViewの破棄処理
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        public static void Destroy(int id)
        {
            // Removing the wrapper first means native events for this ID that arrive before the
            // queued destroy runs are ignored by the On methods.
            if(webViewObjList.ContainsKey(id)) {
                webViewObjList.Remove(id);
            }

            // The native destroy is deferred to the next Update or OnDestroy drain; each call
            // captures its own id parameter.
            actionQueue.Enqueue(() => {
                _Destroy(id);
            });
        }
        #endregion


        #region WebViewの表示調整

        /// <summary>
        /// WebView内でURLを開く
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        /// <param name="url">表示したいURL オフラインの場合はasset内のdataディレクトリが基準 スキーマ無しでOK</param>
        public static void LoadURL(int id, string url)
        {
            // A null or empty url is ignored without a native call, so the view keeps its current
            // page.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            _LoadURL(id, url);
        }

        /// <summary>
        /// WebView内でHTMLを開く
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        /// <param name="data">表示したいHTML</param>
        /// <param name="mime"></param>
        /// <param name="encording"></param>
        public static void LoadData(int id, string data, string mime, string encording)
        {
            // Null or empty data is dropped without a native call; mime and encoding are passed on
            // unchecked.
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            _LoadData(id, data, mime, encording);
        }

        /// <summary>
        /// WebViewの表示位置とサイズを決める
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        /// <param name="left">左座標</param>
        /// <param name="top">上座標</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public static void SetRect(int id, int left, int top, int width, int height)
        {
            // The values are passed through unchecked; WebViewObject computes them and truncates
            // them to int.
            _SetRect(id, left, top, width, height);
        }

        /// <summary>
        /// WebViewの表示・非表示を切り替える
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        /// <param name="visibility">trueなら表示、falseなら非表示</param>
        public static void SetVisibility(int id, bool visibility)
        {
            _SetVisibility(id, visibility);
        }
        #endregion


        #region WebView機能

        /// <summary>
        /// 履歴を一つ遡る
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        public static void GoBackPage(int id)
        {
            _GoBackPage(id);
        }

        /// <summary>
        /// 履歴を一つ進む
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        public static void GoForwardPage(int id)
        {
            _GoForwardPage(id);
        }

        /// <summary>
        /// ページを更新する
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        public static void ReloadPage(int id)
        {
            _ReloadPage(id);
        }

        /// <summary>
        /// HTTP POST通信
        /// </summary>
        /// <param name="id">WebViewが使用するID</param>
        /// <param name="url">表示したいURL オフラインの場合はasset内のdataディレクトリが基準 スキーマ無し</param>
        /// <param name="postData">POSTします</param>
        public static void PostURL(int id, string url, string postData)
        {
            // postData is UTF-8 encoded in _PostURL before it crosses to Java; unlike LoadURL, url
            // is not checked for empty.
            _PostURL(id, url, postData);
        }

        /// <summary>
        /// WebViewで捕捉するスキーマを登録する
        /// </summary>
        /// <param name="schema">登録するスキーマ</param>
        public static void AddSchema(string schema)
        {
            // Schemas are registered on the plugin as a whole, not tied to a view ID.
            _AddSchema(schema);
        }

        /// <summary>
        /// 登録したスキーマを削除する
        /// </summary>
        /// <param name="schema">削除するスキーマ</param>
        public static void RemoveSchema(string schema)
        {
            _RemoveSchema(schema);
        }

        #endregion


        #region WebViewのイベント

        ///WebViewがコールするイベント
        ///value of message must be id

        /// <summary>
        /// ページの読み込み開始時にネイティブ側から呼ばれる
        /// </summary>
        /// <param name="id"></param>
        public static void OnPageStarted(string id)
        {
            // The message carries the view ID as a decimal string; non-numeric text, or an ID with
            // no registered wrapper such as one already passed to Destroy, is ignored.
            int intID;
            WebViewObject retWebView;
            if (System.Int32.TryParse(id, out intID)) {
                if (webViewObjList.TryGetValue(intID, out retWebView)) {
                    if (retWebView != null) {
                        retWebView.OnPageStarted();
                    }
                }
            }
        }

        /// <summary>
        /// ページの読み込み完了時にネイティブ側から呼ばれる
        /// </summary>
        /// <param name="id"></param>
        public static void OnPageFinished(string id)
        {
            int intID;
            WebViewObject retWebView;
            if (System.Int32.TryParse(id, out intID)) {
                if (webViewObjList.TryGetValue(intID, out retWebView)) {
                    if (retWebView != null) {
                        retWebView.OnPageFinished();
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same ID routing as OnPageStarted, for load errors.
        /// </summary>
        public static void OnReceivedError(string id)
        {
            int intID;
            WebViewObject retWebView;
            if (System.Int32.TryParse(id, out intID)) {
                if (webViewObjList.TryGetValue(intID, out retWebView)) {
                    if (retWebView != null) {
                        retWebView.OnReceivedError();
                    }
                }
            }
        }
        public static void OnShouldOverrideUrlLoading(string message)
        {
            int indexOfMessage = message.IndexOf("}");
            string id = message.Substring(message.IndexOf("{") + 1, (indexOfMessage - 1));
            string url = message.Substring((indexOfMessage + 1));
            int intID;
            WebViewObject retWebView;
            if (System.Int32.TryParse(id, out intID)) {
                if (webViewObjList.TryGetValue(intID, out retWebView)) {
                    if (retWebView != null) {
                        retWebView.OnShouldOverrideUrlLoading(url);
                    }
                }
            }
        }
        #endregion

        #region プラグイン変数

        /// <summary>
        /// ネイティブプラグインを呼んでWebViewを生成する
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="id">表示に使用しているId</param>
        /// <returns></returns>
        private static PluginController.WebViewPlugin.RESULT_TYPE _Create(out int id, string url)
        {
            // The native call returns the new view's ID or a negative code; any value from 0 up
            // to, but not including, int.MaxValue counts as success.
            id = PluginController.PluginMain.Call<int>("webViewCreate", url);
            if(id >= 0 && id < int.MaxValue) {
                return PluginController.WebViewPlugin.RESULT_TYPE.SUCCESS;
            }
            else {
                // -2 maps to FAILURE_COUNT_MAX, and every other failing value maps to
                // FAILURE_UNKNOWN; in both cases id is reset to INVALID_ID, so callers never see
                // the raw code.
                switch(id) {
                case -2:
                    id = PluginController.WebViewPlugin.INVALID_ID;
                    return PluginController.WebViewPlugin.RESULT_TYPE.FAILURE_COUNT_MAX;
                }
                id = PluginController.WebViewPlugin.INVALID_ID;
                return PluginController.WebViewPlugin.RESULT_TYPE.FAILURE_UNKNOWN;
            }
        }
        private static PluginController.WebViewPlugin.RESULT_TYPE _Create(out int id, string url, Rect rect)
        {
            // The Rect floats are cast to int and truncated toward zero, so an x of 12.9 is sent
            // as 12.
            id = PluginController.PluginMain.Call<int>("webViewCreate", url, (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
            if(id >= 0 && id < int.MaxValue) {
                return PluginController.WebViewPlugin.RESULT_TYPE.SUCCESS;
            }
            else {
                switch(id) {
                case -2:
                    id = PluginController.WebViewPlugin.INVALID_ID;
                    return PluginController.WebViewPlugin.RESULT_TYPE.FAILURE_COUNT_MAX;
                }
                id = PluginController.WebViewPlugin.INVALID_ID;
                return PluginController.WebViewPlugin.RESULT_TYPE.FAILURE_UNKNOWN;
            }
        }
        private static void _Destroy(int id)
        {
            // Runs only from the action queue drained by Update or OnDestroy.
            PluginController.PluginMain.Call("webViewDestroy", id);
        }
        private static void _LoadURL(int id, string url)
        {
            PluginController.PluginMain.Call("webViewLoadURL", id, url);
        }
        private static void _LoadData(int id, string data, string mime, string encording)
        {
            PluginController.PluginMain.Call("webViewLoadData", id, data, mime, encording);
        }
        private static void _SetRect(int id, int left, int top, int width, int height)
        {
            PluginController.PluginMain.Call("webViewSetRect", id, left, top, width, height);
        }
        private static void _SetVisibility(int id, bool visibility)
        {
            PluginController.PluginMain.Call("webViewSetVisibility", id, visibility);
        }
        private static void _GoBackPage(int id)
        {
            PluginController.PluginMain.Call("webViewGoBackPage", id);
        }
        private static void _GoForwardPage(int id)
        {
            PluginController.PluginMain.Call("webViewGoForwardPage", id);
        }
        private static void _ReloadPage(int id)
        {
            PluginController.PluginMain.Call("webViewReloadPage", id);
        }
        private static void _PostURL(int id, string url, string postData)
        {
            // Encoding.UTF8.GetBytes throws ArgumentNullException for a null postData before any
            // native call is made.
            byte[] postDataParam = System.Text.Encoding.UTF8.GetBytes(postData);
            PluginController.PluginMain.Call("webViewPostURL", id, url, postDataParam);
        }
        private static void _AddSchema(string schema)
        {
            PluginController.PluginMain.Call("addSchema", schema);
        }
        private static void _RemoveSchema(string schema)
        {
            PluginController.PluginMain.Call("removeSchema", schema);
        }

        #endregion

    }//class WebViewPlugin

    #endregion
}
