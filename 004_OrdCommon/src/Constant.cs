namespace Ord.Common
{
	/// <summary>
	/// Numbers shared by the client and the servers.
	/// </summary>
	public static class Constant
	{
		/// <summary>
		/// Daily challenges a player holds at once (a main one and two sub ones).
		/// </summary>
		public const int NUM_DAILY_CHALLENGE = 3;
	}
}
