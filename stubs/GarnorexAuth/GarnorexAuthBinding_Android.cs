// Stand-in for the maker's Android sign-in plug-in binding (GarnorexAuthBinding_Android).
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Sign-in stand-in: signs in one local mobile account and sends nothing anywhere. The account's id and
/// token are made on the first sign-in and kept in a file under the save path given at Initialize (inside
/// the app's persistent folder), so the same account comes back on the next run. The plug-in answers through
/// the callback object named at Initialize, as the plug-in does: OnAuthFinish("SUCCESS") for a mobile
/// sign-in, OnLoginFinish for a Facebook link, OnCheckToken/OnRefreshToken("true") for the kept token.
/// The account menu (the maker's native one) is not rebuilt: ShowMenu shows none and, like ForceCloseMenu,
/// answers OnCloseMenu at the next frame, as a player closing the menu at once would.
/// </summary>
public static class GarnorexAuthBinding_Android
{
	/// <summary>The file of the account under the save path.</summary>
	private const string ACCOUNT_FILE = "account.txt";

	private static string s_sCallbackObject;
	private static string s_sSavePath;
	private static string s_sGarnorexId = string.Empty;
	private static string s_sGarnorexToken = string.Empty;
	/// <summary>The way the account signed in (AuthenticationFrom's name), empty before a sign-in.</summary>
	private static string s_sAuthenticationState = string.Empty;

	public static void Initialize(string language, string callbackObjectName, string accountUrl, string savePath)
	{
		s_sCallbackObject = callbackObjectName;
		s_sSavePath = Path.Combine(Application.persistentDataPath, savePath);
	}

	public static void SetOfficialSiteUrl(string url)
	{
	}

	public static void SetContactSiteUrl(string url)
	{
	}

	/// <summary>Signs in the local account as a mobile (device) account.</summary>
	public static void Login()
	{
		LoadAccount();
		s_sAuthenticationState = "Mobile";
		Answer("OnAuthFinish", "SUCCESS");
	}

	/// <summary>Links the local account to the Facebook user: the same account, signed in through Facebook.</summary>
	public static void LoginWithFacebook(string accessToken, string appId)
	{
		LoadAccount();
		s_sAuthenticationState = "Facebook";
		Answer("OnLoginFinish", null);
	}

	public static void LogoutWithFacebook()
	{
		LogoutByFacebookAccountError();
	}

	/// <summary>Back to the mobile sign-in of the same account.</summary>
	public static void LogoutByFacebookAccountError()
	{
		s_sAuthenticationState = "Mobile";
		Answer("OnLoginFinish", null);
	}

	/// <summary>Shows no menu; its close comes at the next frame, after the caller has marked the menu open.</summary>
	public static void ShowMenu()
	{
		ForceCloseMenu();
	}

	public static void ForceCloseMenu()
	{
		GameObject oCallback = s_sCallbackObject == null ? null : GameObject.Find(s_sCallbackObject);
		if (oCallback != null)
		{
			oCallback.GetComponent<MonoBehaviour>().StartCoroutine(CoCloseMenu());
		}
	}

	/// <summary>The kept token is valid while an account is signed in.</summary>
	public static void CheckToken()
	{
		Answer("OnCheckToken", s_sGarnorexToken != string.Empty ? "true" : "false");
	}

	public static void RefreshToken()
	{
		Answer("OnRefreshToken", s_sGarnorexToken != string.Empty ? "true" : "false");
	}

	public static string GetGarnorexId()
	{
		return s_sGarnorexId;
	}

	public static string GetGarnorexToken()
	{
		return s_sGarnorexToken;
	}

	public static string GetAuthenticationState()
	{
		return s_sAuthenticationState;
	}

	/// <summary>A device account of this (Android) build.</summary>
	public static string GetAuthenticationType()
	{
		return s_sGarnorexId != string.Empty ? "android" : string.Empty;
	}

	/// <summary>Reads the kept account, or makes one and keeps it.</summary>
	private static void LoadAccount()
	{
		string sFile = Path.Combine(s_sSavePath, ACCOUNT_FILE);
		string[] asLine = File.Exists(sFile) ? File.ReadAllLines(sFile) : new string[0];
		if (asLine.Length >= 2 && asLine[0] != string.Empty && asLine[1] != string.Empty)
		{
			s_sGarnorexId = asLine[0];
			s_sGarnorexToken = asLine[1];
			return;
		}
		s_sGarnorexId = new System.Random().Next(100000000, 1000000000).ToString();
		s_sGarnorexToken = Guid.NewGuid().ToString("N");
		Directory.CreateDirectory(s_sSavePath);
		File.WriteAllLines(sFile, new string[] { s_sGarnorexId, s_sGarnorexToken });
	}

	private static IEnumerator CoCloseMenu()
	{
		yield return null;
		Answer("OnCloseMenu", null);
	}

	private static void Answer(string sMethod, string sValue)
	{
		GameObject oCallback = s_sCallbackObject == null ? null : GameObject.Find(s_sCallbackObject);
		if (oCallback != null)
		{
			oCallback.SendMessage(sMethod, sValue);
		}
	}
}
