/*********************************

    バトル用プレイヤーデータを一時保管する場所（ショートカット）

*********************************/

using System;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.PlayerData;
using Ord.Common.Enum;
using System.Linq;

namespace Ord.Client.PlayerData
{
	/// <summary>
	/// バトル参加者ごとのデータを派閥IDをキーに管理し、ランキングや結果を返すマネージャーです。
	/// </summary>
	public class CBattleDataManager
	{
		/// <summary>
		/// Keyed by party ID. Each Set method replaces any existing entry with a fresh
		/// COneBattleData, so re-setting a party drops the points it has collected so far.
		/// </summary>
		Dictionary<string, COneBattleData> m_dictData;
		private GAME_RESULT result;

        public CBattleDataManager()
		{
			m_dictData = new Dictionary<string, COneBattleData>();
		}

		/// <summary> 派閥IDをキーにバトルデータを返す。なければnull</summary>
		public COneBattleData GetBattleData( string partyID )
		{
			COneBattleData battleData = null;
			// TryGetValue leaves battleData null on a miss, so an unknown party ID returns null
			// rather than throwing.
			if ( m_dictData.TryGetValue( partyID, out battleData ) )	return battleData;
			else														return null;
		}
		
		/// <summary> プレイヤーの情報を派閥IDでセットする場所。</summary>
		public void SetPlayer( string partyID, PlayerDataBattleMember packet )
		{
			m_dictData[partyID] = new COneBattleData( packet );
		}

		/// <summary> NPCの情報をセットする場所。</summary>
		public void SetNPC( string partyID, int mdID, int iGodrank )
		{
			Ord.Common.MCpuMasterData	cpu;
			// The cpu master record supplies the unit and skill arrays read below, and both must
			// hold at least UnitNumber (15) entries because they are indexed by slot.
			MCpuMaster.Instance.TryGetMasterData( mdID, out cpu );

			var unitDatas = new COneTroopData<COneUnitData>();
			int[] ids = MasterDataUtility.GetUnitArray(cpu);
			int[] skills = MasterDataUtility.GetSkillArray(cpu);

			for( int i = 0; i < unitDatas.UnitNumber; ++i ) {
				// Every NPC unit gets the same fixed values: the four 1s fill the four
				// extra-potential arguments, the five zeros fill the growth potentials and 0 is
				// the level; only the unit ID and skill come from the master record.
				short[] pgend = new short[5];
				byte   lv  = 0;
				byte   not = 1;
				byte   grw = 1;
				byte   evo = 1;
				byte   skt = 1;
				unitDatas[i] = new COneUnitData( i, ids[i], not, grw, evo, skt, pgend, lv, false, skills[i] );
			}
			
			// Default display name, replaced below from the ghost master when the party ID yields
			// a positive number.
			string name = "NPC-" + partyID;

			//イベントバトルの場合はネームを返させる
			int ghostID = CDef.PartyID_StoI( partyID );
			if( ghostID > 0 ) {
				MGhostMasterData md;
				MGhostMaster.Instance.TryGetMasterData(ghostID, out md);
				name = md.Ghost_name;
			}
			
			// Nickname and face icon 2, user ID 0 and NPC type. Because the type is not
			// HUMAN_PLAYER, GetRank places this party after every human in join order on equal
			// points.
			var profile  = new CProfileData( name, 2, 2, iGodrank, 0, ePLAYERTYPE.NPC );
			m_dictData[partyID] = new COneBattleData( profile, unitDatas );
		}

		/// <summary>特定の配置のパーティにデータをセットする場合。通信デバッグ向け</summary>
		public void SetSpecifyParty( string partyID, eUNIT_NAME[] peUnitID, string sName, int iNickname, int iFaceicon, int iGodrank = 2 )
		{
			// PlayerDataBattleMemberをつくる
			var p = new PlayerDataBattleMember();
			// Slots start at 1, and only the first 15 supplied names overwrite them; with 3 names,
			// slots 0–2 are set and slots 3–14 stay 1.
			p.aryCollectNo		= Enumerable.Repeat( (short)1, 15 ).ToArray();
			for( int i = 0; i < peUnitID.Length && i < 15; ++i ) {
				p.aryCollectNo[i] = (short)peUnitID[i];
			}
			// The remaining per-unit values stay zero or false, so the debug troop has no extra
			// potentials, growth or aura.
			p.aryExPotential0	= new short[15];
			p.aryExPotential1	= new short[15];
			p.aryExPotential2	= new short[15];
			p.aryExPotential3	= new short[15];
			p.aryGrowth			= new byte[15];
			p.aryPotential		= new short[15][];
			p.aryUnitAura		= new bool[15];

			for( int i = 0; i < 15; ++i ) {
				p.aryPotential[i] = new short[5];
			}

			// COneTroopDataに
			var units = new COneTroopData<COneUnitData>();
			for( int i = 0; i < units.UnitNumber; ++i ) {
				// Collect numbers are used directly as unit list IDs, with no skin mapping. The
				// skill index is 0 when the NPCNoSkill debug flag is on, else 1.
				units[i] = new COneUnitData( i, p.aryCollectNo[i],
				                             p.aryExPotential0[i], p.aryExPotential1[i], p.aryExPotential2[i], p.aryExPotential3[i], p.aryPotential[i], p.aryGrowth[i],
				                             p.aryUnitAura[i],
				                             CDebugParam.Instance.NPCNoSkill ? 0 : 1 );
			}
			// The profile is registered as HUMAN_PLAYER with user ID 0, so GetRank treats it as
			// joined only if 0 appears in joinOrder.
			var profile = new CProfileData( sName, iNickname, iFaceicon, iGodrank, 0, ePLAYERTYPE.HUMAN_PLAYER );
			m_dictData[partyID] = new COneBattleData( profile, units );
		}

		/// <summary>派閥間のランキングのソート用比較関数。軍団IDをキーにして</summary>
		private int CompareRank( string x, string y )
		{
			// Both keys must exist in m_dictData. Returning 1 when x has fewer points sorts the
			// list in descending order.
			int xPoint = m_dictData[x].BattlePoint.GetTotalPoint();
			int yPoint = m_dictData[y].BattlePoint.GetTotalPoint();

			// ポイントの高い方を先に並べる
			if (xPoint < yPoint) {
				return 1;
			}
			else if (xPoint > yPoint) {
				return -1;
			}
			else {
				return 0;
			}
		}

		/// <summary>バトルポイントをもとにバトルランキングを作る。同じ場合は適当</summary>
		private List<string> CreateRanking()
		{
			var keyList = new List<string>( m_dictData.Keys );
			// List.Sort is not stable, so parties with equal totals come out in no fixed order.
			keyList.Sort( CompareRank );

			return keyList;
		}
		
		private int GetRank( string partyID, List<int> joinOrder )
		{
			// The rank is 1 plus the number of entries ahead of this party: those with more
			// points, those with equal points and an earlier join index, and those with equal
			// points, an equal join index and a smaller ghost number.
			int rank = 1;
			COneBattleData data = m_dictData[partyID];
			int totalPt = data.BattlePoint.GetTotalPoint();
			int ghostID = CDef.PartyID_StoI( partyID );
			int myJoin = joinOrder.IndexOf(data.Profile.UserID);
			// A party that is missing from joinOrder or is not human gets joinOrder.Count, which
			// sorts it after every listed human on ties.
			if( myJoin < 0 || data.Profile.PlayerType != ePLAYERTYPE.HUMAN_PLAYER ) myJoin = joinOrder.Count;
			foreach( KeyValuePair< string, COneBattleData > pair in m_dictData ) {

				COneBattleData data2 = pair.Value;
				int totalPt2 = data2.BattlePoint.GetTotalPoint();
				int ghostID2 = CDef.PartyID_StoI( pair.Key );
				int theirJoin = joinOrder.IndexOf(data2.Profile.UserID);
				if( theirJoin < 0 || data2.Profile.PlayerType != ePLAYERTYPE.HUMAN_PLAYER ) theirJoin = joinOrder.Count;
				// Example: joinOrder is {10, 20}; party A is user 20 with 50 pts, party B is user
				// 10 with 50 pts and NPC C has 80 pts. For A, C counts by points, B counts by its
				// earlier join and A itself counts by nothing, so A is rank 3.
				if( totalPt2 > totalPt ) {
					rank++;
				} else if( totalPt2 == totalPt ){
					if (myJoin > theirJoin) {
						rank++;
					}else if (myJoin == theirJoin) {
						// The party's own entry fails every test and never raises its rank. Two
						// entries tied on all three keys share a rank.
						if(ghostID > ghostID2) rank++;
					}
				}
			}


			return rank;
		}

		/// <summary>バトル終了時結果。勝ち負けやバトルポイントや順位をまとめたもの</summary>
		public GAME_RESULT GetSubmitResult(string partyID, eTEAMID victoryTeam, eVICTORY_TYPE victoryType, List<int> joinOrder)
		{
			// partyID must already be registered; otherwise the indexer throws
			// KeyNotFoundException.
			return new GAME_RESULT
			{
				VictoryTeam = victoryTeam,
				VictoryType = victoryType,
				BattlePoint = m_dictData[partyID].BattlePoint.GetTotalPoint(),
				Rank = GetRank( partyID, joinOrder ),
			};
		}
	}
}
