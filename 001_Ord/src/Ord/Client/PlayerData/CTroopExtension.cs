/*
 * Adds SetPacket to a troop, replacing all 15 slots with units built from a battle-member troop
 * packet. Each collect number and its skin are mapped to a unit list ID, and every unit gets skill
 * index 0.
 */
using Ord.Common.Packet;
using Ord.Common;
using Ord.Common.PlayerData;
using Ord.Common.Enum;

namespace Ord.Client.PlayerData
{
	public static class CTroopExtension
	{
		public static void SetPacket( this COneTroopData<COneUnitData> troop, PlayerDataBattleMemberTroop packet )
		{
			for( int i = 0; i < troop.UnitNumber; ++i ) {
				int skinID = MasterDataUtility.GetUnitListIDFromUnitAndSkin( packet.aryCollectNo[i], packet.arySkin[i] );
				troop[i] = new COneUnitData( i, skinID, packet.aryExPotential0[i], packet.aryExPotential1[i], packet.aryExPotential2[i], packet.aryExPotential3[i], packet.aryPotential[i], packet.aryGrowth[i], packet.aryUnitAura[i], 0 );
			}
		}
	}
}
