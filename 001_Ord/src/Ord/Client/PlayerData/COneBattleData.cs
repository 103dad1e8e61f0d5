/*********************************

    １派閥、NPCをふくむ１プレイヤーに対するバトルデータ

*********************************/

using Ord.Common.Packet;
using Ord.Common;
using Ord.Common.PlayerData;
using Ord.Common.Enum;

namespace Ord.Client.PlayerData
{
	/// <summary>派閥データが１つ。THE派閥</summary>
	public class COneBattleData
	{
		/// <summary>
		/// SetNPC and SetSpecifyParty call this with prebuilt data, and the troop is stored as
		/// given. Both constructors start with an empty CBattlePoint.
		/// </summary>
		public COneBattleData( CProfileData profile, COneTroopData<COneUnitData> troop )
		{
			Profile = profile;
			Troop = troop;

			BattlePoint = new CBattlePoint();
		}

        public COneBattleData( PlayerDataBattleMember packet )
		{
			// The packet arrays must hold at least 15 entries. Each collect number is combined
			// with its skin into a unit list ID, and every unit gets skill index 0.
			var troop = new COneTroopData<COneUnitData>();
			for( int i = 0; i < troop.UnitNumber; ++i ) {
				int skinID = MasterDataUtility.GetUnitListIDFromUnitAndSkin( packet.aryCollectNo[i], packet.arySkin[i] );
				troop[i] = new COneUnitData( i, skinID, packet.aryExPotential0[i], packet.aryExPotential1[i], packet.aryExPotential2[i], packet.aryExPotential3[i], packet.aryPotential[i], packet.aryGrowth[i],
				                             packet.aryUnitAura[i], 0 );
			}
			// The profile's aura is on only when uid_face_aura equals 1.
			var profile = new CProfileData( packet.playerName, packet.nickName, packet.playerIconUnitNo, packet.num_godlevel, packet.user_id, packet.player_type, packet.uid_face_aura == 1 );

			Troop = troop;
			Profile = profile;
			
			BattlePoint = new CBattlePoint();
		}

		public CProfileData Profile { get; private set; }
		public COneTroopData<COneUnitData> Troop { get; private set; }
		public CBattlePoint BattlePoint { get; private set; }
	}
}
