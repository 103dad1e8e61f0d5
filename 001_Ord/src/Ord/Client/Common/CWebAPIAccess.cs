using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Common
{
	/// <summary>
	/// Client of the shop's web API. Each call posts a form to {domain}{call name} and reads a JSON
	/// reply whose keys are the names of the fields it fills. The domain is a setting chosen by the
	/// ChangeAPI* calls. The server decides every purchase; store payments (GP) go through
	/// CInAppPurchaseing first and count only once the store reports them paid.
	/// </summary>
	public class CWebAPIAccess : MonoBehaviour
	{
		#region 型
		public enum eWEBAPIRESULT
		{
			OK,
			ERROR,
			MAINTENANCE,
		}

		/// <summary>
		/// Result of a purchase.
		/// </summary>
		public enum ePURCHASERESULT
		{
			SUCCESS,
			NOT_ENOUGH_MONEY,
			OVER_LIMIT,
			NOT_SALES,
			MISSMATCH,
			NOT_REATRIEVED,
			APIERROR,
		}

		public enum eGACHA_TYPE
		{
			NORMAL,
			TICKET,
		}

		public enum eGACHAAPIERROR
		{
			OK,
			APIERROR,
		}

		/// <summary>
		/// Products sold one by one: product IDs, prices (GP) and amounts.
		/// </summary>
		public class CSingleItem
		{
			public int arkBerryProductID;
			public int arkBerryPrice;
			public int arkBerryStack;
			public int arkBerryBoostProductID;
			public int arkBerryBoostPrice;
			public int inventoryProductID;
			public int inventoryPrice;
			public int inventoryStack;
			public int troopsProductID;
			public int troopsPrice;
			public int tank33ProductID;
			public int tank33Price;
			public int tank66ProductID;
			public int tank66Price;
			public int tank100ProductID;
			public int tank100Price;
			public int energyBottleSProductID;
			public int energyBottleSPrice;
			public int energyBottleSOnceDayProductID;
			public int energyBottleSOnceDayPrice;
			public int energyBottleSOnceDayGameID;
			public int energyBottleMProductID;
			public int energyBottleMPrice;
			public int energyBottleLProductID;
			public int energyBottleLPrice;
			public int energyBottleXLProductID;
			public int energyBottleXLPrice;
			public int premiumGachaSingleProductID;
			public int premiumGachaSinglePrice;
			public int premiumGachaContinuousProductID;
			public int premiumGachaContinuousPrice;
			public int eventPointBoost1MasterID;
			public int eventPointBoost1ProductID;
			public int eventPointBoost1Price;
			public int eventPointBoost2MasterID;
			public int eventPointBoost2ProductID;
			public int eventPointBoost2Price;
			public int eventPointBoost3MasterID;
			public int eventPointBoost3ProductID;
			public int eventPointBoost3Price;
			public int eventPointBoost4MasterID;
			public int eventPointBoost4ProductID;
			public int eventPointBoost4Price;
			public COpenQuestItem openQuestItem = new COpenQuestItem();
			public CGrowthChangeItem growthChangeItem = new CGrowthChangeItem();
		}

		/// <summary>
		/// Items that open a quest, by quest ID.
		/// </summary>
		public class COpenQuestItem
		{
			public class COpenQuestItemInfo
			{
				public int productID;
				public int price;
			}

			public Dictionary<int, COpenQuestItemInfo> m_dicOpenQuestItem = new Dictionary<int, COpenQuestItemInfo>();
		}

		/// <summary>
		/// Items that change a growth potential, by potential level.
		/// </summary>
		public class CGrowthChangeItem
		{
			public class CGrowthChangeItemInfo
			{
				public int ProductId;
				public int Price;
			}

			public Dictionary<int, CGrowthChangeItemInfo> m_dicGrowthChangeItem = new Dictionary<int, CGrowthChangeItemInfo>();

			/// <summary>
			/// The item for the level, or null when none is sold.
			/// </summary>
			public CGrowthChangeItemInfo GetGrowthItemInfo(int iLevel)
			{
				CGrowthChangeItemInfo cInfo;
				m_dicGrowthChangeItem.TryGetValue(iLevel, out cInfo);
				return cInfo;
			}
		}

		public class CEmotionData
		{
			public int productID;
			public int price;
			public int emotionID;
			public int limit;
		}

		public class CItemData
		{
			public int productID;
			public int price;
			public int gameCategory;
			public int gameID;
			public int stack;
		}

		/// <summary>
		/// One content of a pack: type is an eREWARD_CATEGORY.
		/// </summary>
		public class CPackDetail
		{
			public int type;
			public int game_id;
			public int stack;
			public int rare;
		}

		/// <summary>
		/// One way to draw a gacha: how many units, and its price.
		/// </summary>
		public class CGachaSetData
		{
			public int gachaSetID;
			public int gachaStack;
			public int price;
			public int discount_price;
			public int useTicketNum;
		}

		/// <summary>
		/// A pack or gacha of the store.
		/// </summary>
		public class CPackData
		{
			public int productID;
			public bool bGacha;
			public string category;
			public string name;
			public string explain;
			public string imageURL;
			public int price;
			public int discount_price;
			public bool newflg;
			public int limitstack;
			public int purchaseNum;
			public List<CPackDetail> listDetails = new List<CPackDetail>();
			public CGachaSetData[] aryGachaSet = new CGachaSetData[0];
		}

		public class CGachaResult
		{
			public eGACHAAPIERROR result = eGACHAAPIERROR.APIERROR;
			public int[] aryUnitID = new int[0];
			public int[] aryPotentialNum = new int[0];
		}

		public class CBannerData
		{
			public int productID;
			public bool bGacha;
			public string image;
		}
		#endregion

		#region 設定
		/// <summary>
		/// Base URLs of the release servers by region (eKpiRegion); a run points them at its server.
		/// </summary>
		public static string[] s_psReleaseDomain = new string[(int)eKpiRegion.TH + 1];

		/// <summary>
		/// Base URLs of the test servers by region (eKpiRegion).
		/// </summary>
		public static string[] s_psTestDomain = new string[(int)eKpiRegion.TH + 1];

		/// <summary>
		/// How long RequestProductGPList waits for the store to start.
		/// </summary>
		public static float s_fStoreWaitSeconds = 10f;
		#endregion

		public static CWebAPIAccess Instance { get; private set; }

		private int m_iConnecting;
		private bool m_bTestServer;
		private bool m_bStoreInit;
		private Coroutine m_coBanner;

		/// <summary>True while a request is running.</summary>
		public bool bConnecting
		{
			get { return m_iConnecting > 0; }
		}

		public bool m_bError;
		public eWEBAPIRESULT m_eErrorType;
		public int m_StatusCode;
		public JSONObject m_JsonObject;

		public eKpiRegion m_eUseWebDomain = eKpiRegion.EN;

		public int m_iPossessionGodPower;
		public bool m_GPAgeCheckThrough;

		public CSingleItem m_SingleItem = new CSingleItem();
		public List<CEmotionData> m_ListEmotion = new List<CEmotionData>();
		public List<CItemData> m_ListItemData = new List<CItemData>();
		public List<CPackData> m_ListPack = new List<CPackData>();
		public List<CBannerData> m_ListBannerData = new List<CBannerData>();

		/// <summary>
		/// The store's GP products.
		/// </summary>
		public List<CInAppPurchaseing.CProductGPInfo> ProductGPInfo
		{
			get { return CInAppPurchaseing.Instance.m_ListProductGPInfo; }
		}

		private void Awake()
		{
			Instance = this;
		}

		#region ドメイン
		public void ChangeAPIEn() { m_eUseWebDomain = eKpiRegion.EN; }
		public void ChangeAPIJa() { m_eUseWebDomain = eKpiRegion.JA; }
		public void ChangeAPITw() { m_eUseWebDomain = eKpiRegion.TW; }
		public void ChangeAPIDe() { m_eUseWebDomain = eKpiRegion.DE; }
		public void ChangeAPIEs() { m_eUseWebDomain = eKpiRegion.ES; }
		public void ChangeAPIFr() { m_eUseWebDomain = eKpiRegion.FR; }
		public void ChangeAPIKr() { m_eUseWebDomain = eKpiRegion.KR; }
		public void ChangeAPIPt() { m_eUseWebDomain = eKpiRegion.PT; }
		public void ChangeAPIRu() { m_eUseWebDomain = eKpiRegion.RU; }
		public void ChangeAPITh() { m_eUseWebDomain = eKpiRegion.TH; }
		public void ChangeAPITest() { m_bTestServer = true; }
		public void ChangeAPIRelease() { m_bTestServer = false; }
		#endregion

		#region 通信
		/// <summary>
		/// Posts the form to the call's path. On a failed request m_bError and m_eErrorType are set
		/// and cbReply gets null; otherwise it gets the parsed reply.
		/// </summary>
		private IEnumerator CoRequest(string sCall, WWWForm cForm, Action<Dictionary<string, object>> cbReply)
		{
			m_iConnecting++;
			m_bError = false;
			m_eErrorType = eWEBAPIRESULT.OK;
			m_StatusCode = 0;

			string sDomain = (m_bTestServer ? s_psTestDomain : s_psReleaseDomain)[(int)m_eUseWebDomain];
			if (string.IsNullOrEmpty(sDomain))
			{
				Debug.LogError("CWebAPIAccess: no domain set for " + m_eUseWebDomain);
				SetError(eWEBAPIRESULT.ERROR);
				m_iConnecting--;
				cbReply(null);
				yield break;
			}

			cForm.AddField("garnorex_id", CGarnorexIDAuthentication.Instance != null ? CGarnorexIDAuthentication.Instance.GetGarnorexID() : string.Empty);
			cForm.AddField("token", CGarnorexIDAuthentication.Instance != null ? CGarnorexIDAuthentication.Instance.GetGarnorexToken() : string.Empty);

			Dictionary<string, object> dicReply = null;
			using (WWW www = new WWW(sDomain + sCall, cForm))
			{
				yield return www;

				string sStatus;
				if (www.responseHeaders != null && www.responseHeaders.TryGetValue("STATUS", out sStatus))
				{
					string[] psStatus = sStatus.Split(' ');
					if (psStatus.Length > 1)
					{
						int.TryParse(psStatus[1], out m_StatusCode);
					}
				}

				if (!string.IsNullOrEmpty(www.error))
				{
					Debug.LogError("CWebAPIAccess " + sCall + ": " + www.error);
					SetError(m_StatusCode == 503 ? eWEBAPIRESULT.MAINTENANCE : eWEBAPIRESULT.ERROR);
				}
				else
				{
					m_JsonObject = new JSONObject(www.text);
					dicReply = Facebook.MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
					if (dicReply == null)
					{
						SetError(eWEBAPIRESULT.ERROR);
					}
					else
					{
						object oValue;
						if (dicReply.TryGetValue("m_iPossessionGodPower", out oValue))
						{
							m_iPossessionGodPower = System.Convert.ToInt32(oValue);
						}
						if (dicReply.TryGetValue("m_GPAgeCheckThrough", out oValue))
						{
							m_GPAgeCheckThrough = System.Convert.ToBoolean(oValue);
						}
					}
				}
			}
			m_iConnecting--;
			cbReply(dicReply);
		}

		private void SetError(eWEBAPIRESULT eType)
		{
			m_bError = true;
			m_eErrorType = eType;
		}

		private Coroutine Request(string sCall, WWWForm cForm, Action<Dictionary<string, object>> cbReply)
		{
			return StartCoroutine(CoRequest(sCall, cForm, cbReply));
		}

		private static WWWForm Form(params object[] poNameValue)
		{
			WWWForm cForm = new WWWForm();
			for (int i = 0; i + 1 < poNameValue.Length; i += 2)
			{
				cForm.AddField((string)poNameValue[i], System.Convert.ToString(poNameValue[i + 1]));
			}
			return cForm;
		}

		/// <summary>
		/// Sets the public fields of oTarget from the reply values of the same names.
		/// </summary>
		private static void Fill(object oTarget, Dictionary<string, object> dicValue)
		{
			foreach (FieldInfo cField in oTarget.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object oValue;
				if (dicValue.TryGetValue(cField.Name, out oValue))
				{
					cField.SetValue(oTarget, ToFieldValue(cField.FieldType, oValue, cField.GetValue(oTarget)));
				}
			}
		}

		private static object ToFieldValue(Type cType, object oValue, object oCurrent)
		{
			if (cType.IsEnum)
			{
				return oValue is string ? Enum.Parse(cType, (string)oValue) : Enum.ToObject(cType, System.Convert.ToInt32(oValue));
			}
			if (cType == typeof(int) || cType == typeof(bool) || cType == typeof(string))
			{
				return System.Convert.ChangeType(oValue, cType);
			}
			if (cType.IsArray)
			{
				List<object> loValue = (List<object>)oValue;
				Array cArray = Array.CreateInstance(cType.GetElementType(), loValue.Count);
				for (int i = 0; i < loValue.Count; i++)
				{
					cArray.SetValue(ToFieldValue(cType.GetElementType(), loValue[i], null), i);
				}
				return cArray;
			}
			if (cType.IsGenericType && cType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList cList = (IList)Activator.CreateInstance(cType);
				foreach (object o in (List<object>)oValue)
				{
					cList.Add(ToFieldValue(cType.GetGenericArguments()[0], o, null));
				}
				return cList;
			}
			if (cType.IsGenericType && cType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary cDic = (IDictionary)Activator.CreateInstance(cType);
				foreach (KeyValuePair<string, object> kv in (Dictionary<string, object>)oValue)
				{
					cDic[System.Convert.ToInt32(kv.Key)] = ToFieldValue(cType.GetGenericArguments()[1], kv.Value, null);
				}
				return cDic;
			}
			object oObj = oCurrent ?? Activator.CreateInstance(cType);
			Fill(oObj, (Dictionary<string, object>)oValue);
			return oObj;
		}

		private static T Read<T>(Dictionary<string, object> dicReply, string sKey, T tDefault)
		{
			object oValue;
			if (dicReply == null || !dicReply.TryGetValue(sKey, out oValue))
			{
				return tDefault;
			}
			return (T)ToFieldValue(typeof(T), oValue, tDefault);
		}

		/// <summary>
		/// Reads the reply's purchase result; a failed request is APIERROR.
		/// </summary>
		private static ePURCHASERESULT PurchaseResult(Dictionary<string, object> dicReply)
		{
			return Read(dicReply, "result", ePURCHASERESULT.APIERROR);
		}
		#endregion

		#region タイトル・アカウント
		/// <summary>
		/// The title's shop check: fails (MAINTENANCE while the shop is down) or gives the GP balance
		/// and the age check state.
		/// </summary>
		public void GameTitleDisplayFlow()
		{
			Request("GameTitleDisplayFlow", Form(), _reply => { });
		}

		public void FBGarnorexAuth(string sFBToken, string sBusinessToken)
		{
			Request("FBGarnorexAuth", Form("fb_token", sFBToken, "business_token", sBusinessToken), _reply => { });
		}

		public void GetGarnorexID()
		{
			Request("GetGarnorexID", Form(), _reply => { });
		}

		/// <summary>
		/// Registers the GP purchase age answer: bAdult for 20 and over, bThrough to stop asking.
		/// </summary>
		public void RegistAgeSet(bool bAdult, bool bThrough)
		{
			Request("RegistAgeSet", Form("adult", bAdult, "through", bThrough), _reply => { });
		}

		public void RegistContact(string sCategory, string sName, string sMailAddress, string sTitle, string sContent, Action<bool> cbResult)
		{
			Request("RegistContact", Form("category", sCategory, "name", sName, "mail_address", sMailAddress, "title", sTitle, "content", sContent),
				_reply => cbResult(_reply != null));
		}

		/// <summary>
		/// Gets the GP balance into m_iPossessionGodPower.
		/// </summary>
		public void RequestGPData(Action<int> cbGP = null)
		{
			Request("RequestGPData", Form(), _reply =>
			{
				if (cbGP != null)
				{
					cbGP(m_iPossessionGodPower);
				}
			});
		}
		#endregion

		#region 商品情報
		/// <summary>
		/// Gets the single items, emotions, items and packs into m_SingleItem and the lists.
		/// </summary>
		public void GetProductList(bool bUpdate = false, bool bDetail = false, string sCategory = "", string sKeyword = "")
		{
			Request("GetProductList", Form("update", bUpdate, "detail", bDetail, "category", sCategory, "keyword", sKeyword), _reply =>
			{
				if (_reply == null)
				{
					return;
				}
				m_SingleItem = Read(_reply, "m_SingleItem", m_SingleItem);
				m_ListEmotion = Read(_reply, "m_ListEmotion", m_ListEmotion);
				m_ListItemData = Read(_reply, "m_ListItemData", m_ListItemData);
				m_ListPack = Read(_reply, "m_ListPack", m_ListPack);
			});
		}

		/// <summary>
		/// Gets the store's packs and gachas; cbList gets null when the request fails.
		/// </summary>
		public void RequestPackData(Action<List<CPackData>> cbList, bool bUpdate)
		{
			Request("RequestPackData", Form("update", bUpdate), _reply =>
			{
				if (_reply != null)
				{
					m_ListPack = Read(_reply, "m_ListPack", new List<CPackData>());
				}
				cbList(_reply != null ? m_ListPack : null);
			});
		}

		public void RequestPackDataDetails(int iProductID, Action<CPackData> cbData)
		{
			Request("RequestPackDataDetails", Form("product_id", iProductID), _reply => cbData(_reply != null ? (CPackData)ToFieldValue(typeof(CPackData), _reply, null) : null));
		}

		public void RequestGachaDataDetails(int iProductID, Action<CPackData> cbData)
		{
			Request("RequestGachaDataDetails", Form("product_id", iProductID), _reply => cbData(_reply != null ? (CPackData)ToFieldValue(typeof(CPackData), _reply, null) : null));
		}

		/// <summary>
		/// Gets the banners into m_ListBannerData; cbList gets null when the request fails.
		/// </summary>
		public void RequestBannerData(Action<List<CBannerData>> cbList)
		{
			StopRequestBannerData();
			bool bDone = false;
			Coroutine coBanner = Request("RequestBannerData", Form(), _reply =>
			{
				bDone = true;
				m_coBanner = null;
				if (_reply != null)
				{
					m_ListBannerData = Read(_reply, "m_ListBannerData", new List<CBannerData>());
				}
				cbList(_reply != null ? m_ListBannerData : null);
			});
			if (!bDone)
			{
				m_coBanner = coBanner;
			}
		}

		/// <summary>
		/// Drops a banner request still running; its callback is not called.
		/// </summary>
		public void StopRequestBannerData()
		{
			if (m_coBanner != null)
			{
				StopCoroutine(m_coBanner);
				m_coBanner = null;
				m_iConnecting--;
			}
		}
		#endregion

		#region 購入 (GP)
		/// <summary>
		/// Buys iNum of a product with GP.
		/// </summary>
		public void PurchaseItem(int iProductID, Action<ePURCHASERESULT> cbResult, int iNum)
		{
			Request("PurchaseItem", Form("product_id", iProductID, "num", iNum), _reply => cbResult(PurchaseResult(_reply)));
		}

		public void PurchaseArkBerry(Action<ePURCHASERESULT> cbResult)
		{
			Request("PurchaseArkBerry", Form("product_id", m_SingleItem.arkBerryBoostProductID), _reply => cbResult(PurchaseResult(_reply)));
		}

		/// <summary>
		/// Fills the material tank for iPrice GP.
		/// </summary>
		public void PurchaseTank(int iPrice, Action<ePURCHASERESULT> cbResult)
		{
			Request("PurchaseTank", Form("price", iPrice), _reply => cbResult(PurchaseResult(_reply)));
		}

		public void PurchaseUnitTroopers(Action<ePURCHASERESULT> cbResult)
		{
			Request("PurchaseUnitTroopers", Form("product_id", m_SingleItem.troopsProductID), _reply => cbResult(PurchaseResult(_reply)));
		}

		public void PurchaseUnitExtension(Action<ePURCHASERESULT> cbResult)
		{
			Request("PurchaseUnitExtension", Form("product_id", m_SingleItem.inventoryProductID), _reply => cbResult(PurchaseResult(_reply)));
		}

		public void PurchaseQuestOpenItem(Action<ePURCHASERESULT> cbResult, int iProductID)
		{
			Request("PurchaseQuestOpenItem", Form("product_id", iProductID), _reply => cbResult(PurchaseResult(_reply)));
		}

		/// <summary>
		/// Changes potential iPotentialID of unit iUniqueID to level iLevel with a growth change item.
		/// </summary>
		public void PurchaseGrowthChange(Action<ePURCHASERESULT> cbResult, int iProductID, int iLevel, int iUniqueID, int iPotentialID)
		{
			Request("PurchaseGrowthChange", Form("product_id", iProductID, "level", iLevel, "unique_id", iUniqueID, "potential_id", iPotentialID),
				_reply => cbResult(PurchaseResult(_reply)));
		}

		/// <summary>
		/// Draws a gacha set; the result is APIERROR when the request fails.
		/// </summary>
		public void PurchaseGacha(int iGachaID, int iGachaSetID, Action<CGachaResult> cbResult, eGACHA_TYPE eType)
		{
			Request("PurchaseGacha", Form("gacha_id", iGachaID, "gacha_set_id", iGachaSetID, "type", (int)eType),
				_reply => cbResult(_reply != null ? (CGachaResult)ToFieldValue(typeof(CGachaResult), _reply, null) : new CGachaResult()));
		}
		#endregion

		#region 課金 (ストア)
		/// <summary>
		/// Starts the store and waits for its GP products (at most s_fStoreWaitSeconds); cbResult
		/// tells whether the store is ready.
		/// </summary>
		public void RequestProductGPList(Action<bool> cbResult)
		{
			StartCoroutine(CoRequestProductGPList(cbResult));
		}

		private IEnumerator CoRequestProductGPList(Action<bool> cbResult)
		{
			CInAppPurchaseing cStore = CInAppPurchaseing.Instance;
			if (!cStore.m_bInitialComp && !m_bStoreInit)
			{
				m_bStoreInit = true;
				cStore.Init();
			}
			float fLimit = Time.realtimeSinceStartup + s_fStoreWaitSeconds;
			while (!cStore.m_bInitialComp && Time.realtimeSinceStartup < fLimit)
			{
				yield return null;
			}
			cbResult(cStore.m_bInitialComp);
		}

		/// <summary>
		/// Buys a GP product in the store; only a payment the store reports done is sent to the
		/// server, which credits the GP. cbResult tells whether the GP was credited.
		/// </summary>
		public void PurchaseGP(string sProductID, Action<bool> cbResult)
		{
			StartCoroutine(CoPurchaseGP(sProductID, cbResult));
		}

		private IEnumerator CoPurchaseGP(string sProductID, Action<bool> cbResult)
		{
			CInAppPurchaseing cStore = CInAppPurchaseing.Instance;
			// Purchase only reports back for a product the store offers.
			if (!cStore.m_bInitialComp || !cStore.m_ListProductGPInfo.Exists(_info => _info.ProductID == sProductID))
			{
				cbResult(false);
				yield break;
			}
			m_iConnecting++;
			cStore.Purchase(sProductID);
			while (cStore.m_bPurchaseInProgress)
			{
				yield return null;
			}
			m_iConnecting--;
			if (!cStore.m_bPurchaseSuccess)
			{
				cbResult(false);
				yield break;
			}
			bool bDone = false;
			ePURCHASERESULT eResult = ePURCHASERESULT.APIERROR;
			Request("PurchaseGP", Form("product_id", sProductID, "signature", cStore.m_sSignature, "receipt", cStore.m_jsonReceipt.ToString()), _reply =>
			{
				eResult = PurchaseResult(_reply);
				bDone = true;
			});
			while (!bDone)
			{
				yield return null;
			}
			if (eResult == ePURCHASERESULT.SUCCESS)
			{
				// The store keeps the payment open until the server has credited it.
				cStore.PurchaseComplete(sProductID);
			}
			cbResult(eResult == ePURCHASERESULT.SUCCESS);
		}

		/// <summary>
		/// Pays for a Facebook product (its URL) and has the server verify the signed payment.
		/// </summary>
		public void FacebookPayment(string sProductURL)
		{
			StartCoroutine(CoFacebookPayment(sProductURL));
		}

		private IEnumerator CoFacebookPayment(string sProductURL)
		{
			m_iConnecting++;
			CFacebookAccess.Instance.FBPay(sProductURL, CGarnorexIDAuthentication.Instance.GetGarnorexID());
			while (CFacebookAccess.Instance.m_bOperation)
			{
				yield return null;
			}
			m_iConnecting--;
			if (CFacebookAccess.Instance.m_bError || CFacebookAccess.Instance.m_bCancel)
			{
				yield break;
			}
			Request("FacebookPayment", Form("signed_request", CLocalSaveData.m_SaveData.Other.FBProductSignedID, "payment_id", CLocalSaveData.m_SaveData.Other.FBProductID), _reply => { });
		}
		#endregion
	}
}
