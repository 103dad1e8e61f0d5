// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the FB entry point.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>
	/// Sign-in stand-in: Init completes, but no sign-in is ever granted and nothing is sent; every
	/// request answers its callback at once with an error result.
	/// </summary>
	public static class FB
	{
		private static readonly UnavailableResult s_cResult = new UnavailableResult();

		public static string AppId
		{
			get { return string.Empty; }
		}

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			callback?.Invoke(s_cResult);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			callback?.Invoke(s_cResult);
		}

		public static void LogOut()
		{
		}

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			callback?.Invoke(s_cResult);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			callback?.Invoke(s_cResult);
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			callback?.Invoke(s_cResult);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			callback?.Invoke(s_cResult);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			callback?.Invoke(s_cResult);
		}

		public static class Canvas
		{
			public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax, string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
			{
				callback?.Invoke(s_cResult);
			}
		}
	}
}
