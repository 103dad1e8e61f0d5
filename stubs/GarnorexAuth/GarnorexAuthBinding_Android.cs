// Stand-in for the maker's Android sign-in plug-in binding (GarnorexAuthBinding_Android).
using UnityEngine;

/// <summary>
/// Sign-in stand-in: no account is ever signed in and nothing is sent. The ids and token are
/// empty; a token check or refresh is answered at once as not valid, through the callback object
/// named at Initialize, as the plug-in answers.
/// </summary>
public static class GarnorexAuthBinding_Android
{
	private static string s_sCallbackObject;

	public static void Initialize(string language, string callbackObjectName, string accountUrl, string savePath)
	{
		s_sCallbackObject = callbackObjectName;
	}

	public static void SetOfficialSiteUrl(string url)
	{
	}

	public static void SetContactSiteUrl(string url)
	{
	}

	public static void Login()
	{
	}

	public static void LoginWithFacebook(string accessToken, string appId)
	{
	}

	public static void LogoutWithFacebook()
	{
	}

	public static void LogoutByFacebookAccountError()
	{
	}

	public static void ShowMenu()
	{
	}

	public static void ForceCloseMenu()
	{
	}

	public static void CheckToken()
	{
		Answer("OnCheckToken", "false");
	}

	public static void RefreshToken()
	{
		Answer("OnRefreshToken", "false");
	}

	public static string GetGarnorexId()
	{
		return string.Empty;
	}

	public static string GetGarnorexToken()
	{
		return string.Empty;
	}

	public static string GetAuthenticationState()
	{
		return string.Empty;
	}

	public static string GetAuthenticationType()
	{
		return string.Empty;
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
