// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the signed-in user's access token.
namespace Facebook.Unity
{
	/// <summary>
	/// No one is ever signed in, so there is no current token.
	/// </summary>
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken
		{
			get { return null; }
		}

		public string TokenString { get; }

		public string UserId { get; }
	}
}
