// Stand-in for the Photon client library (ExitGames.Client.Photon): the level of a DebugReturn message.
namespace ExitGames.Client.Photon
{
	public enum DebugLevel
	{
		ERROR,
	}
}
