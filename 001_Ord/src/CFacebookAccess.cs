/*
 * Wraps the Facebook SDK for the game client: login with region selection, reading invite
 * requests, sending app requests, posting feed shares and Canvas payments. Each public entry point
 * starts a coroutine that makes one or more SDK calls in sequence. Before each call m_bRead is
 * set; the shared callback HandleResult stores the parsed response in m_dicJson and m_JsonObject
 * and clears m_bRead, while the coroutine polls once per frame. Callers watch m_bOperation,
 * m_bError and the cancel flags to learn when a request has finished and how. Only one request is
 * meant to be in flight, because all of them share these fields.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Common;
using Ord.Client.Common;
using Debug = UnityEngine.Debug;
using Facebook;
using Facebook.Unity;
using Ord.Client.Menu;

/// <summary>
/// Kept as a single persistent instance. Every coroutine shares its response fields, so overlapping
/// operations overwrite each other's results.
/// </summary>
public class CFacebookAccess : UnityEngine.MonoBehaviour
{
	//FB送信用テクスチャ名
	//通常時
	//GS_L（リソース名：gs_l）
	//RC_unit***_L（リソース名：rc_unit***_l	***はレアCJのモンスターID）
	//EX_S（リソース名：ex_s）
	//RK_1st_s（リソース名：rk_1st_s）
	//SC_L（リソース名：sc_l）
	//成就シェア画像（表記名：対象、リソース名）
	//実績系（実績獲得画像：rec_s）
	//レベルアップ（レベルアップ画像：lu_l）
	//小隊（小隊加入画像：co_s）
	//アイテム（アイテム画像：ri_s）

	const int FBFRIENDNUM = 5;

	const string SHAREURL = "https://apps.facebook.com/example_game";
	const string SHAREPICTURE = "http://cdn.example/fbshare/";

	/// <summary>
	/// The order of these values matters: both share methods pick title and text entries by (int)
	/// value + 2, so GAMESTART reads entry 2 and GROUP reads entry 10.
	/// </summary>
	public enum eFBSHARETYPE
	{
		GAMESTART,	//ゲームスタート
		RARECRAFT,	//レアクラフト入手
		EXHIT,		//EX攻撃でボスに大ダメージ
		BATTLERESULT,	//PVP結果
		QUESTCLEAR,	//クエストクリア
		ACHIEVEMENT,	//実績達成
		PRIZE,			//プレゼント
		LEVELUP,		//レベルアップ
		GROUP,			//小隊参加
	}

	/// <summary>
	/// Static guard set by the first Awake, so a second copy of the component destroys itself
	/// instead of replacing s_instance.
	/// </summary>
	public static bool m_bSemaphore = false;

	private static CFacebookAccess s_instance = null;

	/// <summary>
	/// Set together with m_bError when the login coroutine finds the user still not logged in after
	/// the login dialog.
	/// </summary>
	public bool m_bLoginCancel = false;

	/// <summary>
	/// Polled by callers. It is set at the start of each operation and cleared on completion or in
	/// HandleResult on failure.
	/// </summary>
	public bool m_bOperation = false;	//処理中or否
	public bool m_bError = false;
	public bool m_bCancel = false;

	/// <summary>
	/// Request-in-flight flag. It is set before each SDK call, cleared only by HandleResult, and
	/// spun on by every coroutine's wait loop.
	/// </summary>
	bool m_bRead = false;
	bool m_bInitComp = false;

	/// <summary>
	/// Last successful response, parsed by HandleResult. The invite code walks this object; the
	/// other methods read the dictionary.
	/// </summary>
	JSONObject	m_JsonObject = null;
	private Dictionary<string,object> m_dicJson = null;

	/// <summary>
	/// Request ids parsed from the app-link URL. CoFBInviteInfoDelete deletes them and then empties
	/// the list.
	/// </summary>
	List<string>	m_listRequestID = new List<string>();
	/// <summary>
	/// Maps the sender's user id to that sender's request id with the underscore and the current
	/// user id stripped. It holds at most five entries per check.
	/// </summary>
	public Dictionary<string,string> m_dicArrivalUser = new Dictionary<string, string>();

	/// <summary>
	/// Placeholder "debug" until login reads the profile name. It is always passed as argument {0}
	/// of the share text.
	/// </summary>
	private string m_sUserName;
	public string m_sBusinessToken;
	public eKpiRegion m_eUserKpi;
	/// <summary>
	/// Set by FBShareRareUnit and read later by both FBShare and CoFBShare to build the zero-padded
	/// image name.
	/// </summary>
	int m_iUnitID;

	public GameObject m_oShare;
	UITexture m_texS;
	UITexture m_texL;
	UILabel m_lShareTitle;

	private eFBSHARETYPE m_eFBShareType;
	/// <summary>
	/// Holds the share type and arguments between FBShare (the panel is shown) and Share (the user
	/// confirmed).
	/// </summary>
	private object[] m_param;

	public static CFacebookAccess Instance
	{
		get{ return s_instance; }
	}

	public static bool IsLoggedIn
	{
		get{ return FB.IsLoggedIn; }
	}

	// Use this for initialization
	void Awake()
	{
		if (m_bSemaphore == true)
		{
			// Removes only this component from a duplicate object, leaving the first instance and
			// its static reference untouched.
			GameObject.Destroy( GetComponent<CFacebookAccess>() );
			return;
		}
		m_bSemaphore = true;
		s_instance = this;
	    
        // Keeps the object across scene loads, so coroutines and stored login data survive scene
        // changes.
        DontDestroyOnLoad(this);

		m_sUserName = "debug";
		m_sBusinessToken = string.Empty;
		
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void FBLogin()
	{
		StartCoroutine( CoFBLogin() );
	}

	/// <summary>
	/// Order: initialise the SDK if needed, log in with read permissions, then fetch the profile
	/// fields and choose a server region from the locale.
	/// </summary>
	private IEnumerator CoFBLogin()
	{
		m_bOperation = true;
		m_bInitComp = false;
		m_bError = false;
		m_bLoginCancel = false;
		if(!FB.IsInitialized)
		{
			// OnInitComplete sets m_bInitComp, which the loop below waits on. If the SDK was
			// already initialised, the wait is skipped.
			FB.Init(OnInitComplete);
		}
		else
		{
			m_bInitComp = true;
		}

		while(m_bInitComp == false)
		{
			yield return 0;
		}

		m_bRead = true;
		List<string> PermissionList = new List<string>();
		PermissionList.Add("public_profile");
		PermissionList.Add("email");
		PermissionList.Add("user_friends");
		// HandleResult clears m_bRead when the dialog returns, whether it succeeded, failed or was
		// cancelled.
		Facebook.Unity.FB.LogInWithReadPermissions(PermissionList, HandleResult);
		
		while( m_bRead  == true)
		{
			yield return 0;
		}

		//ログインに失敗/キャンセルされた場合は抜ける。
		if(FB.IsLoggedIn == false)
		{
			m_bError = true;
			m_bLoginCancel = true;
			m_bOperation = false;
			yield break;
		}

		// FBAPI sets m_bRead itself, so the loop below waits for this profile request too.
		FBAPI("me?fields=id,name,locale,token_for_business",Facebook.Unity.HttpMethod.GET);

		while( m_bRead  == true)
		{
			yield return 0;
		}
		if(m_bError == true)
		{
			m_bOperation = false;
			yield break;
		}
		// The me request must return name, token_for_business and locale; a missing key leaves
		// these lookups throwing.
		m_sUserName = m_dicJson["name"].ToString();
		m_sBusinessToken = m_dicJson["token_for_business"].ToString();
		// Locale picks both the web API region and the KPI region. For example, "pt_BR" switches
		// to the Portuguese API and region PT, while any locale not listed, such as "en_US", falls
		// through to EN.
		switch(m_dicJson["locale"].ToString() )
		{
			case "be_BY":
			case "et_EE":
			case "lv_LV":
			case "lt_LT":
			case "ro_RO":
			case "ru_RU":
			case "uk_UA":
				CWebAPIAccess.Instance.ChangeAPIRu();
				m_eUserKpi = eKpiRegion.RU;
				break;
			//ブラジル・ポルトガル圏（ポルトガル語）
			case "pt_BR":
			case "pt_PT":
				CWebAPIAccess.Instance.ChangeAPIPt();
				m_eUserKpi = eKpiRegion.PT;
				break;
			//スペイン最小圏（スペイン語）
			case "ca_ES":
			case "es_ES":
			case "es_LA":
			case "es_CL":
			case "es_CO":
			case "es_MX":
			case "es_VE":
				CWebAPIAccess.Instance.ChangeAPIEs();
				m_eUserKpi = eKpiRegion.ES;
				break;
			//タイ(タイ語）
			case "th_TH":
				CWebAPIAccess.Instance.ChangeAPITh();
				m_eUserKpi = eKpiRegion.TH;
				break;
			//韓国語
			case "ko_KR":
				CWebAPIAccess.Instance.ChangeAPIKr();
				m_eUserKpi = eKpiRegion.KR;
				break;
			//ドイツ語
			case "sk_SK":
			case "de_DE":
				CWebAPIAccess.Instance.ChangeAPIDe();
				m_eUserKpi = eKpiRegion.DE;
				break;
			//フランス圏（フランス語）
			case "af_ZA":
			case "fr_CA":
			case "fr_FR":
				CWebAPIAccess.Instance.ChangeAPIFr();
				m_eUserKpi = eKpiRegion.FR;
				break;
			//日本
			case "ja_JP":
			case "ja_KS":
				CWebAPIAccess.Instance.ChangeAPIJa();
				m_eUserKpi = eKpiRegion.JA;
				break;
			//台湾
			case "zh_TW":
			case "zh_HK":
			case "zh_CN":
				CWebAPIAccess.Instance.ChangeAPITw();
				m_eUserKpi = eKpiRegion.TW;
				break;
			default:
				CWebAPIAccess.Instance.ChangeAPIEn();
				m_eUserKpi = eKpiRegion.EN;
				break;
		}
		m_bOperation = false;		
	}

	public void FBCheckInvite()
	{
		StartCoroutine( CoFBCheckInvite() );
	}
	/// <summary>
	/// Reads the deep link the app was opened with. If it carries request_ids, the user's app
	/// requests are fetched and invite senders newer than a configured cutoff time are collected
	/// into m_dicArrivalUser.
	/// </summary>
	private IEnumerator CoFBCheckInvite()
	{
		m_bOperation = true;
		m_bError = false;
		m_bRead = true;
		FB.GetAppLink(HandleResult);
		while( m_bRead  == true)
		{
			yield return 0;
		}
		// No url key means the app was not opened from a request, so stale request ids are
		// dropped.
		if(m_dicJson.ContainsKey("url") == false)
		{
			m_listRequestID.Clear();
			m_bOperation = false;
			yield break;
		}
		string sWork1 = m_dicJson["url"].ToString();
		// Cuts the query down to the request_ids value. For example
		// "...?request_ids=111%2C222&ref=x" becomes "111,222", since the URL-encoded comma %2C is
		// decoded.
		int iWork1 = sWork1.IndexOf("request_ids");
		if(iWork1 != -1)
		{
			sWork1 = sWork1.Remove(0,iWork1);
			iWork1 = sWork1.IndexOf("&");
			if(iWork1 == -1)
			{
				sWork1 = sWork1.Replace("request_ids=",string.Empty).Replace("%2C",",");
			}
			else
			{
				sWork1 = sWork1.Remove(iWork1).Replace("request_ids=",string.Empty).Replace("%2C",",");
			}

			Dictionary<string,string> dicRequestUser = new Dictionary<string, string>();
			string sWork2 = string.Empty;
			// Splits on commas. "111,222" yields "111" and "222", and the final id is added after
			// the loop.
			foreach(char c in sWork1.ToCharArray())
			{
				if(c == ',')
				{
					m_listRequestID.Add(sWork2);
					sWork2 = string.Empty;
				}
				else
				{
					sWork2 += c;
				}
			}
			m_listRequestID.Add(sWork2);

			//UTCに変換する
			string sBossTime = "20160204-101010";
			// The cutoff time string comes from the version info under key "JA" when present, in
			// the form yyyyMMdd-HHmmss.
			if(CStartUp_AssetBundle.s_cVerAdreInfo != null && CStartUp_AssetBundle.s_cVerAdreInfo.DSt.ContainsKey("JA") == true)
			{
				sBossTime = CStartUp_AssetBundle.s_cVerAdreInfo.DSt["JA"];
			}
			sBossTime = sBossTime.Replace("-",string.Empty);
			int[] iBossTime = new int[6];
			iBossTime[0] = int.Parse(sBossTime.Substring(0,4));
			iBossTime[1] = int.Parse(sBossTime.Substring(4,2));
			iBossTime[2] = int.Parse(sBossTime.Substring(6,2));
			iBossTime[3] = int.Parse(sBossTime.Substring(8,2));
			iBossTime[4] = int.Parse(sBossTime.Substring(10,2));
			iBossTime[5] = int.Parse(sBossTime.Substring(12,2));

			// Subtracts nine hours to shift the cutoff onto the clock used by created_time. An
			// hour of 05 becomes -4, which turns into 20 with the day decremented. Day 0 moves to
			// the previous month's last day, and month 0 wraps to 12 of the previous year.
			iBossTime[3] = iBossTime[3] - 9;
			if(iBossTime[3] < 0)
			{
				iBossTime[3] = (24+iBossTime[3]);
				iBossTime[2]--;
				if(iBossTime[2] == 0)
				{
					iBossTime[1]--;
					if(iBossTime[1] == 0)
					{
						iBossTime[1] = 12;
						iBossTime[0]--;
					}
					int iyear = DateTime.DaysInMonth(iBossTime[0],iBossTime[1]);
					DateTime LastDayMonth = new DateTime(iBossTime[0],iBossTime[1],iyear);
					iBossTime[2] = LastDayMonth.Day;
				}
			}

			// Packs the six parts into one yyyyMMddHHmmss number so it can be compared directly
			// with request times. For example, the parts (Y, 1, 2, 3, 4, 5) give Y followed by
			// 0102030405.
			long lBossTime = iBossTime[0];
			for(int i = 1; i < 6; i++)
			{
				lBossTime *= 100;
				lBossTime += iBossTime[i];
			}


			bool bEnd = false;
			bool bNoInvite = false;
			FBAPI("me/apprequests?access_token=" + AccessToken.CurrentAccessToken.TokenString,HttpMethod.GET);
			while( m_bRead  == true)
			{
				yield return 0;
			}

			// list[0] is read only when the data list is non-empty.
			if(m_JsonObject.GetField("data").list != null && m_JsonObject.GetField("data").list.Count > 0 && m_JsonObject.GetField("data").list[0].GetField("application") != null)
			{
				do
				{
					foreach(JSONObject json in m_JsonObject.GetField("data").list)
					{
						// Counts only requests from this app whose data string contains "invite".
						if(json.GetField("application").GetField("id").str == FB.AppId && json.GetField("data") != null && json.GetField("data").str.Contains("invite") == true)
						{
							// created_time in the form YYYY-MM-DDTHH:MM:SS+0000 loses its
							// separators and offset, becoming the same 14-digit form as lBossTime.
							sWork1 = json.GetField("created_time").str.Replace("-",string.Empty).Replace("T",string.Empty).Replace(":",string.Empty);
							iWork1 = sWork1.IndexOf("+");
							if(iWork1 != -1)
							{
								sWork1 = sWork1.Remove(iWork1);
							}

							//送られてきたリクエストが、BOSS発表時間以降だったら、その発表時間より前を最後にチェックを終了する。
							long lRequestTime = long.Parse(sWork1);
							if(lBossTime <= lRequestTime)
							{
								sWork1 = json.GetField("from").GetField("id").str;
								// Removing before re-adding leaves one entry per sender, holding
								// the request id last seen in the scan.
								if(dicRequestUser.ContainsKey(sWork1) == true)
								{
									dicRequestUser.Remove(sWork1);
								}
								dicRequestUser[sWork1] = json.GetField("id").str;
							}
							else
							{
								bNoInvite = true;
								bEnd = true;
								break;
							}
						}
					}

					// Follows paging.next until no further page exists or an invite older than the
					// cutoff ends the scan.
					if(m_JsonObject.GetField("paging").GetField("next") != null)
					{
						FBAPI(m_JsonObject.GetField("paging").GetField("next").str,HttpMethod.GET);
						while( m_bRead  == true)
						{
							yield return 0;
						}
					}
					else
					{
						bEnd = true;
					}
				}while(bEnd == false);

				// When an older invite was found, m_dicArrivalUser is left unchanged for this
				// check.
				if(bNoInvite == false)
				{
					//招待したIDの取得。
					List<string> listUserID = new List<string>();
					foreach(string s in dicRequestUser.Keys)
					{
						listUserID.Add(s);
					}
		
					List<string> listArrivalUserID = new List<string>();
					// Copies the senders in reverse enumeration order and keeps only the first
					// five.
					for(int i = listUserID.Count-1; i >= 0; i--)
					{
						listArrivalUserID.Add(listUserID[i]);
					}
					if(listArrivalUserID.Count >= 5)
					{
						listArrivalUserID.RemoveRange(5,listArrivalUserID.Count-5);
					}
					foreach(string s in listArrivalUserID)
					{
						// Request ids look like "<request>_<user>". For example, "123_456" with
						// current user 456 is stored as "123".
						m_dicArrivalUser[s] = dicRequestUser[s].Replace("_",string.Empty).Replace(AccessToken.CurrentAccessToken.UserId,string.Empty);
					}
				}
			}
			else
			{
				m_dicArrivalUser.Clear();
				m_listRequestID.Clear();
			}
		}
		m_bOperation = false;
	}

	public void FBInviteInfoDelete()
	{
		StartCoroutine( CoFBInviteInfoDelete() );
	}
	private IEnumerator CoFBInviteInfoDelete()
	{
		m_bOperation = true;
		m_bError = false;
		// Each delete targets "<request id>_<current user id>" with the access token as a query
		// parameter.
		string sBilder = "_" + AccessToken.CurrentAccessToken.UserId + "?access_token=" + AccessToken.CurrentAccessToken.TokenString;
		foreach(string s in m_listRequestID)
		{
			// The requests are sent one after another, each waiting for HandleResult before the
			// next delete.
			FBAPI(s + sBilder,Facebook.Unity.HttpMethod.DELETE);
			while( m_bRead  == true)
			{
				yield return 0;
			}
		}
		m_listRequestID.Clear();
		m_bOperation = false;
	}

	public void FBInviteWindow()
	{
		if(m_bRead == true)
		{
			//アクセス中は抜ける
			return;
		}
		if(FB.IsLoggedIn == false)
		{
			//FBにログインしてないと抜ける
			return;
		}
		StartCoroutine( CoFBInviteWindow() );
	}
	/// <summary>
	/// Blocks screen input with the cover collider, refreshes the login, then opens the invite
	/// dialog. Support account ids are excluded from the dialog and "invite" is used as the request
	/// data, which CoFBCheckInvite looks for.
	/// </summary>
	private IEnumerator CoFBInviteWindow()
	{
		CUIScreenCoverCollider.Instance.Enable = true;
		m_bOperation = true;
		m_bError = false;
		string title = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, 11 );
		string[] excludeIDs = Ord.Client.Menu.CCLConnect.Listener.SupportList.list_fb_id;
		m_bRead = true;

		FacebookDelegate<ILoginResult> fuga = HandleResult;
		// Null permissions re-run login before the request dialog. Its result only clears m_bRead.
		FB.LogInWithReadPermissions(null, fuga);
		while( m_bRead  == true)
		{
			yield return 0;
		}

		m_bRead = true;
		FB.AppRequest(
			"GODGAMES",
			null,
			null,
			excludeIDs,
			null,
			"invite",
			title,
			HandleResult
		);
		while( m_bRead  == true)
		{
			yield return 0;
		}
		CUIScreenCoverCollider.Instance.Enable = false;
		m_bOperation = false;
	}
	
	/// <summary>
	/// Skipped while another request is in flight, when not logged in, or when the player turned
	/// off Facebook requests in options.
	/// </summary>
	public void FBRequestSend(string fb_id)
	{
		if(m_bRead == true)
		{
			//アクセス中は抜ける
			return;
		}
		if(FB.IsLoggedIn == false || CLocalSaveData.m_SaveData.Option.FBRequest == false)
		{
			//FBにログインしてないと抜ける
			return;
		}
		List<string> listFBID = new List<string>();
		listFBID.Add(fb_id);
		StartCoroutine( CoFbRequestSend(listFBID) );
	}
	
	public void FBRequestSend(string[] fb_ids)
	{
		if(m_bRead == true)
		{
			//アクセス中は抜ける
			return;
		}
		if(FB.IsLoggedIn == false || CLocalSaveData.m_SaveData.Option.FBRequest == false)
		{
			//FBにログインしてないと抜ける
			return;
		}
		List<string> listFBID = new List<string>();
		listFBID.AddRange(fb_ids);
		StartCoroutine( CoFbRequestSend(listFBID) );
	}
	
	/// <summary>
	/// Same flow as the invite window, but sent directly to the given ids with data "request" and
	/// no exclusion list.
	/// </summary>
	private IEnumerator CoFbRequestSend(List<string> listFBID)
	{
		CUIScreenCoverCollider.Instance.Enable = true;
		m_bOperation = true;
		m_bError = false;
		
		m_bRead = true;
		FacebookDelegate<ILoginResult> fuga = HandleResult;
		FB.LogInWithReadPermissions(null, fuga);
		while( m_bRead  == true)
		{
			yield return 0;
		}

		m_bRead = true;
		string title = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, 11 );
		FB.AppRequest(
			"GODGAMES",
			listFBID,
			null,
			null,
			null,
			"request",
			title,
			HandleResult
		);
		while( m_bRead  == true)
		{
			yield return 0;
		}
		CUIScreenCoverCollider.Instance.Enable = false;
		m_bOperation = false;
	}
	
	//バトルランキング
	public void FBShareBattleRanking(int point)
	{
		FBShare( eFBSHARETYPE.BATTLERESULT, point.ToString() );
	}
	
	//獲得実績
	public void FBShareAchievement(string[] achivementName)
	{
		string sWork = string.Empty;
		if(achivementName == null || achivementName.Length == 0)
		{
			return;
		}
		for(int i = 0;i < achivementName.Length; i++)
		{
			if(i != 0)
			{
				sWork += ",";
			}
			sWork += achivementName[i];
		}
		FBShare( eFBSHARETYPE.ACHIEVEMENT, sWork );
	}

	//獲得プレゼント
	public void FBSharePrize(string[] prizeName)
	{
		// Same joining as the achievement share. A zero-length array produces an empty argument.
		string sWork = string.Empty;
		for(int i = 0;i < prizeName.Length; i++)
		{
			if(i != 0)
			{
				sWork += ",";
			}
			sWork += prizeName[i];
		}
		FBShare( eFBSHARETYPE.PRIZE, sWork );
	}

	//レベルアップ
	public void FBShareGodLevel(int level)
	{
		FBShare( eFBSHARETYPE.LEVELUP, level.ToString() );
	}
	
	//小隊参加
	public void FBShareGroup(string group_id)
	{
		FBShare( eFBSHARETYPE.GROUP, group_id );
	}
	
	//レアCJ獲得
	public void FBShareRareUnit(int unit_id,string unitName)
	{
		m_iUnitID = unit_id;
		FBShare( eFBSHARETYPE.RARECRAFT, unitName);
	}
	
	/// <summary>
	/// Shows the confirmation panel for a share. No post happens until the panel's Share button
	/// calls Share, while Cancel clears m_bOperation. When not logged in, or when sharing is turned
	/// off in options, the method just clears m_bOperation.
	/// </summary>
	public void FBShare(eFBSHARETYPE eShareType,params object[] param)
	{
		m_bOperation = true;
		if(FB.IsLoggedIn == false || CLocalSaveData.m_SaveData.Option.FBShare == false)
		{
			m_bOperation = false;
			return;
		}
		
		// The panel is looked up and wired once. Later calls reuse the cached panel, textures and
		// label.
		if(m_oShare == null)
		{
			m_oShare = CMenuMan.Instance.GetGUIParts("SharePartsPanel").transform.FindChild("FacebookShare").gameObject;
			m_oShare.SetActive(true);
			Transform ThisTransForm = m_oShare.transform;
			ThisTransForm.localPosition = new Vector3(0.0f,0.0f,-300.0f);
			ThisTransForm.FindChild("UI_FacebookShareWindow").gameObject.SetActive(true);
			UIPanel ThisPanel = ThisTransForm.FindChild("UI_FacebookShareWindow").GetComponent<UIPanel>();
			ThisPanel.sortingOrder = 3;

			// Buttons are bound by method name, so renaming Share or Cancel breaks the panel
			// silently.
			EventDelegate Event1 = new EventDelegate (this, "Share");
			ThisTransForm.FindChild("UI_FacebookShareWindow/Share").GetComponent<UIButton>().onClick.Add(Event1);
			EventDelegate Event2 = new EventDelegate (this, "Cancel");
			ThisTransForm.FindChild("UI_FacebookShareWindow/Cancel").GetComponent<UIButton>().onClick.Add(Event2);
			m_texS = ThisTransForm.FindChild("UI_FacebookShareWindow/TextureS").GetComponent<UITexture>();
			m_texL = ThisTransForm.FindChild("UI_FacebookShareWindow/TextureL").GetComponent<UITexture>();
			m_lShareTitle = ThisTransForm.FindChild("UI_FacebookShareWindow/Title").GetComponent<UILabel>();
		}

		string sWork = string.Empty;
		string sWork2 = string.Empty;
		bool bWork = true;
		switch(eShareType)
		{
			case eFBSHARETYPE.GAMESTART:
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sWork2 = "gs";
				sWork = "l";
				break;
			case eFBSHARETYPE.RARECRAFT:
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				// Pads the unit id to at least three digits, so unit 7 gives asset "rc_unit007_l"
				// and unit 1234 stays "rc_unit1234_l".
				for(int i = m_iUnitID.ToString().Length; i < 3; i++)
				{
					sWork += "0";
				}
				sWork += m_iUnitID.ToString();
				
				sWork2 = "rc_unit" + sWork;
				sWork = "l";
				break;
			case eFBSHARETYPE.EXHIT:			//EX攻撃でボスに大ダメージ
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sWork2 = "ex";
				sWork = "s";
				bWork = false;
				break;
			case eFBSHARETYPE.BATTLERESULT:		//PVP結果
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sWork2 = "rk_1st";
				sWork = "s";
				bWork = false;
				break;
			case eFBSHARETYPE.QUESTCLEAR:	//クエストクリア
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sWork2 = "sc";
				sWork = "l";
				break;
			case eFBSHARETYPE.ACHIEVEMENT:
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sWork2 = "rec";
				sWork = "s";
				bWork = false;
				break;
			case eFBSHARETYPE.PRIZE:
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sWork2 = "ri";
				sWork = "s";
				bWork = false;
				break;
			case eFBSHARETYPE.LEVELUP:
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sWork2 = "lu";
				sWork = "l";
				break;
			case eFBSHARETYPE.GROUP:
				m_lShareTitle.text = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sWork2 = "co";
				sWork = "s";
				bWork = false;
				break;
		}
		// bWork chooses the large texture slot. The s-sized images clear it and show TextureS
		// instead.
		m_texL.gameObject.SetActive(bWork);
		m_texS.gameObject.SetActive(!bWork);

		m_texS.mainTexture = null;
		m_texL.mainTexture = null;
		if(bWork == true)
		{
			sWork2 += "_" + sWork;
			// Asset name and bundle name are the same. The returned value is assigned now, and
			// GetTexL is passed as the callback that assigns the texture again.
			m_texL.mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(sWork2,sWork2,GetTexL);
		}
		else
		{
			sWork2 += "_" + sWork;
			m_texS.mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(sWork2,sWork2,GetTexS);
		}

		// Restarts every tween under the panel, including inactive ones, so the open animation
		// replays on each share.
		UITweener[] oTween = m_oShare.GetComponentsInChildren<UITweener>(true);
		for(int i = 0; i < oTween.Length; i++)
		{
			oTween[i].ResetToBeginning();
			oTween[i].PlayForward();
		}
		m_oShare.SetActive(true);
		m_param = param;
		m_eFBShareType = eShareType;
	}

	public void GetTexS(object obj)
	{
		m_texS.mainTexture = (Texture)obj;
	}
	public void GetTexL(object obj)
	{
		m_texL.mainTexture = (Texture)obj;
	}
	public void Cancel()
	{
		m_bOperation = false;
		m_oShare.SetActive(false);
	}
	public void Share()
	{
		StartCoroutine( CoFBShare(m_eFBShareType,m_param) );
		m_oShare.SetActive(false);
	}

	/// <summary>
	/// Builds the localized title and text, then gets publish permission and posts to the feed.
	/// String.Format receives the user name as {0} followed by the caller's arguments; for example
	/// LEVELUP with level 12 gives {0}=name and {1}="12".
	/// </summary>
	private IEnumerator CoFBShare(eFBSHARETYPE eShareType,params object[] param)
	{
		m_bError = false;
		CUIScreenCoverCollider.Instance.Enable = true;

		string sTitle = string.Empty;
		string sText = string.Empty;
		string sPic = string.Empty;
		List<object> listparam = new List<object>();
		listparam.Add(m_sUserName);
		if(param.Length > 0)
		{
			foreach(object o1 in param)
			{
				listparam.Add(o1);
			}
		}
		switch(eShareType)
		{
			case eFBSHARETYPE.GAMESTART:			//ゲームスタート
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				sPic = SHAREPICTURE + "GS_L.png";
				break;
			case eFBSHARETYPE.RARECRAFT:			//レアクラフト入手
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				string sWork = string.Empty;
				for(int i = m_iUnitID.ToString().Length; i < 3; i++)
				{
					sWork += "0";
				}
				sWork += m_iUnitID.ToString();
				sPic = SHAREPICTURE + "RC_unit" + sWork + "_L.png";
				break;
			case eFBSHARETYPE.EXHIT:			//EX攻撃でボスに大ダメージ
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				sPic = SHAREPICTURE + "EX_S.png";
				break;
			case eFBSHARETYPE.BATTLERESULT:		//PVP結果
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				sPic = SHAREPICTURE + "RK_1st_S.png";
				break;
			case eFBSHARETYPE.QUESTCLEAR:	//クエストクリア
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				sPic = SHAREPICTURE + "SC_L.png";
				break;
			case eFBSHARETYPE.ACHIEVEMENT:	//実績達成
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				sPic = SHAREPICTURE + "Rec_S.png";
				break;
			case eFBSHARETYPE.PRIZE:			//プレゼント
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				sPic = SHAREPICTURE + "RI_S.png";
				break;
			case eFBSHARETYPE.LEVELUP:		//レベルアップ
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				sPic = SHAREPICTURE + "LU_L.png";
				break;
			case eFBSHARETYPE.GROUP:			//小隊参加
				sTitle = TextManager.Instance.GetText( eTEXT.FB_SHARE_TITLE, (int)eShareType + 2 );
				sText = string.Format(TextManager.Instance.GetText( eTEXT.FB_SHARE_TEXT, (int)eShareType + 2), listparam.ToArray() );
				sPic = SHAREPICTURE + "CO_S.png";
				break;
		}

		m_bRead = true;
		List<string> PermissionList = new List<string>();
		PermissionList.Add("publish_actions");
		FB.LogInWithPublishPermissions(PermissionList, HandleResult);
		while( m_bRead  == true)
		{
			yield return 0;
		}

		m_bRead = true;
		// Title, text and picture URL are concatenated into the query string as they are.
		string api = "me/feed?caption=GODGAMES&name=" + sTitle + "&description=" + sText + "&link=" + SHAREURL + "&picture=" + sPic;
		FBAPI(api,Facebook.Unity.HttpMethod.POST);
		// m_bOperation is cleared and the input cover removed without waiting for the post's
		// response. The final loop then waits for HandleResult to clear m_bRead.
		m_bOperation = false;
		yield return new WaitForSeconds(0.2f);
		CUIScreenCoverCollider.Instance.Enable = false;
		while( m_bRead  == true)
		{
			yield return 0;
		}
	}
	//******************************************************************
	//基本APIアクセス
	//******************************************************************
	public void FBPay(string payProduct, string requestID)
	{
		StartCoroutine(CoFBPay(payProduct,requestID));
	}
	/// <summary>
	/// Opens the Canvas purchase dialog for one unit of payProduct, with requestID passed in the
	/// SDK's request-id slot.
	/// </summary>
	private IEnumerator CoFBPay(string payProduct,string requestID)
	{
	    //発行
		m_bError = false;
		m_bCancel = false;
		m_bOperation = true;
		m_bRead = true;
		string sWork = requestID;
		FB.Canvas.Pay( payProduct,"purchaseitem", 1, null, null, sWork, null, null, delegate(IPayResult result) {HandleResult(result);});

		while( m_bRead  == true)
		{
			yield return 0;
		}

		if(m_bError == true)
		{
			m_bOperation = false;
			yield break;
		}

		//キャンセルされた場合のエラーステイタス。
		if(m_dicJson.ContainsKey("error_code" ) == true)
		{
			Debug.Log(m_dicJson["error_code" ]);
			// This error code is treated as the user cancelling: m_bCancel is set and no payment
			// data is saved.
			if(m_dicJson["error_code" ].ToString() == "1383010")
			{
				Debug.Log("キャンセルされました！");
				m_bOperation = false;
				m_bCancel = true;
				yield break;
			}
		}

		// The signed request and payment id are written to local save data for later use.
		if(m_dicJson.ContainsKey("signed_request" ) == true)
		{
			CLocalSaveData.m_SaveData.Other.FBProductSignedID = m_dicJson["signed_request"].ToString();
		}
		if(m_dicJson.ContainsKey("payment_id" ) == true)
		{
			CLocalSaveData.m_SaveData.Other.FBProductID = m_dicJson["payment_id"].ToString();
		}
		m_bOperation = false;
	}

	/// <summary>
	/// Every Graph call goes through here, so setting m_bRead keeps the shared wait loops working.
	/// </summary>
	private void FBAPI(string api,Facebook.Unity.HttpMethod httpmethod)
	{
		m_bRead = true;
		FB.API(api,httpmethod, HandleResult);
	}

	private void OnInitComplete()
	{
		m_bInitComp = true;
	}
	
	/// <summary>
	/// Shared callback for init-free SDK results: errors, cancels and empty bodies set m_bError and
	/// clear m_bOperation. A body is parsed into both m_dicJson and m_JsonObject.
	/// </summary>
	protected void HandleResult(IResult Result)
	{
		if (string.IsNullOrEmpty(Result.Error) == false)
		{
			Debug.Log("Error Response: " + Result.Error);
			m_bError = true;
			m_bOperation = false;
		}
		else if (Result.Cancelled)
		{
			Debug.Log("cancelled Response: " + Result.Error);
			m_bError = true;
			m_bOperation = false;
		}
		else if (!string.IsNullOrEmpty(Result.RawResult))
		{
			m_dicJson = Facebook.MiniJSON.Json.Deserialize(Result.RawResult) as Dictionary<string,object>;
			// The JSONObject copy is parsed from the text with all spaces removed, including any
			// inside string values.
			m_JsonObject = new JSONObject(Result.RawResult.Replace(" ",string.Empty));
		}
		else
		{
			Debug.Log("Empty Response");
			m_bError = true;
			m_bOperation = false;
		}
		// Cleared on every path, so waiting coroutines always resume, even after a failure.
		m_bRead = false;
	}
}
