// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the signed-in user's access token.
namespace Facebook.Unity
{
	/// <summary>
	/// The token of the local user while signed in (FB.LogIn*); none otherwise.
	/// </summary>
	public class AccessToken
	{
		internal AccessToken(string sTokenString, string sUserId)
		{
			TokenString = sTokenString;
			UserId = sUserId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; }

		public string UserId { get; }
	}
}
