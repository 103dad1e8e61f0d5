// Stand-in for the game's servers: an account's player data as the player-data server keeps it.
using Ord.Common.Packet;
using Ord.Common.PlayerData;

namespace Ord.Server
{
	/// <summary>
	/// 004's PlayerDataSet, with the answers that read its own limits.
	/// </summary>
	public class COrdPlayerDataSet : PlayerDataSet
	{
		/// <summary>The shop's caps: troops and units held against their limits, and the ticket exchange rate.</summary>
		public ResDsClShopInfo ShopInfo()
		{
			return new ResDsClShopInfo
			{
				max_deck_cap = MAX_CORPS,
				current_deck_cap = m_troops.aryTroopsUnitID.Length,
				max_unit_cap = MAX_UNIT,
				current_unit_cap = m_player.cnt_maxunit ?? 0,
				exchange_gacha_ticket_rate = EXCHANGE_GACHA_TICKET_RATE,
			};
		}

		/// <summary>The rate of extra-potential points a destroyed unit gives.</summary>
		public float ExPotentialPointRate
		{
			get { return EXTRA_POTENTIAL_POINT_RATE; }
		}
	}
}
