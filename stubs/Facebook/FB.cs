// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the FB entry point.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// Sign-in stand-in: Init completes; LogIn* signs in one local user, whose id and token are made on the
	/// first sign-in and kept in a file of the app's persistent folder, and answers as logged in. Nothing is
	/// sent: every other request answers its callback at once with an error result.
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
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(callback);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>Signs in the kept local user (made and kept on the first sign-in).</summary>
		private static void LogIn(FacebookDelegate<ILoginResult> callback)
		{
			string sFile = Path.Combine(Application.persistentDataPath, "Facebook", "user.txt");
			string[] asLine = File.Exists(sFile) ? File.ReadAllLines(sFile) : new string[0];
			if (asLine.Length < 2 || asLine[0] == string.Empty || asLine[1] == string.Empty)
			{
				asLine = new string[] { new System.Random().Next(100000000, 1000000000).ToString(), Guid.NewGuid().ToString("N") };
				Directory.CreateDirectory(Path.GetDirectoryName(sFile));
				File.WriteAllLines(sFile, asLine);
			}
			AccessToken.CurrentAccessToken = new AccessToken(asLine[1], asLine[0]);
			callback?.Invoke(new LoginResult(AccessToken.CurrentAccessToken));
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
