/*
 * Runs the startup download phase. CoAppInfoSet fetches a version XML, fills s_cVerAdreInfo and
 * sets the bundle host URL. CoInitAssetBundle then reads the bundle version list, loads the
 * master, language and quest data bundles, makes sure the other bundles are cached, and downloads
 * changed sound files. CoAssetBundleSceneLoad waits for that to finish, downloads one scene bundle
 * and switches to the scene. Progress is shared through the static counters s_DownloadNow and
 * s_DownloadNum and through s_fSubProgress, which Update draws on two bars every frame. Any
 * failing step sets s_bVersionFailure and clears s_bLoadVersion, while a full pass sets
 * s_bInitComp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;

/// <summary>
/// Awake stores the active instance in s_instance. Most state is static so other startup code can
/// read flags, progress and loaded data without a reference.
/// </summary>
public class CStartUp_AssetBundle : MonoBehaviour
{
	/// <summary>
	/// Set in Start and again in CoAppInfoSet if it is still null. When a matching Review entry is
	/// found, CoAppInfoSet overwrites it with that entry's h attribute.
	/// </summary>
	private static string	VERSIONPATH;	//バージョン格納先
	/// <summary>
	/// The fixed-address choice below is returned only when the debug access-point selection names
	/// the matching enum value.
	/// </summary>
	public static string	ABURL_VPS	= "http://203.0.113.10:30300/ordwars/asset/unity5/android/";	//仮社：VPS
	public static string	ABURL_STG	= "http://cdn.example/unity5/stgassets/android/";			//仮社：テスト鯖
	public static string	ABURL_CDN	= "http://cdn.example/unity5/assets/android/";	//仮社：CDN
	/// <summary>
	/// Awake replaces it, and CoAppInfoSet replaces it when VERSIONPATH was null. Its dictionaries
	/// are cleared and refilled on each successful parse.
	/// </summary>
	public static XMLVersionClass s_cVerAdreInfo;

	/// <summary>
	/// Denominator of the main bar. OnEnable seeds it, and CoInitAssetBundle recomputes it and then
	/// adds items as it discovers them. Update divides by it, so zero would give a non-finite
	/// percentage.
	/// </summary>
	public static int			s_DownloadNum = 1;				//ダウンロード数
	/// <summary>
	/// Bundle names are built from these: MASTERDATANAME as is, and the other two followed by a
	/// language code such as ja, en or zh-tw.
	/// </summary>
	private static string		MASTERDATANAME = "masterdata";	// マスターデータ名の頭
	private static string		LANGUAGEMASTER = "m_language_";	// 言語マスター
	private static string		QUESTDATA = "questdata_";		// クエストデータ

	/// <summary>
	/// Both paths sit under persistentDataPath. The info file holds one "name,version" line per
	/// sound file already stored there.
	/// </summary>
	public static string sSoundDownloadPath;		//ダウンロード先のパス
	public static string sSoundInfoPath;		//Infoファイルのパス
	/// <summary>
	/// Keys are sound file names that must be present locally. Values are a map BGM id or the name
	/// column from the server's use list.
	/// </summary>
	public Dictionary<string, string>	dicUseSound;
	/// <summary>
	/// Versions from the server's soundinfo.txt, compared against dicSoundVer to decide what to
	/// download again.
	/// </summary>
	public Dictionary<string, int>	dicNewSoundVer;
	/// <summary>
	/// Versions read from the local info file, updated after downloads and written back.
	/// </summary>
	public Dictionary<string, int>	dicSoundVer;
	/// <summary>
	/// If this holds a request, it is disposed and nulled just before the sound downloads start.
	/// </summary>
	CriFsInstallRequest InstallRequest;

	/// <summary>
	/// Added to the uv x offset of both bar textures once per frame. At the 60 FPS set in Awake,
	/// 0.02 moves them 1.2 uv units per second.
	/// </summary>
	public float BarScrollSpeed = 0.02f;
	/// <summary>
	/// Filled in the Inspector. Names are lowercased before version lookup, and each one counts as
	/// one step in s_DownloadNum.
	/// </summary>
	public string[] DownloadAssetBundleName;

	/// <summary>
	/// True while CoAppInfoSet is working. The failure paths return without clearing it.
	/// </summary>
	public static bool s_bVersionInfoDownloadNow;
	/// <summary>
	/// Set when a version XML request reports an error.
	/// </summary>
	public static bool s_bVersionInfoFalse;
	/// <summary>
	/// Increments once for each bundle or sound that is downloaded, already cached or skipped.
	/// </summary>
	public static int s_DownloadNow = 0;	//ダウンロードしたアセット数
	/// <summary>
	/// Progress of the current request in the range 0 to 1, drawn by SetScrollSub.
	/// </summary>
	public static float s_fSubProgress = 0;	//サブプログレス

	// 鯖から読んだマスターデータをここにいったん格納しておく
	public static Dictionary< string, TextAsset> s_dicMasterData;
	/// <summary>
	/// Both maps are keyed by asset name inside the bundle. Dictionary.Add throws if the same name
	/// arrives twice without the Clear in CoInitAssetBundle.
	/// </summary>
	public static Dictionary< string, TextAsset> s_dicQuestData;

	// ロードした順番と読み込む順番が違うと気持ち悪いのでリストで管理
	private bool bReadMasterData = false;
	/// <summary>
	/// Names are queued in the order MasterDataRead is called. coMasterDataRead parses only the
	/// name at the front, so masters are read in call order, one per frame. bReadMasterData stays
	/// true until the queue empties.
	/// </summary>
	private List<string> listReadMasterName = new List<string>();

	/// <summary>
	/// CoInitAssetBundle uses s_bLoadVersion as a busy guard. CoAssetBundleSceneLoad waits on
	/// s_bInitComp. Failure paths set s_bVersionFailure.
	/// </summary>
	public static bool s_bLoadVersion;				// バージョンのロード中か
	public static bool s_bInitComp;					// 初期化が完了したか
	public static bool s_bVersionFailure;			// バージョン違い

	public static UILabel		s_lProgressMain;	// メインのプログレス表記
	public static UISprite		s_spProgressMain;	// メインのプログレスバー
	public static UILabel		s_lProgressSub;		// サブのプログレス表記
	public static UISprite		s_spProgressSub;	// サブのプログレスバー
	public static UILabel		s_lStatus;			// 現在の状況

	private static UITexture	s_texMainBarScroll;	// バーのスクロール画像
	private static UITexture	s_texSubBarScroll;	// バーのスクロール画像

	private static Rect s_RectWork;

	/// <summary>
	/// Bundles kept loaded so their contents stay usable. Each CoInitAssetBundle run unloads them
	/// with Unload(true) and empties the list.
	/// </summary>
	public static List<AssetBundle> s_listAssetBundles;	// ロードしたアセットバンドル

	/// <summary>
	/// Set when CoAppInfoSet finishes successfully or is skipped for a local access point.
	/// </summary>
	public static bool s_bXMLComp;

	/// <summary>
	/// Holds the assets from the latest coLoadAssetBundle call made with bMasterData true. Callers
	/// copy it into a dictionary before the next such call overwrites it.
	/// </summary>
	private UnityEngine.Object[] m_aryMasterData;


	/// <summary>
	/// Points at the last instance whose Awake ran. GetAssetBundlePath checks s_instance directly
	/// to choose which settings to use.
	/// </summary>
	public static CStartUp_AssetBundle Instance
	{
		get { return s_instance; }
	}
	private static CStartUp_AssetBundle s_instance = null;

	/// <summary>
	/// The sound paths must be set before CoInitAssetBundle uses them. Because of the fixed names
	/// passed to GameObject.Find, the scene must contain those UI objects or GetComponent throws
	/// here.
	/// </summary>
	private void Awake()
	{
		//ダウンロードしたファイルのパスを保存
		sSoundDownloadPath = Application.persistentDataPath + "/sound/";
		sSoundInfoPath = sSoundDownloadPath + "soundinfo.txt";

		// 60FPS設定
		Application.targetFrameRate = 60;


		// インスタンスを設定
		s_instance = this;


		// IOS9対策
		Caching.maximumAvailableDiskSpace = 600000000;


		// データをセットしておくDictionary
		s_dicMasterData = new Dictionary< string, TextAsset>();
		s_dicQuestData = new Dictionary< string, TextAsset>();
		s_listAssetBundles = new List<AssetBundle>();
		dicUseSound = new Dictionary<string, string>();
		dicSoundVer = new Dictionary<string, int>();
		dicNewSoundVer = new Dictionary<string, int>();


		// 各種オブジェクトの取得
		s_bVersionFailure = false;
		s_bLoadVersion = false;
		s_bInitComp = false;
		// Percent02/ProgressBar02 drive the main bar and Percent01/ProgressBar01 the sub bar,
		// matching the fields they are stored in.
		s_lProgressMain = GameObject.Find("Percent02").GetComponent<UILabel>();
		s_spProgressMain = GameObject.Find("ProgressBar02").GetComponent<UISprite>();
		s_lProgressSub = GameObject.Find("Percent01").GetComponent<UILabel>();
		s_spProgressSub = GameObject.Find("ProgressBar01").GetComponent<UISprite>();
		s_lStatus = GameObject.Find("Situation").GetComponent<UILabel>();

		// The two scroll textures overlay the bars. SetScrollMain and SetScrollSub copy each bar's
		// fill into them every frame.
		s_cVerAdreInfo = new XMLVersionClass();
		s_texMainBarScroll = GameObject.Find("ProgressBar_Main/Bar_Scroll").GetComponent<UITexture>();
		s_texSubBarScroll = GameObject.Find("ProgressBar_Sub/Bar_Scroll").GetComponent<UITexture>();
	}


	// Use this for initialization
	void Start ()
	{
		// Creates the version map that CoInitAssetBundle clears and refills and that
		// GetAssetBundleVersion is asked about by name.
		CAssetBundleManager.s_dicVersion = new Dictionary<string, CAssetBundleManager.AssetBundleVersionCrc>();
		VERSIONPATH = Ord.Client.Menu.CStartUp.GetVersionAdress();
	}


	void OnEnable()
	{
		// Resets both bars to 0% each time the object is enabled. The total set here is
		// provisional, because CoInitAssetBundle recomputes it with a different base.
		s_DownloadNum   = 8 + DownloadAssetBundleName.Length + CAssetBundleManager.InitAssetBundleName.Length;
		s_DownloadNow = 0;
		s_fSubProgress = 0;
		s_lProgressSub.text = "0%";
		s_spProgressSub.fillAmount = 0;
		s_texSubBarScroll.fillAmount = 0;
		s_lProgressMain.text = "0%";
		s_spProgressMain.fillAmount = 0;
		s_texMainBarScroll.fillAmount = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		// Example: with 3 of 8 steps done, percent is 37.5. The label shows "37%" and the fill is
		// 0.37, because both use the floored value.
		float percent = (float)s_DownloadNow / (float)s_DownloadNum * 100.0f;

		s_lProgressMain.text = Mathf.Floor( percent ).ToString() + "%";
		s_spProgressMain.fillAmount = Mathf.Floor( percent ) / 100.0f;

		SetScrollMain();
		SetScrollSub(s_fSubProgress);
	}

	//バーをスクロールさせる
	private void SetScrollMain()
	{
		// Shares the static s_RectWork scratch rect with SetScrollSub. This is fine only because
		// both run one after the other on the main thread.
		s_texMainBarScroll.fillAmount = s_spProgressMain.fillAmount;
		s_RectWork = s_texMainBarScroll.uvRect;
		s_RectWork.x += BarScrollSpeed;
		s_texMainBarScroll.uvRect = s_RectWork;
	}

	private void SetScrollSub( float progress )
	{
		// Example: progress 0.456 gives the label "45%", while the fill uses the raw 0.456.
		float	percent = (float)Math.Floor(progress * 100.0f);

		s_lProgressSub.text = percent.ToString() + "%";
		s_spProgressSub.fillAmount = progress;
		s_texSubBarScroll.fillAmount = s_spProgressSub.fillAmount;
		s_RectWork = s_texSubBarScroll.uvRect;
		s_RectWork.x += BarScrollSpeed;
		s_texSubBarScroll.uvRect = s_RectWork;
	}

	/// <summary>
	/// XMLでバージョン確認をする為のデータ
	/// </summary>
	public class XMLVersionClass
	{
		/// <summary>
		/// ver holds the req attribute of the VER element. Each dictionary maps the r attribute to
		/// the h attribute for the children of one XML element.
		/// </summary>
		public string ver;
		public Dictionary<string, string> c2;
		public Dictionary<string, string> Res;
		public Dictionary<string, string> Link;
		public Dictionary<string, string> DSt;
		public Dictionary<string, string> Site;
		public Dictionary<string, string> GPPurchase;

		/// <summary>
		/// All dictionaries start empty, so lookups such as Res["JA"] throw until CoAppInfoSet has
		/// filled them.
		/// </summary>
		public XMLVersionClass()
		{
			c2 = new Dictionary<string, string>();
			Res = new Dictionary<string, string>();
			Link = new Dictionary<string, string>();
			DSt = new Dictionary<string, string>();
			Site = new Dictionary<string, string>();
			GPPurchase = new Dictionary<string, string>();
		}
	}

	/// <summary>
	/// アプリバージョンとアセットバンドルパスの通知
	/// </summary>
	public static IEnumerator CoAppInfoSet()
	{
		// Resets the status flags at the start of every call, so callers can poll them regardless
		// of what a previous run left.
		s_bVersionInfoFalse = false;
		s_bVersionInfoDownloadNow = true;
		s_bXMLComp = false;


		//XMLを使わないでやる---------------------------------------------------------------
		if (VERSIONPATH == null)
		{
			// Reaching this with a null VERSIONPATH means Start has not run yet. For a LOCAL debug
			// access point, the step is reported complete without any download.
			if(Ord.Client.CDebugParam.Instance.AccessPoint == Ord.Client.eACCESSPOINT.LOCAL)
			{
				s_bXMLComp = true;
				s_bVersionInfoDownloadNow = false;

				yield break;
			}

			// The address is fetched here as it would have been in Start, and s_cVerAdreInfo is
			// recreated to match.
			VERSIONPATH = Ord.Client.Menu.CStartUp.GetVersionAdress();
			s_cVerAdreInfo = new XMLVersionClass();
		}

		// A second local check, using the startup menu's own setting when that instance exists.
		if(Ord.Client.Menu.CStartUp.Instance != null && Ord.Client.Menu.CStartUp.Instance.ISAccessPointLocal() == true)
		{
			s_bVersionInfoDownloadNow = false;
			s_bXMLComp = true;

			yield break;
		}

		//-----------------------------------------------------------------------------------


		//XMLをダウンロード
		using (WWW www = new WWW(VERSIONPATH))
		{
			//バージョン情報をダウンロードしてくるまで待つ
			while (!www.isDone && www.error == null) {
				// Waits one frame at a time until the request finishes or reports an error.
				yield return null;
			}

			//失敗した場合
			if (www.error != null) {
				// On error, s_bXMLComp stays false and s_bVersionInfoFalse becomes true. That is
				// how callers tell failure from success.
				Debug.Log("Error:" + www.error + VERSIONPATH);
				s_bVersionInfoFalse = true;

				yield break;
			}

			//XMLの初期化処理
			System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
			// With no resolver, external DTDs and entities referenced by the downloaded XML are
			// not fetched.
			xml.XmlResolver = null;
			xml.LoadXml(www.text);
			System.Xml.XmlElement xmlroot = xml.DocumentElement;
			System.Xml.XmlNodeList xmlNode = xmlroot.GetElementsByTagName("VER");
			// Only the first VER element is used. Its req attribute is the version the server
			// expects.
			System.Xml.XmlElement xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

			//バージョン情報を保存
			string tmpver;
			// tmpver keeps this first req value even if a Review redirect later replaces ver. The
			// debug SetVersion call below uses tmpver.
			tmpver = xmlName.GetAttribute("req");

			//バージョンアドレスを格納
			s_cVerAdreInfo.c2.Clear();
			s_cVerAdreInfo.Res.Clear();
			s_cVerAdreInfo.Link.Clear();
			s_cVerAdreInfo.Site.Clear();
			s_cVerAdreInfo.DSt.Clear();
			s_cVerAdreInfo.GPPurchase.Clear();

			// ver starts as the required version. It changes only if a Review child matches the
			// app version.
			s_cVerAdreInfo.ver = tmpver;


			//審査申請用のバージョンか見る
			if(tmpver != Ord.Client.Menu.CStartUp.GetApplicationVersion())
			{
				// When the running app version differs from the required one, Review children are
				// searched for an r equal to the app version. A match means the version XML at
				// that child's h address is used instead.
				xmlNode = xmlroot.GetElementsByTagName("Review");
				xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

				if(xmlName != null)
				{
					for(int i = 0; i < xmlName.ChildNodes.Count; ++i)
					{
						System.Xml.XmlElement xmlChild;

						xmlChild = (System.Xml.XmlElement)xmlName.ChildNodes [i];

						//アプリ内が審査用バージョンだったら
						if(xmlChild.GetAttribute("r") == Ord.Client.Menu.CStartUp.GetApplicationVersion())
						{
							// After a match, VERSIONPATH points to the second XML, and xmlroot is
							// replaced below. From then on, C2, Res and the other sections are
							// read from that document.
							VERSIONPATH = xmlChild.GetAttribute("h");

							// Fetches the second XML with the same wait-and-fail handling as the
							// first request.
							using (WWW www2 = new WWW(VERSIONPATH))
							{
								//バージョン情報をダウンロードしてくるまで待つ
								while (!www2.isDone && www2.error == null) {
									yield return null;
								}

								//失敗した場合
								if (www2.error != null) {
									Debug.Log("Error:" + www2.error + VERSIONPATH);
									s_bVersionInfoFalse = true;

									yield break;
								}

								//XMLの初期化処理
								xml = new System.Xml.XmlDocument();
								xml.XmlResolver = null;
								xml.LoadXml(www2.text);
								// The root is swapped here, so the section parsing after this
								// block reads the review document.
								xmlroot = xml.DocumentElement;
								xmlNode = xmlroot.GetElementsByTagName("VER");
								xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

								//バージョンアドレスを格納
								s_cVerAdreInfo.ver = xmlName.GetAttribute("req");
							}
						}
					}
				}
			}




			// バージョンチェック
			if( (Ord.Client.CDebugParam.Instance != null && Ord.Client.CDebugParam.Instance.VersionDebug == true) || (Ord.Client.Menu.CStartUp.Instance != null && Ord.Client.Menu.CStartUp.Instance.m_bDebugVersion == true) )
			{
				// Runs only when one of the debug version switches is on. It passes the first
				// document's required version.
				Ord.Client.Menu.CCLConnect.Listener.SetVersion ( tmpver);
			}

			//C2
			xmlNode = xmlroot.GetElementsByTagName("C2");
			// C2 children become r→h pairs in c2. A repeated r makes Dictionary.Add throw.
			xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

			if(xmlName != null)
			{
				for(int i = 0; i < xmlName.ChildNodes.Count; ++i)
				{
					System.Xml.XmlElement xmlChild;

					xmlChild = (System.Xml.XmlElement)xmlName.ChildNodes [i];

					//設定したアドレスを格納
					string strR = xmlChild.GetAttribute("r");
					string strH = xmlChild.GetAttribute("h");
					s_cVerAdreInfo.c2.Add(strR, strH);
				}
			}


			//Res
			xmlNode = xmlroot.GetElementsByTagName("Res");
			// Res children become r→h pairs. GetAssetBundlePath reads the "JA" entry as the bundle
			// host.
			xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

			if(xmlName != null)
			{
				for(int i = 0; i < xmlName.ChildNodes.Count; ++i)
				{
					System.Xml.XmlElement xmlChild;

					xmlChild = (System.Xml.XmlElement)xmlName.ChildNodes [i];

					//設定した情報からアドレスを格納
					string strR = xmlChild.GetAttribute("r");
					string strH = xmlChild.GetAttribute("h");

					//リソースパスを格納
					s_cVerAdreInfo.Res.Add(strR, strH);
				}
			}


			//Link
			xmlNode = xmlroot.GetElementsByTagName("Link");
			// Link and Dst are parsed the same way into Link and DSt. Nothing else in this class
			// reads them.
			xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

			if(xmlName != null)
			{
				for(int i = 0; i < xmlName.ChildNodes.Count; ++i)
				{
					System.Xml.XmlElement xmlChild;

					xmlChild = (System.Xml.XmlElement)xmlName.ChildNodes [i];

					//設定したアドレスを格納
					string strR = xmlChild.GetAttribute("r");
					string strH = xmlChild.GetAttribute("h");
					s_cVerAdreInfo.Link.Add(strR, strH);
				}
			}


			//Dst
			xmlNode = xmlroot.GetElementsByTagName("Dst");
			xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

			if(xmlName != null)
			{
				for(int i = 0; i < xmlName.ChildNodes.Count; ++i)
				{
					System.Xml.XmlElement xmlChild;

					xmlChild = (System.Xml.XmlElement)xmlName.ChildNodes [i];

					//設定した情報からアドレスを格納
					string strR = xmlChild.GetAttribute("r");
					string strH = xmlChild.GetAttribute("h");

					//リソースパスを格納
					s_cVerAdreInfo.DSt.Add(strR, strH);
				}
			}



			//Site
			xmlNode = xmlroot.GetElementsByTagName("Site");
			// If the Site element is missing, the fallback below fills "JA" and "START" with a
			// fixed information page.
			xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

			if(xmlName != null)
			{
				for(int i = 0; i < xmlName.ChildNodes.Count; ++i)
				{
					System.Xml.XmlElement xmlChild;

					xmlChild = (System.Xml.XmlElement)xmlName.ChildNodes [i];


					//設定した情報からアドレスを格納
					string strR = xmlChild.GetAttribute("r");
					string strH = xmlChild.GetAttribute("h");

					//リソースパスを格納
					s_cVerAdreInfo.Site.Add(strR, strH);
				}
			}
			else
			{
				//フォールバック
				s_cVerAdreInfo.Site.Add("JA",		"https://info.example/information/");
				s_cVerAdreInfo.Site.Add("START",	"https://info.example/information/");
			}


			//GP_Purchase
			xmlNode = xmlroot.GetElementsByTagName("GP");
			// The GP element fills GPPurchase. Without it, only "JA" is set, to the string "true".
			xmlName = (System.Xml.XmlElement)xmlNode.Item(0);

			if(xmlName != null)
			{
				for(int i = 0; i < xmlName.ChildNodes.Count; ++i)
				{
					System.Xml.XmlElement xmlChild;

					xmlChild = (System.Xml.XmlElement)xmlName.ChildNodes [i];


					//設定した情報からアドレスを格納
					string strR = xmlChild.GetAttribute("r");
					string strH = xmlChild.GetAttribute("h");

					//リソースパスを格納
					s_cVerAdreInfo.GPPurchase.Add(strR, strH);
				}
			}
			else
			{
				//フォールバック
				s_cVerAdreInfo.GPPurchase.Add("JA", "true");
			}
		}


		//アセットバンドルURL取得
		CAssetBundleManager.sHOSTURL = GetAssetBundlePath(); 


		//コントロールセンターのURLを取得
		Ord.Client.Menu.CStartUp.sControlCenterAddress = s_cVerAdreInfo.c2["JA"];


		// Reached only after the host URL and the control center address have been set. Both read
		// the "JA" key, which throws if the XML did not supply it.
		s_bVersionInfoDownloadNow = false;
		s_bXMLComp = true;
	}


	/// <summary>
	/// アセットバンドルサーバーを取得
	/// </summary>
	/// <returns>The asset bundle path.</returns>
	public static string GetAssetBundlePath()
	{
		//デバッグでアセットバンドルの取得先を変更できるように

		Ord.Client.Menu.CStartUp.eACCESSPOINT_AB	eAb = Ord.Client.Menu.CStartUp.eACCESSPOINT_AB.VPS;
		// With a startup instance present, the menu's access-point settings decide. A custom
		// selection or a LOCAL access point uses the enum choice, and otherwise the XML's
		// Res["JA"] is used.
		if(s_instance != null)
		{
			if(Ord.Client.Menu.CStartUp.s_bAccessPointCustom == true || Ord.Client.Menu.CStartUp.s_eAccessPoint == Ord.Client.eACCESSPOINT.LOCAL)
			{
				eAb = Ord.Client.Menu.CStartUp.s_eAccessPoint_AssetBundle;
			}
			else
			{
				// Example: a Res["JA"] of ".../assets/" yields ".../assets/" followed by sCHAR,
				// which later code strips again to reach the sound folder.
				return s_cVerAdreInfo.Res["JA"] + CAssetBundleManager.sCHAR;
			}
		}
		else
		{
			// Without an instance, CAssetBundleManager's own custom flag and enum choose the
			// source instead.
			if(CAssetBundleManager.Instance.bABAccessCustom == true)
			{
				eAb = CAssetBundleManager.Instance.eAccessAB;
			}
			else
			{
				return s_cVerAdreInfo.Res["JA"] + CAssetBundleManager.sCHAR;
			}
		}


		// Only a custom or local selection reaches here. eAb has been overwritten from the chosen
		// setting, so the VPS default applies only if that setting is VPS.
		return GetAssetBundlePath ( eAb );
	}

	/// <summary>
	/// アセットバンドルサーバーを取得
	/// </summary>
	/// <returns>The asset bundle path.</returns>
	private static string GetAssetBundlePath( Ord.Client.Menu.CStartUp.eACCESSPOINT_AB eAb )
	{
		// Maps RELEASE, STAGING and VPS to the fixed base URLs above.
		switch( eAb )
		{
		case Ord.Client.Menu.CStartUp.eACCESSPOINT_AB.RELEASE:
			return ABURL_CDN;

		case Ord.Client.Menu.CStartUp.eACCESSPOINT_AB.STAGING:
			return ABURL_STG;

		case Ord.Client.Menu.CStartUp.eACCESSPOINT_AB.VPS:
			return ABURL_VPS;
		}


		// Any other enum value keeps the host URL that is already set.
		return CAssetBundleManager.sHOSTURL;
	}

	/// <summary>
	/// アセットバンドルからシーンを読み込む
	/// </summary>
	/// <param name="sceneName"></param>
	public void AssetBundleSceneLoad(string sceneName)
	{
		// The coroutine runs on this MonoBehaviour, so disabling or destroying this object stops
		// the load.
		StartCoroutine(CoAssetBundleSceneLoad(sceneName));
	}

	/// <summary>
	/// アセットバンドルからシーンを読み込む
	/// </summary>
	/// <param name="sceneName"></param>
	public IEnumerator CoAssetBundleSceneLoad(string sceneName)
	{
		// The bundle name is the lowercased scene name, while the scene load at the end uses the
		// original casing.
		string sAssetName = sceneName.ToLower(); 
		StringBuilder	sbAssetBundle = new StringBuilder();
		sbAssetBundle.Append(CAssetBundleManager.sHOSTURL);
		sbAssetBundle.Append(sAssetName);

		string	Url = sbAssetBundle.ToString();

		while (s_bInitComp == false) yield return null;

		// Queries the version only after initialisation has finished, because the version map is
		// filled during CoInitAssetBundle. A -1 result ends the coroutine without setting any
		// failure flag.
		int version = CAssetBundleManager.GetAssetBundleVersion(sAssetName);
		if ( version == -1 )
		{
			yield break;
		}

		// The extension is appended only after the version lookup, since the map is keyed by names
		// without it.
		sbAssetBundle.Append(CAssetBundleManager.sEXTENSION);
		Url = sbAssetBundle.ToString();

		while(!Caching.ready) yield return null;



		// Passing the version makes Unity reuse a cached copy with that version and download only
		// when it is absent.
		using (WWW www = WWW.LoadFromCacheOrDownload(Url, version))
		{
			while (!www.isDone && www.error == null) {
				// Updates sub-bar progress once per frame while the bundle downloads.
				s_fSubProgress = www.progress;
                yield return null;
			}

			if (www.error != null) {
				// Failure sets the same flags as the init path, so existing error handling sees it
				// the same way.
				s_bVersionFailure = true;	//バージョンエラー
				s_bLoadVersion = false;		// ロード完了
                yield break;
			}

			// Setting the counter to the total forces the main bar to 100% on the next Update.
			s_fSubProgress = www.progress;
			//ダウンロード数( 到達数として使用 )
			s_DownloadNow = s_DownloadNum;

			// キャッシュに入る
			AssetBundle ab = www.assetBundle;
			// This bundle is kept loaded, not unloaded, because a scene stored in a bundle can be
			// loaded by name only while its bundle is loaded.
			s_listAssetBundles.Add( ab );

			//プログレスの数値を変化
			s_spProgressMain.fillAmount = 1.0f;
			s_lProgressMain.text = "100%";
			SetScrollMain();
		}

		// The web view is closed and hidden before the first-download notice is sent and the scene
		// changes.
		Ord.Client.Menu.CStartUp.s_WebViewController.OnClickCloseButton();
		Ord.Client.Menu.CStartUp.s_WebViewController.gameObject.SetActive(false);

		// Called at several points in CoInitAssetBundle and again here before the scene loads.
		CAssetBundleManager.CommonSceneCachingMark();

		// Starts a server call. IsOnline stays true while it is in progress, and m_bConnectError
		// reports its result afterwards.
		Ord.Client.Menu.CCLConnect.Instance.ConnectCompFirstDownload();

		// The same wait-then-check-error pattern follows every connect call in this class.
		while( Ord.Client.Menu.CCLConnect.Instance.IsOnline == true )
		{
			yield return null;
		}

		// A failed connect is reported as a version failure and ends the scene load.
		if(Ord.Client.Menu.CCLConnect.Instance.m_bConnectError == true)
		{
			s_bVersionFailure = true;	//バージョンエラー
			s_bLoadVersion = false;		//ロード完了
			yield break;
		}

		// Destroys the MovieSetting object, if present, before the new scene loads.
		if(GameObject.Find("MovieSetting"))
		{
			Destroy(GameObject.Find("MovieSetting"));
		}

		Debug.Log("LoadScene------------------------------------------");
		// The scene is loaded asynchronously, and the coroutine waits frame by frame until isDone.
		AsyncOperation	Ap = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
		while(Ap.isDone == false)
		{
			yield return null;
		}

		// チュートリアル終了時にひっかからないように
		Ord.Client.Menu.CStartUp.s_bUpdate = false;

		// The startup menu's s_bUpdate flag is cleared just above, once the new scene has finished
		// loading.
		Debug.Log("LoadSceneEND------------------------------------------");

		// Logs both counters, which are equal here because s_DownloadNow was set to the total.
		CLogMan.Log( s_DownloadNow + "  " + s_DownloadNum);
	}

	/// <summary>
	/// アセットバンドルの前処理
	/// </summary>
	public void InitAssetBundle()
	{
		// Starts the full initialisation. Callers poll s_bInitComp and s_bVersionFailure to learn
		// the outcome.
		StartCoroutine(CoInitAssetBundle());
	}

	/// <summary>
	/// アセットバンドルの前処理
	/// </summary>
	private IEnumerator CoInitAssetBundle()
	{
		//アセットバンドルURL取得
		CAssetBundleManager.sHOSTURL = GetAssetBundlePath();	// オリジナル


		// These resets and the host URL update happen before the busy check. A call made while a
		// load is running still changes them before it returns.
		CAssetBundleManager.s_bInitAssetBundleComp = false;
		s_bInitComp = false;

		// 既にダウンロードしている最中のなら処理を止める
		if (s_bLoadVersion == true)
		{
			// Only one run may proceed at a time, and s_bLoadVersion marks the running one.
			yield break;
		}

		// ダウンロードエラー初期化
		s_bVersionFailure = false;

		// ダウンロード開始
		s_bLoadVersion = true;

		// マスターデータをいったんクリア
		s_dicMasterData.Clear();
		s_dicQuestData.Clear();

		// VERSIONINO初期化
		CAssetBundleManager.s_dicVersion.Clear();

		//ロードしたアセットバンドルを破棄
		for(int i=0; i<s_listAssetBundles.Count; ++i)
		{
			// Unload(true) also destroys objects loaded from these bundles, including any scene
			// bundle kept by CoAssetBundleSceneLoad.
			s_listAssetBundles[i].Unload(true);
		}
		// Counters and collections reset here, so progress and data describe only this run.
		s_listAssetBundles.Clear();


		//前ダウンロードしたカウント見たいなものを初期化
		s_DownloadNow = 0;

		//ダウンロードする数を合計する
		s_DownloadNum = 4 + DownloadAssetBundleName.Length + CAssetBundleManager.InitAssetBundleName.Length + CAssetBundleManager.DependentAssetBundleName.Length;

		// The total just set starts at 4 plus the three name-list lengths. Example: 3, 10 and 2
		// names give 19 before the later additions.
		Ord.Client.Menu.CCLConnect.Instance.ConnectTutorialProgressUpdate(2);

		while( Ord.Client.Menu.CCLConnect.Instance.IsOnline == true )
		{
			yield return null;
		}

		if(Ord.Client.Menu.CCLConnect.Instance.m_bConnectError == true)
		{
			s_bVersionFailure = true;	//バージョンエラー
			s_bLoadVersion = false;		//ロード完了
			yield break;
		}

		// The version list sits directly under the host URL. A t= timestamp makes each request
		// unique.
		string	url = CAssetBundleManager.sHOSTURL + "AssetBundleVerInfo.txt";
		// The timestamp is joined with "&" if the URL already has a query string and with "?"
		// otherwise.
		url = url + (url.Contains("?") ? "&" : "?") + "t=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
		string	sVersion;
		using (WWW www = new WWW(url))
		{
			while (!www.isDone && www.error == null)
			{
				yield return null;
			}

			if (www.error != null)
			{
				Debug.Log( www.error + " " + url);
				s_bVersionFailure = true;	//バージョンエラー
				s_bLoadVersion = false;		// ロード完了
				yield break;
			}

			sVersion = www.text;
		}

		// ゲータ作成
		StringBuilder	sbAssetBundle = new StringBuilder();
		// iVersion and uiCrc keep their last values across lines, so a line without both numbers
		// reuses the previous ones.
		string	sAssetName = string.Empty;
		int		iVersion = 1;
		uint	uiCrc = 0;
		int		iCnt = 0;

		// Each line is "version,crc,name". Example: "5,1024,foo" plus the extension and "\n"
		// stores key "foo" with Version 5 and Crc 1024. Text after the last newline is ignored.
		for( int i = 0; i < sVersion.Length; i++)
		{
			if (sVersion[i] == ',')
			{
				if ( iCnt == 0 )
				{
					// The first comma ends the version field and the second ends the CRC field.
					// int.Parse and uint.Parse throw on non-numeric text.
					iVersion = int.Parse(sbAssetBundle.ToString());
					iCnt = 1;
				}
				else
				{
					uiCrc = uint.Parse(sbAssetBundle.ToString());
					iCnt = 0;
				}
				sbAssetBundle.Length  = 0;
			}
			else if (sVersion[i] == '\n')
			{
				// Removing the extension and trimming the name also strips a trailing "\r" from
				// CRLF files.
				sAssetName = sbAssetBundle.ToString().Replace(CAssetBundleManager.sEXTENSION,string.Empty).Trim();

				sbAssetBundle.Length  = 0;

				CAssetBundleManager.AssetBundleVersionCrc	addData = new CAssetBundleManager.AssetBundleVersionCrc();
				addData.Version = iVersion;
				addData.Crc = uiCrc;

				// If a name repeats, the first entry wins and the duplicate is only logged.
				if( CAssetBundleManager.s_dicVersion.ContainsKey( sAssetName ) == false)
				{
					// キー追加
					if( sAssetName.Contains("efc_set_"))
					{
						// Effect-set bundles are found only in this list, so each new one adds one
						// step to the total.
						s_DownloadNum++;
					}
					CAssetBundleManager.s_dicVersion.Add( sAssetName, addData );
				}
				else
				{
					Debug.Log( "sAssetName = " + sAssetName + " " + addData.Version + " " + addData.Crc);
				}
			}
			else
			{
				sbAssetBundle.Append(sVersion[i]);
			}
		}




		/***************************************
		 * サウンド初期化  (ダウンロード数は初めに加算しておく。
		 * *************************************/
		dicNewSoundVer.Clear();
		// The sound maps are rebuilt from scratch on every run.
		dicSoundVer.Clear();
		dicUseSound.Clear();




		//キャラチップも加える
		if(Ord.Client.Menu.CCLConnect.Listener.MapList != null)
		{
			// Two steps are counted per map for its facility and map bundles, which are checked
			// later. One more is counted for each distinct BGM file.
			s_DownloadNum += Ord.Client.Menu.CCLConnect.Listener.MapList.Length * 2;

			for(int j = 0; j < Ord.Client.Menu.CCLConnect.Listener.MapList.Length; ++j)
			{
				Ord.Common.MMapMasterData tMmapData;
				Ord.Common.MMapMaster.Instance.TryGetMasterData(Ord.Client.Menu.CCLConnect.Listener.MapList [j], out tMmapData);
				if(tMmapData == null)
				{
					continue;
				}

				// The BGM file name is built from the map's BGM id. Example: id "12" gives
				// "Cue_12.acb".
				string sSoundData = "Cue_" + tMmapData.Map_bgm_id + ".acb";
				CLogMan.Log( sSoundData);
				if(dicUseSound.ContainsKey(sSoundData) == false)
				{
					dicUseSound.Add(sSoundData, tMmapData.Map_bgm_id);
					s_DownloadNum ++;
				}
			}			
		}

		// The sound folder is found by removing sCHAR from the host URL. Replace removes every
		// occurrence, not just the trailing one.
		url = CAssetBundleManager.sHOSTURL.Replace(CAssetBundleManager.sCHAR, string.Empty) + "sound/soundinfo.txt";
		string	sSoundInfoUrl = url;
		url = CAssetBundleManager.sHOSTURL.Replace(CAssetBundleManager.sCHAR, string.Empty) + "sound/usesoundlist.txt";
		string	sSoundUseUrl = url;

		// bNoFile marks a missing local info file, and in that case every used sound is
		// downloaded.
		bool	bNoFile = false;
		List<string>	listDownloadSound = new List<string>();

		string		sSound = string.Empty;
		string		sSoundName = string.Empty;



		//まずサウンド情報作成
		if(Directory.Exists(sSoundDownloadPath)== false)
			Directory.CreateDirectory(sSoundDownloadPath);

		// One StringBuilder is reused for all three "name,version" parses and later for URLs and
		// output lines.
		StringBuilder	sbSound = new StringBuilder();

		//セーブファイルがあるかチェック
		if(System.IO.File.Exists(sSoundInfoPath) == true)
		{
			//情報ダウンロード
			StreamReader	sr = new StreamReader(sSoundInfoPath);

			// The local info uses the same format the writer at the end produces, one
			// "name,version" per line. A repeated name makes Add throw.
			sSound= sr.ReadToEnd();
			sbSound.Length = 0;
			for( int i = 0; i < sSound.Length; i++)
			{
				switch( sSound[i] )
				{
				case ',':
					sSoundName = sbSound.ToString();
					sbSound.Length		= 0;
					break;
				case '\n':
					iVersion = int.Parse (sbSound.ToString());
					dicSoundVer.Add(sSoundName, iVersion);
					sbSound.Length		= 0;
					break;
				default:
					sbSound.Append(sSound[i]);
					break;
				}
			}

			// The reader is closed only after parsing completes.
			sr.Close();
		}
		else
		{
			//情報ダウンロード
			bNoFile = true;
		}

		// The server's info is fetched with the same cache-busting query as the version list.
		url = sSoundInfoUrl;
		url = url + (url.Contains("?") ? "&" : "?") + "t=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
		using (WWW www = new WWW(url))
		{
			while( !www.isDone && www.error == null)
			{
				yield return null;
			}

			if( www.error != null)
			{
				Debug.Log(www.error);
				s_bVersionFailure = true;	//バージョンエラー
				s_bLoadVersion = false;		//ロード完了
				yield break;
			}

			sSound = www.text;
		}

		sbSound.Length		= 0;
		// The server list fills dicNewSoundVer, which is the reference for version comparison.
		for( int i = 0; i < sSound.Length; i++)
		{
			switch( sSound[i] )
			{
			case ',':
				sSoundName = sbSound.ToString();
				sbSound.Length		= 0;
				break;
			case '\n':
				iVersion = int.Parse (sbSound.ToString());
				dicNewSoundVer.Add(sSoundName, iVersion);
				sbSound.Length		= 0;
				break;
			default:
				sbSound.Append(sSound[i]);
				break;
			}
		}

		//使用ファイル取得
		url = sSoundUseUrl;
		// The use list is fetched next. Each of its lines is "name,file".
		url = url + (url.Contains("?") ? "&" : "?") + "t=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
		using (WWW www = new WWW(url))
		{
			while( !www.isDone && www.error == null)
			{
				yield return null;
			}

			if( www.error != null)
			{
				Debug.Log(www.error);
				s_bVersionFailure = true;	//バージョンエラー
				s_bLoadVersion = false;		//ロード完了
				yield break;
			}

			sSound = www.text;
		}

		sbSound.Length		= 0;
		// Here the text before the comma is the name, and the trimmed text after it is the file
		// key in dicUseSound.
		for( int i = 0; i < sSound.Length; i++)
		{
			switch( sSound[i] )
			{
			case ',':
				sSoundName = sbSound.ToString();
				sbSound.Length		= 0;
				break;
			case '\n':
				// Names containing BGM_m00 are skipped entirely. Every other line adds a step,
				// even when its file is already in dicUseSound.
				if(!sSoundName.Contains("BGM_m00"))
				{
					s_DownloadNum ++;
					if(dicUseSound.ContainsKey(sbSound.ToString().Trim()) ==false)
							dicUseSound.Add(sbSound.ToString().Trim(), sSoundName);
				}
				sbSound.Length		= 0;
				break;
			default:
				sbSound.Append(sSound[i]);
				break;
			}
		}

		
		while(!Caching.ready) yield return null;

		// Bundle loading waits for Caching.ready, because IsVersionCached and
		// LoadFromCacheOrDownload depend on the cache.
		CAssetBundleManager.CommonSceneCachingMark();

		sbAssetBundle.Length  = 0;
		// The master data bundle loads first, and its assets go into s_dicMasterData by name.
		sbAssetBundle.Append(MASTERDATANAME);

		//マスターデータ作成
		yield return StartCoroutine(coLoadAssetBundle(sbAssetBundle.ToString(), true));

		//エラーだったら処理を抜ける
		if (s_bVersionFailure == true) yield break;

		//ロードしたアセットバンドルを辞書に格納
		for(int i=0; i<m_aryMasterData.Length; ++i)
		s_dicMasterData.Add( m_aryMasterData[i].name, (TextAsset)m_aryMasterData[i]);


		// When s_bNoUseAssetBundle is set, the language, master parsing and quest steps below are
		// skipped.
		if(CAssetBundleManager.s_bNoUseAssetBundle == false )
		{
			CLocalSaveData.Load ( CLocalSaveData.eDATATYPE.OTHER );

			// 強制言語が有効の場合、保存された言語を使用する
			if ( CLocalSaveData.m_SaveData.Other.ForceLanguage )
			{
				// With ForceLanguage set, the saved language also replaces the startup language.
				Ord.Client.Menu.CStartUp.s_eLanguage = CLocalSaveData.m_SaveData.Other.UseLanguage;
			}

			//テストのため言語設定をする
			string sLanguage;
			// Maps the saved language to a bundle suffix. Any language not listed falls back to
			// "en".
			switch ( CLocalSaveData.m_SaveData.Other.UseLanguage )
			{
			case Ord.Client.eLANGUAGE.JAPANESE:
				sLanguage = "ja";
				break;

			case Ord.Client.eLANGUAGE.ENGLISH:
				sLanguage = "en";
				break;

			case Ord.Client.eLANGUAGE.CHINESE_TRADITIONAL:
				sLanguage = "zh-tw";
				break;

			default:
				sLanguage = "en";
				break;
			}




			// Language master assets are added to the same dictionary as the base master data, so
			// their names must not overlap.
			sbAssetBundle.Length  = 0;
			sbAssetBundle.Append(LANGUAGEMASTER);
			sbAssetBundle.Append(sLanguage);

			//言語別マスターデータ作成
			yield return StartCoroutine(coLoadAssetBundle(sbAssetBundle.ToString(), true));

			//エラーだったら処理を抜ける
			if (s_bVersionFailure == true) yield break;

			//ロードしたアセットバンドルを辞書に格納
			for(int i=0; i<m_aryMasterData.Length; ++i)
			s_dicMasterData.Add( m_aryMasterData[i].name, (TextAsset)m_aryMasterData[i]);


			//サブプロ0
			s_fSubProgress = 0;

			//マスターデータ読み込み開始
			listReadMasterName.Clear();
			// The queue is cleared before the master data read starts.
			Ord.Client.MasterDataManager.ReadMasterData(sLanguage);

			// The flag is set after the call returns. Each read waits until at least end of frame
			// before leaving the queue, so the flag cannot be cleared before it is set.
			bReadMasterData = true;
			while( bReadMasterData == true)
			{
				yield return null;
			}


			// クエストデータを読み込む
			sbAssetBundle.Length  = 0;
			// Quest data uses the same language suffix and is stored separately in s_dicQuestData.
			sbAssetBundle.Append(QUESTDATA);

			switch ( CLocalSaveData.m_SaveData.Other.UseLanguage )
			{
			case Ord.Client.eLANGUAGE.JAPANESE:
				sbAssetBundle.Append("ja");	// 日本語
				break;

			case Ord.Client.eLANGUAGE.ENGLISH:
				sbAssetBundle.Append("en");	// 英語
				break;

			case Ord.Client.eLANGUAGE.CHINESE_TRADITIONAL:
				sbAssetBundle.Append("zh-tw");	// 中国語
				break;

			default:
				sbAssetBundle.Append("en");	// 英語
				break;
			}

			//クエストデータ作成
			yield return StartCoroutine(coLoadAssetBundle(sbAssetBundle.ToString(), true));

			//エラーだったら処理を抜ける
			if (s_bVersionFailure == true) yield break;

			//ロードしたアセットバンドルを辞書に格納
			for(int i=0; i<m_aryMasterData.Length; ++i)
			s_dicQuestData.Add( m_aryMasterData[i].name, (TextAsset)m_aryMasterData[i]);
		}

		// Bundle checks continue only after server progress step 3 is confirmed.
		Ord.Client.Menu.CCLConnect.Instance.ConnectTutorialProgressUpdate(3);

		while( Ord.Client.Menu.CCLConnect.Instance.IsOnline == true )
		{
			yield return null;
		}

		if(Ord.Client.Menu.CCLConnect.Instance.m_bConnectError == true)
		{
			s_bVersionFailure = true;	//バージョンエラー
			s_bLoadVersion = false;		//ロード完了
			yield break;
		}



		//サブプロ0
		s_fSubProgress = 0;

		// Runs CAssetBundleManager's initialisation to completion and then adopts its failure
		// flag.
		yield return StartCoroutine(CAssetBundleManager.CoInitAssetBundle());

		CAssetBundleManager.CommonSceneCachingMark();


		//エラーだったら処理を抜ける
		if (CAssetBundleManager.s_bVersionFailure == true)
		{
			s_bVersionFailure = true;	//バージョンエラー
			s_bLoadVersion = false;		//ロード完了
			yield break;
		}

		int iVrsion;
		// Each effect-set bundle is either counted as done when cached or downloaded, and it is
		// dropped right away by coLoadAssetBundle.
		foreach( string strAssetName in CAssetBundleManager.s_dicVersion.Keys)
		{
			if( strAssetName.Contains( "efc_set_" ) )
			{
				// バージョン取得
				iVrsion = CAssetBundleManager.GetAssetBundleVersion ( strAssetName );
				// A -1 version here stops the whole run as a failure.
				if (iVrsion == -1)
				{
					s_bVersionFailure = true;	//バージョンエラー
					s_bLoadVersion = false;		//ロード完了
					yield break;
				}
				//キャッシュチェック
				if( UnityEngine.Caching.IsVersionCached(strAssetName + CAssetBundleManager.sEXTENSION, iVrsion) == true )
				{
					s_DownloadNow ++;
				}
				else
				{
					yield return StartCoroutine(this.coLoadAssetBundle(strAssetName));
					//エラーだったら処理を抜ける
					if (s_bVersionFailure == true) yield break;
				}
			}
		}

		//C#で作ったアセットバンドル(※こっちの方がBundle化が早い)
		for(int i = 0; i < CAssetBundleManager.InitAssetBundleName.Length; ++i )
		{
			// バージョン取得
			iVrsion = CAssetBundleManager.GetAssetBundleVersion ( CAssetBundleManager.InitAssetBundleName[i] );
			//キャッシュチェック
			if( UnityEngine.Caching.IsVersionCached( CAssetBundleManager.InitAssetBundleName[i] + CAssetBundleManager.sEXTENSION, iVrsion ) == true )
			{
				// The pre-built bundle list follows the same cached-or-download rule, with no -1
				// check before the cache test.
				s_DownloadNow ++;
			}
			else
			{
				yield return StartCoroutine(coLoadAssetBundle(CAssetBundleManager.InitAssetBundleName[i]));
				//エラーだったら処理を抜ける
				if (s_bVersionFailure == true) yield break;
			}
		}


		// Server progress step 8 must succeed before the Inspector-listed bundles are checked.
		Ord.Client.Menu.CCLConnect.Instance.ConnectTutorialProgressUpdate(8);

		while( Ord.Client.Menu.CCLConnect.Instance.IsOnline == true )
		{
			yield return null;
		}

		if(Ord.Client.Menu.CCLConnect.Instance.m_bConnectError == true)
		{
			s_bVersionFailure = true;	//バージョンエラー
			s_bLoadVersion = false;		//ロード完了
			yield break;
		}



		//Unity標準で作ったアセットバンドル ※作るのには時間がかかるが、重量は軽いので通信時間短縮になる

		//アセットバンドルを
		//画面サイズ変更などで使用するアセットバンドル
		for( int i = 0; i < DownloadAssetBundleName.Length; ++i)
		{
			// Names from the Inspector are lowercased to match the keys in the version list.
			sAssetName = DownloadAssetBundleName[i].ToLower();

			iVrsion = CAssetBundleManager.GetAssetBundleVersion ( sAssetName );
			if (iVrsion == -1)
			{
				s_bVersionFailure = true;	//バージョンエラー
				s_bLoadVersion = false;		//ロード完了
				yield break;
			}

			//キャッシュチェック
			if( UnityEngine.Caching.IsVersionCached(sAssetName + CAssetBundleManager.sEXTENSION, iVrsion) == true )
			{
				s_DownloadNow ++;
			}
			else
			{
				yield return StartCoroutine(coLoadAssetBundle(sAssetName));
				//エラーだったら処理を抜ける
				if (s_bVersionFailure == true) yield break;
			}
		}



		// Server progress step 9 gates the map bundles.
		Ord.Client.Menu.CCLConnect.Instance.ConnectTutorialProgressUpdate(9);

		while( Ord.Client.Menu.CCLConnect.Instance.IsOnline == true )
		{
			yield return null;
		}

		if(Ord.Client.Menu.CCLConnect.Instance.m_bConnectError == true)
		{
			s_bVersionFailure = true;	//バージョンエラー
			s_bLoadVersion = false;		//ロード完了
			yield break;
		}

		//Unity標準で作ったアセットバンドル　⇒　キャラチップ系
		if(Ord.Client.Menu.CCLConnect.Listener.MapList != null)
		{
			// Entries without master data are skipped, though both of their steps were already
			// added to the total.
			for(int j = 0; j < Ord.Client.Menu.CCLConnect.Listener.MapList.Length; ++j)
			{
				Ord.Common.MMapMasterData tMmapData;
				Ord.Common.MMapMaster.Instance.TryGetMasterData(Ord.Client.Menu.CCLConnect.Listener.MapList [j], out tMmapData);
				if(tMmapData == null)
				{
					continue;
				}

				string sFacilitysceneName = tMmapData.Id_facility;
				// Only the part after the last '/' is the bundle name. Example: "maps/Town01"
				// becomes "town01".
				int iEnd = sFacilitysceneName.LastIndexOf("/");
				if (iEnd != -1)
				{
					sFacilitysceneName = sFacilitysceneName.Remove(0, iEnd+1);
				}

				sAssetName = sFacilitysceneName.ToLower();

				iVrsion = CAssetBundleManager.GetAssetBundleVersion ( sAssetName );
				if (iVrsion == -1)
				{
					s_bVersionFailure = true;	//バージョンエラー
					s_bLoadVersion = false;		//ロード完了
					yield break;
				}
				//キャッシュチェック
				if( UnityEngine.Caching.IsVersionCached(sAssetName + CAssetBundleManager.sEXTENSION, iVrsion) == true )
				{
					s_DownloadNow ++;
				}
				else
				{
					yield return StartCoroutine(coLoadAssetBundle(sAssetName));
					//エラーだったら処理を抜ける
					if (s_bVersionFailure == true) yield break;
				}


				// The map scene bundle is handled exactly like the facility bundle above.
				string sMapsceneName = tMmapData.Id_map;
				iEnd = sMapsceneName.LastIndexOf("/");
				if (iEnd != -1)
				{
					sMapsceneName = sMapsceneName.Remove(0, iEnd+1);
				}

				sAssetName = sMapsceneName.ToLower();
				iVrsion = CAssetBundleManager.GetAssetBundleVersion ( sAssetName );
				if (iVrsion == -1)
				{
					s_bVersionFailure = true;	//バージョンエラー
					s_bLoadVersion = false;		//ロード完了
					yield break;
				}
				//キャッシュチェック
				if( UnityEngine.Caching.IsVersionCached(sAssetName + CAssetBundleManager.sEXTENSION, iVrsion) == true )
				{
					s_DownloadNow ++;
				}
				else
				{
					yield return StartCoroutine(coLoadAssetBundle(sAssetName));
					//エラーだったら処理を抜ける
					if (s_bVersionFailure == true) yield break;
				}
			}			
		}




		//サウンド
		Ord.Client.Menu.CCLConnect.Instance.ConnectTutorialProgressUpdate(10);

		// No connect-error check follows this wait, unlike the other progress steps.
		while( Ord.Client.Menu.CCLConnect.Instance.IsOnline == true )
		{
			yield return null;
		}

		// Voice cues count as done without downloading when the saved language is not Japanese.
		foreach(string useSound in dicUseSound.Keys)
		{
			// 日本語端末は
			if(useSound.Contains("Cue_voice") && CLocalSaveData.m_SaveData.Other.UseLanguage != Ord.Client.eLANGUAGE.JAPANESE)
			{
				s_DownloadNow ++;
				continue;
			}

			// A sound is downloaded if there is no local info file, it has no local version, or
			// its file is missing. Otherwise it is downloaded only when the local and server
			// versions differ.
			if(bNoFile == true || dicSoundVer.ContainsKey( useSound ) == false || System.IO.File.Exists(sSoundDownloadPath + useSound) == false )
			{
				listDownloadSound.Add(useSound);
			}
			else
			{
				if(dicSoundVer[useSound] != dicNewSoundVer[useSound])
				{
					listDownloadSound.Add(useSound);
				}
				else
				{
					s_DownloadNow ++;
				}
			}

		}


		// Any previous install request is disposed before new downloads begin.
		if(InstallRequest != null)
		{
			InstallRequest.Dispose();
			InstallRequest = null;
		}


		foreach( string useSound in listDownloadSound)
		{
			sbSound.Length		= 0;
			// Sound URLs use the same sCHAR-stripped host root as the info files. Example: root
			// plus "sound/" plus "Cue_12.acb".
			sbSound.Append(CAssetBundleManager.sHOSTURL.Replace(CAssetBundleManager.sCHAR, string.Empty));
			sbSound.Append("sound/");
			sbSound.Append(useSound);

			string		downloadPath = sbSound.ToString();
			string		localPath = sSoundDownloadPath + useSound;

			// Downloads run one after another. The first failure stops the run, leaving the local
			// info file untouched, so those sounds are fetched again next time.
			yield return StartCoroutine(coSoundDownload(downloadPath, localPath));
			//エラーだったら処理を抜ける
			if (s_bVersionFailure == true)
			{
				s_bLoadVersion = false;		//ロード完了
				yield break;
			}
		}

		//ダウンロードが終わったら最新バージョンに更新
		foreach( string useSound in listDownloadSound)
		{
			// Local versions are raised to the server's only after every download has succeeded.
			if(dicSoundVer.ContainsKey( useSound ) == false)
			{
				dicSoundVer.Add(useSound, dicNewSoundVer[useSound]);
			}
			else
			{
				dicSoundVer[useSound] = dicNewSoundVer[useSound];
			}
		}

		//ファイルを上書き
		StreamWriter sw = new StreamWriter(sSoundInfoPath ,false );

		// The info file is rewritten, not appended. It keeps every known entry, including sounds
		// that are no longer in use.
		string	addStr = string.Empty;

		foreach( string useSound in dicSoundVer.Keys)
		{
			sbSound.Length		= 0;
			sbSound.Append(useSound);
			sbSound.Append(",");
			sbSound.Append(dicSoundVer[useSound].ToString());

			addStr = sbSound.ToString();
			sw.WriteLine(addStr);
		}


		// Flushes and closes the file before the final server step, so the next run reads complete
		// data.
		sw.Flush();
		sw.Close ();

		// Progress step 7 is sent last. Its success is what lets the run mark initialisation
		// complete.
		Ord.Client.Menu.CCLConnect.Instance.ConnectTutorialProgressUpdate(7);

		while( Ord.Client.Menu.CCLConnect.Instance.IsOnline == true )
		{
			yield return null;
		}

		if(Ord.Client.Menu.CCLConnect.Instance.m_bConnectError == true)
		{
			s_bVersionFailure = true;	//バージョンエラー
			s_bLoadVersion = false;		//ロード完了
			yield break;
		}

		// The run ends with s_bInitComp true, which releases CoAssetBundleSceneLoad's wait.
		s_bLoadVersion = false;
		s_bInitComp = true;
	}


	/// <summary>
	/// マスターデータを読み込み | 要改善項目 新規マスター追加で読み込み不具合
	/// </summary>
	public void MasterDataRead<T>( Ord.Common.OrdMaster<T> master, string dataName ) where  T : Ord.Common.IOrdMasterData, new()
	{
		// Queues the name before the coroutine starts, so the queue order matches the call order.
		listReadMasterName.Add(dataName);
		StartCoroutine(coMasterDataRead<T>(master, dataName));
	}

	private IEnumerator coMasterDataRead<T>( Ord.Common.OrdMaster<T> master, string dataName ) where  T : Ord.Common.IOrdMasterData, new()
	{
		while(listReadMasterName[0] != dataName) yield return null;

		// Waits until this name is at the front of the queue, then looks it up. A name not loaded
		// from the master bundles throws KeyNotFoundException.
		TextAsset csvText = s_dicMasterData[ dataName ];
		master.ReadMasterDataFromText(csvText.text);

		// Waiting for end of frame spreads parsing to one master per frame and delays leaving the
		// queue.
		yield return new WaitForEndOfFrame();

		// Removing the front entry lets the next queued read proceed. An empty queue ends
		// CoInitAssetBundle's wait.
		listReadMasterName.Remove(dataName);
		if( listReadMasterName.Count == 0 )
		{
			bReadMasterData = false;
		}

	}



	/// <summary>
	/// アセットバンドルからデータを読み込む
	/// </summary>
	public IEnumerator coLoadAssetBundle( string sAssetName, bool bMasterData = false)
	{
		//アセットバンドル名作成
		StringBuilder	sbAssetBundle = new StringBuilder();
		// The URL is the host plus the name. The extension is appended only after the version
		// lookup, which uses the bare name.
		sbAssetBundle.Append(CAssetBundleManager.sHOSTURL);
		sbAssetBundle.Append(sAssetName);


		// バージョン取得
		int version = CAssetBundleManager.GetAssetBundleVersion ( sAssetName );
		// A name missing from the version map stops everything as a failure.
		if (version == -1)
		{
			s_bVersionFailure = true;	//バージョンエラー
			s_bLoadVersion = false;		//ロード完了
			yield break;
		}


		sbAssetBundle.Append(CAssetBundleManager.sEXTENSION);


		// The common scene caching mark is applied before each cached download.
		CAssetBundleManager.CommonSceneCachingMark();
		// Download and cache the bundle at this version.
		using (WWW www = WWW.LoadFromCacheOrDownload(sbAssetBundle.ToString(), version))
		{
			while (!www.isDone && www.error == null) {
				s_fSubProgress = www.progress;
				yield return null;
			}

			if (www.error != null) {
				s_bVersionFailure = true;	//バージョンエラー
				s_bLoadVersion = false;		// ロード完了
				yield break;
			}

			// Every successful call counts exactly one step.
			s_fSubProgress = www.progress;
			//ダウンロード数( 到達数として使用 )
			s_DownloadNow ++;

			if( bMasterData == true )
			{
				// Loads every asset into m_aryMasterData before the bundle is released.
				m_aryMasterData = www.assetBundle.LoadAllAssets();
			}

			// Unload(false) frees the bundle while leaving loaded assets usable. The downloaded
			// copy stays in Unity's cache for later version checks.
			www.assetBundle.Unload(false);
		}
	}

	//音声のダウンロード
	private IEnumerator coSoundDownload(string downloadPath, string localPath)
	{
		// Refuses to write outside the sound folder. In that case, and on a request error, only
		// s_bVersionFailure is set, and the caller clears s_bLoadVersion.
		Debug.Log(downloadPath);
		if( IsInSoundDownloadFolder(localPath) == false )
		{
			s_bVersionFailure = true;
			yield break;
		}
		using (WWW www = new WWW(downloadPath))
		{
			while( !www.isDone && www.error == null)
			{
				s_fSubProgress = www.progress;
				yield return null;
			}
			// Sub-progress drops back to 0 after each file.
			s_fSubProgress = 0;

			if( www.error == null)
			{
				byte[] file_buf;
				file_buf = www.bytes;

				string out_path;
				out_path = localPath;// OUT先
				// WriteAllBytes replaces any existing file at this path.
				File.WriteAllBytes(out_path, file_buf);

				s_DownloadNow ++;
			}
			else
			{
				// A failed request leaves the old file and the step count unchanged.
				s_bVersionFailure = true;
				yield break;
			}
		}
	}

	//保存先がサウンドフォルダ内か確認
	private static bool IsInSoundDownloadFolder(string localPath)
	{
		// Both paths are made absolute so segments such as ".." are resolved before comparing.
		string basePath = Path.GetFullPath(sSoundDownloadPath);
		// A trailing separator is added so a sibling such as ".../sound2/x" cannot pass a prefix
		// test against ".../sound".
		if( basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) == false && basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()) == false )
		{
			basePath += Path.DirectorySeparatorChar;
		}
		string fullPath = Path.GetFullPath(localPath);
		// The path must be longer than the folder path, which rejects the folder itself. Example:
		// ".../sound/../a.txt" resolves outside the folder and returns false.
		return fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.Ordinal);
	}

}
