// Stand-in for the game's servers: the shape of the data file every new account starts from.
using Ord.Common.PlayerData;

namespace Ord.Server
{
	/// <summary>
	/// A new account's data, as the data file (OrdServerAccount.json) holds it: the player, the units by
	/// their unit numbers (serials follow their order from 1), the troops by serial, the collection by unit
	/// list id, items, quests, scores (refer status ids: the helps the player has seen), titles, stamps and
	/// what waits in the item box.
	/// </summary>
	public class COrdAccountData
	{
		public PlayerDataPlayer Player { get; set; }

		public short[] Units { get; set; }

		public PlayerDataTroops Troops { get; set; }

		public PlayerDataCollection Collection { get; set; }

		public PlayerDataItem Items { get; set; }

		public PlayerDataQuest Quest { get; set; }

		public PlayerDataScore Score { get; set; }

		public int[] NickNames { get; set; }

		public int[] Emotions { get; set; }

		public PlayerDataItembox ItemBox { get; set; }
	}
}
