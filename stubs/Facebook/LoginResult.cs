// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result of a granted FB.LogIn*.
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>
	/// A granted sign-in: the user's token, and the raw result naming the user and the token.
	/// </summary>
	internal class LoginResult : ILoginResult
	{
		internal LoginResult(AccessToken cAccessToken)
		{
			AccessToken = cAccessToken;
			ResultDictionary = new Dictionary<string, object> { { "user_id", cAccessToken.UserId }, { "access_token", cAccessToken.TokenString } };
			RawResult = "{\"user_id\":\"" + cAccessToken.UserId + "\",\"access_token\":\"" + cAccessToken.TokenString + "\"}";
		}

		public string Error
		{
			get { return null; }
		}

		public IDictionary<string, object> ResultDictionary { get; }

		public string RawResult { get; }

		public bool Cancelled
		{
			get { return false; }
		}

		public AccessToken AccessToken { get; }
	}
}
