/*
 * Supplies one fixed battle-member record in place of a per-user lookup. The static constructor
 * builds a single shared PlayerDataBattleMember with 15 unit slots and default values. When
 * CDebugParam.Instance exists, the slots are overwritten from the debug default deck, optionally
 * with full or configured potentials. GetCorpsInUnit hands out that shared record and SetData
 * replaces it.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using Ord.Common;
using Ord.Common.PlayerData;

namespace Ord.Client.Network.Db {
/// <summary>
/// 部隊情報用DBI-CLT
/// </summary>
public class CDU_corps
{
	/// <summary>
	/// Single record shared by every instance and every GetCorpsInUnit call; SetData replaces it
	/// wholesale.
	/// </summary>
	private static PlayerDataBattleMember	sm_dummyData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CDU_corps ()
	{
	}

	static CDU_corps() {
		sm_dummyData = new PlayerDataBattleMember();
		sm_dummyData.aryCollectNo = new short[15];
		sm_dummyData.aryExPotential0 = new short[15];
		sm_dummyData.aryExPotential1 = new short[15];
		sm_dummyData.aryExPotential2 = new short[15];
		sm_dummyData.aryExPotential3 = new short[15];
		sm_dummyData.aryGrowth = new byte[15];
		sm_dummyData.aryPotential = new short[15][];
		sm_dummyData.arySkin = new byte[15];
		sm_dummyData.aryUnitAura = new bool[15];
		sm_dummyData.playerName = "OfflinePlayer";
		sm_dummyData.nickName = 2;
		sm_dummyData.playerIconUnitNo = 2;
		sm_dummyData.num_godlevel = 2;
		// Default slots hold unit numbers 2 through 16 (slot 0 gets 2, slot 14 gets 16), and each
		// potential row is given 5 entries.
		for( int i=0; i<15; ++i ) {
			sm_dummyData.aryCollectNo[i] = (short)(i+2);
			sm_dummyData.aryPotential[i] = new short[5];
		}

		// Without debug parameters the defaults above stay in place and no master data is read.
		if(CDebugParam.Instance == null) {
			return;
		}
		int[]	deckBuf = CDebugParam.Instance.GetDefaultDeck ();
		// Copies at most 15 deck entries; a shorter deck leaves the remaining slots at their
		// defaults.
		for( int i=0; i<15 && i<deckBuf.Length; ++i ) {
			int unitNo = deckBuf[i];
			sm_dummyData.aryCollectNo[i] = (short)unitNo;
			// Full-potential mode reads the unit's master row, then its extra and growth potential
			// sets; a growth setting of 0 picks the _a values and anything else the _b values, and
			// only the first four of the five potential entries are filled.
			if( CGameParam.Instance.Unit.UseFullPotencial ) {	// 最大ポテンシャル使用
				MUnitMasterData	unitMaster;
				MUnitMaster.Instance.TryGetMasterData( unitNo, out unitMaster );					
				MExtraPotentialMasterData	extraPotential;
				MExtraPotentialMaster.Instance.TryGetMasterData( unitMaster.Ex_pote_set, out extraPotential );
				MGrowthPotentialMasterData	basePotential;
				MGrowthPotentialMaster.Instance.TryGetMasterData( unitMaster.Grow_pote_set, out basePotential );
				
				sm_dummyData.aryGrowth[i] = (byte)4;
				sm_dummyData.aryExPotential0[i] = extraPotential.Ex_potential_1;
				sm_dummyData.aryExPotential1[i] = extraPotential.Ex_potential_2;
				sm_dummyData.aryExPotential2[i] = extraPotential.Ex_potential_3;
				sm_dummyData.aryExPotential3[i] = extraPotential.Ex_potential_4;
				if( CGameParam.Instance.Unit.FullPotencialGrowth == 0 ) {
					sm_dummyData.aryPotential[i][0] = basePotential.Growth_1_a;
					sm_dummyData.aryPotential[i][1] = basePotential.Growth_2_a;
					sm_dummyData.aryPotential[i][2] = basePotential.Growth_3_a;
					sm_dummyData.aryPotential[i][3] = basePotential.Growth_4_a;
				} else {
					sm_dummyData.aryPotential[i][0] = basePotential.Growth_1_b;
					sm_dummyData.aryPotential[i][1] = basePotential.Growth_2_b;
					sm_dummyData.aryPotential[i][2] = basePotential.Growth_3_b;
					sm_dummyData.aryPotential[i][3] = basePotential.Growth_4_b;
				}
			} else if( CGameParam.Instance.Unit.UseDummyPotencial ) {	// 所望のポテンシャル使用
				sm_dummyData.aryGrowth[i] = (byte)4;
				sm_dummyData.aryExPotential0[i] = CGameParam.Instance.Unit.DummyPotencial[0];
				sm_dummyData.aryExPotential1[i] = CGameParam.Instance.Unit.DummyPotencial[1];
				sm_dummyData.aryExPotential2[i] = CGameParam.Instance.Unit.DummyPotencial[2];
				sm_dummyData.aryExPotential3[i] = CGameParam.Instance.Unit.DummyPotencial[3];
				for( int j=0; j<sm_dummyData.aryPotential[i].Length; ++j ) {
					sm_dummyData.aryPotential[i][j] = CGameParam.Instance.Unit.DummyPotencial[4+j];
				}
			}
		}
	}

	/// <summary>
	/// 部隊情報取得要求用関数
	/// </summary>
	public bool GetCorpsInUnit ( int user_id, ref PlayerDataBattleMember pdbm )
	{
		// user_id is ignored; the caller receives the shared instance itself, so changes made
		// through pdbm show up for every later caller.
		pdbm = sm_dummyData;
		return true;
	}

	/// <summary>
	/// The static constructor always runs before this first static access, so the record passed
	/// here is not overwritten by the defaults.
	/// </summary>
	public static void SetData( PlayerDataBattleMember pdbm ) {
		sm_dummyData = pdbm;
	}
}
}
