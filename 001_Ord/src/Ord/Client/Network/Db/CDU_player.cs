/*
 * Answers player queries offline: every method ignores user_id, fills its outputs with fixed
 * values and reports success, and the update method stores nothing.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using Ord.Common;
using Ord.Common.PlayerData;

namespace Ord.Client.Network.Db {
/// <summary>
/// プレイヤー情報用DBI-CLT
/// </summary>
public class CDU_player
{
	//-----------------------------------------------------------------
	//! @brief	コンストラクタ
	//-----------------------------------------------------------------
	public CDU_player ()
	{
	}
	
	//-----------------------------------------------------------------
	//! @brief OfflineLuncher用プレイヤー名取得要求
	//-----------------------------------------------------------------
	public bool GetPlayerName ( int user_id, out string name, out int id_nickname, out int id_face, out byte set_corps_no )
	{
		name = "OfllinePlayer";
		id_nickname = 2;
		id_face = 2;
		set_corps_no = 0;
		return true;
	}
	
	//-----------------------------------------------------------------
	//! @brief set_corps_noカラム更新処理
	//-----------------------------------------------------------------
	public bool UpdateSetCorpsNo( int user_id, byte corps_no )
	{
		// Nothing is stored, so a later GetPlayerName still reports corps 0 whatever corps_no was
		// passed.
		return true;
	}

	/// <summary>
	/// プレイヤー全情報取得リクエスト用関数
	/// </summary>
	public bool GetPlayerData ( int user_id, out PlayerDataPlayer pdp )
	{
		// A new object is built on each call, so callers may change it without affecting each
		// other; set_corps_no here is 2, while GetPlayerName reports 0.
		pdp = new PlayerDataPlayer {
			user_id =				0,
			name =					"OfflienPlayer",
			nickname =				2,
			pt_black =				0,
			pt_goodgame =			0,
			cnt_maxunit = 			20,
			cnt_maxcorps_no =		2,
			set_corps_no =			2,
			uid_face =				1,
			cnt_material_tank_max =	200,
			cnt_material_tank =		20,
			pt_godlevel_exp =		0,
			num_godlevel =			2,
		};
		return true;
	}
}


}
