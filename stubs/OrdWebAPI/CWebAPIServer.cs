// Stands in for the game's web API (the shop and account server that CWebAPIAccess posts its calls to):
// a plain HTTP listener on a port of this machine. It answers each call in the JSON shape CWebAPIAccess
// parses, lists what its one data file (WebAPIData.json) holds, and leaves every purchase unpaid.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace Ord.WebAPI
{
	/// <summary>
	/// The web API's stand-in. The GP balance is 0 and nothing credits it, so every purchase answers
	/// NOT_ENOUGH_MONEY (a gacha, APIERROR); a call it does not know answers 404.
	/// </summary>
	public class CWebAPIServer
	{
		/// <summary>The stand-in of this process, once started.</summary>
		private static CWebAPIServer s_cInstance;

		/// <summary>Base URL of the listener ("http://127.0.0.1:port/"), the domain CWebAPIAccess uses.</summary>
		private readonly string m_sDomain;

		private readonly HttpListener m_cListener = new HttpListener();
		private readonly JsonObject m_jsonData;
		private readonly int m_iGodPower = 0;
		/// <summary>The age answer each account registered: true stops the GP purchase age check.</summary>
		private readonly ConcurrentDictionary<string, bool> m_dicAgeCheckThrough = new ConcurrentDictionary<string, bool>();

		/// <summary>
		/// Starts the stand-in on a free port of this machine (once per process) and gives its domain.
		/// </summary>
		public static string Start()
		{
			if (s_cInstance == null)
			{
				s_cInstance = new CWebAPIServer();
			}
			return s_cInstance.m_sDomain;
		}

		private CWebAPIServer()
		{
			using (Stream cData = typeof(CWebAPIServer).Assembly.GetManifestResourceStream("OrdWebAPI.WebAPIData.json"))
			{
				m_jsonData = JsonNode.Parse(cData, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
			}
			TcpListener cPort = new TcpListener(IPAddress.Loopback, 0);
			cPort.Start();
			m_sDomain = "http://127.0.0.1:" + ((IPEndPoint)cPort.LocalEndpoint).Port + "/";
			cPort.Stop();
			m_cListener.Prefixes.Add(m_sDomain);
			m_cListener.Start();
			new Thread(Listen) { IsBackground = true, Name = "CWebAPIServer" }.Start();
		}

		private void Listen()
		{
			while (m_cListener.IsListening)
			{
				HttpListenerContext cContext = m_cListener.GetContext();
				string sCall = cContext.Request.Url.AbsolutePath.TrimStart('/');
				NameValueCollection cForm;
				using (StreamReader cBody = new StreamReader(cContext.Request.InputStream, Encoding.UTF8))
				{
					cForm = HttpUtility.ParseQueryString(cBody.ReadToEnd());
				}
				JsonObject jsonReply = Reply(sCall, cForm);
				byte[] abyBody = Encoding.UTF8.GetBytes(jsonReply != null ? jsonReply.ToJsonString() : string.Empty);
				cContext.Response.StatusCode = jsonReply != null ? 200 : 404;
				cContext.Response.ContentType = "application/json";
				cContext.Response.ContentLength64 = abyBody.Length;
				cContext.Response.OutputStream.Write(abyBody, 0, abyBody.Length);
				cContext.Response.Close();
				Console.WriteLine("web API: " + sCall + " " + cContext.Response.StatusCode + " " + (abyBody.Length <= 160 ? Encoding.UTF8.GetString(abyBody) : abyBody.Length + " bytes"));
			}
		}

		/// <summary>
		/// The reply to a call, or null for a call the web API does not have (or a product it does not list).
		/// </summary>
		private JsonObject Reply(string sCall, NameValueCollection cForm)
		{
			string sAccount = cForm["garnorex_id"] ?? string.Empty;
			switch (sCall)
			{
			case "GameTitleDisplayFlow":
			case "FBGarnorexAuth":
			case "GetGarnorexID":
			case "RequestGPData":
				return Account(sAccount);
			case "RegistAgeSet":
				m_dicAgeCheckThrough[sAccount] = bool.Parse(cForm["through"]);
				return Account(sAccount);
			case "RegistContact":
				return new JsonObject();
			case "GetProductList":
				return Listed("m_SingleItem", "m_ListEmotion", "m_ListItemData", "m_ListPack");
			case "RequestPackData":
				return Listed("m_ListPack");
			case "RequestBannerData":
				return Listed("m_ListBannerData");
			case "RequestPackDataDetails":
				return Pack(int.Parse(cForm["product_id"]), false);
			case "RequestGachaDataDetails":
				return Pack(int.Parse(cForm["product_id"]), true);
			case "PurchaseItem":
			case "PurchaseArkBerry":
			case "PurchaseTank":
			case "PurchaseUnitTroopers":
			case "PurchaseUnitExtension":
			case "PurchaseQuestOpenItem":
			case "PurchaseGrowthChange":
			case "PurchaseGP":
			case "FacebookPayment":
				JsonObject jsonUnpaid = Account(sAccount);
				jsonUnpaid["result"] = "NOT_ENOUGH_MONEY";
				return jsonUnpaid;
			case "PurchaseGacha":
				JsonObject jsonGacha = Account(sAccount);
				jsonGacha["result"] = "APIERROR";
				jsonGacha["aryUnitID"] = new JsonArray();
				jsonGacha["aryPotentialNum"] = new JsonArray();
				return jsonGacha;
			default:
				return null;
			}
		}

		/// <summary>The account's GP balance and age check state.</summary>
		private JsonObject Account(string sAccount)
		{
			bool bThrough;
			m_dicAgeCheckThrough.TryGetValue(sAccount, out bThrough);
			return new JsonObject { ["m_iPossessionGodPower"] = m_iGodPower, ["m_GPAgeCheckThrough"] = bThrough };
		}

		/// <summary>The data file's entries under the names.</summary>
		private JsonObject Listed(params string[] psName)
		{
			JsonObject jsonReply = new JsonObject();
			foreach (string sName in psName)
			{
				jsonReply[sName] = m_jsonData[sName].DeepClone();
			}
			return jsonReply;
		}

		/// <summary>The listed pack (or gacha) of the product ID, or null.</summary>
		private JsonObject Pack(int iProductID, bool bGacha)
		{
			foreach (JsonNode jsonPack in m_jsonData["m_ListPack"].AsArray())
			{
				if ((int)jsonPack["productID"] == iProductID && (bool)jsonPack["bGacha"] == bGacha)
				{
					return jsonPack.DeepClone().AsObject();
				}
			}
			return null;
		}
	}
}
