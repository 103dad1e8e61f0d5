/*
 * Turns one split row of the potential table into a read-only object. Set reads 15 columns by
 * their Column indices, keeps only the icon as raw text, and converts the others with Utility
 * parse helpers into int, uint, byte or float fields. The getters expose what the last Set stored.
 * Index and format failures are rethrown with the row's first field appended.
 */
using System;

namespace Ord.Common
{
	/// <summary>
	/// MasterData - ポテンシャルマスタデータ
	/// 標準　ID : V19-143-1
	/// </summary>
	public class MPotentialMasterData : IOrdMasterData
	 {
		/// <summary>
		/// Ordinals are the column indices Set reads, from Id at 0 to Target_enemy_ally at 14, so
		/// rows need at least 15 fields. Moving a member moves the column that every later field is
		/// taken from.
		/// </summary>
		public enum Column:byte
		{
			Id,//
			Potential_name,//name
			Potential_category,//カテゴリ
			Targe_status_flag_p,//対象ステータスフラグ
			Potential_type,//効果対象区分
			Potential_race,//効果対象種族
			Targe_numeric_value_max_p,//対象魔法値　（最大）
			Targe_numeric_value_min_p,//対象魔法値　（最小）
			Unit_cost_potencial,//ユニットコスト対象ポテンシャル
			Potential_status,//対象ステータス
			Potential_number_ability,//能力値倍率
			Potential_num_limit,//上限
			Potential_info,//形容文
			Potential_icon,//表示アイコン
			Target_enemy_ally,//対象敵味方区分
		}
		int id;
		/// <summary>
		/// potential_name and potential_info are held as int, not text; potential_icon at index 13
		/// is the only string column.
		/// </summary>
		int potential_name;
		byte potential_category;
		/// <summary>
		/// Flag and target fields such as targe_status_flag_p, unit_cost_potencial and
		/// potential_status are uint, so their stored values are never negative.
		/// </summary>
		uint targe_status_flag_p;
		byte potential_type;
		byte potential_race;
		/// <summary>
		/// The max and min target values are separate int fields; Set stores each as parsed and
		/// does not compare them.
		/// </summary>
		int targe_numeric_value_max_p;
		int targe_numeric_value_min_p;
		uint unit_cost_potencial;
		uint potential_status;
		/// <summary>
		/// The ability multiplier is the one float in the row and is parsed with TryParseFloat.
		/// </summary>
		float potential_number_ability;
		int potential_num_limit;
		int potential_info;
		string potential_icon;
		byte target_enemy_ally;

		//-----------------------
		//--Getter-------
		//-----------------------
		public int ID    { get { return id; } }
		public int Potential_name   { get { return potential_name; } }
		public byte Potential_category   { get { return potential_category; } }
		public uint Targe_status_flag_p   { get { return targe_status_flag_p; } }
		public byte Potential_type   { get { return potential_type; } }
		public byte Potential_race   { get { return potential_race; } }
		public int Targe_numeric_value_max_p   { get { return targe_numeric_value_max_p; } }
		public int Targe_numeric_value_min_p   { get { return targe_numeric_value_min_p; } }
		public uint Unit_cost_potencial   { get { return unit_cost_potencial; } }
		public uint Potential_status   { get { return potential_status; } }
		public float Potential_number_ability   { get { return potential_number_ability; } }
		public int Potential_num_limit   { get { return potential_num_limit; } }
		public int Potential_info   { get { return potential_info; } }
		public string Potential_icon   { get { return potential_icon; } }
		public byte Target_enemy_ally   { get { return target_enemy_ally; } }

		//--Setter-----------
		public  void    Set(string[] masterData)
		{
			// Assignments run in column order; on a failure part way through, earlier fields keep
			// their new values and later ones keep what they held before.
			try
			{
				id = Utility.TryParseInt(masterData[(int)Column.Id]);
				potential_name = Utility.TryParseInt(masterData[(int)Column.Potential_name]);
				potential_category = Utility.TryParseByte(masterData[(int)Column.Potential_category]);
				targe_status_flag_p = Utility.TryParseUint(masterData[(int)Column.Targe_status_flag_p]);
				potential_type = Utility.TryParseByte(masterData[(int)Column.Potential_type]);
				potential_race = Utility.TryParseByte(masterData[(int)Column.Potential_race]);
				targe_numeric_value_max_p = Utility.TryParseInt(masterData[(int)Column.Targe_numeric_value_max_p]);
				targe_numeric_value_min_p = Utility.TryParseInt(masterData[(int)Column.Targe_numeric_value_min_p]);
				unit_cost_potencial = Utility.TryParseUint(masterData[(int)Column.Unit_cost_potencial]);
				potential_status = Utility.TryParseUint(masterData[(int)Column.Potential_status]);
				potential_number_ability = Utility.TryParseFloat(masterData[(int)Column.Potential_number_ability]);
				potential_num_limit = Utility.TryParseInt(masterData[(int)Column.Potential_num_limit]);
				potential_info = Utility.TryParseInt(masterData[(int)Column.Potential_info]);
				potential_icon = (masterData[(int)Column.Potential_icon]);
				target_enemy_ally = Utility.TryParseByte(masterData[(int)Column.Target_enemy_ally]);

			}
			catch (IndexOutOfRangeException e)
			{
				// The first field is only appended when the array is non-empty, because reading
				// index 0 of an empty row would throw a second time inside the handler. The
				// original exception is kept as the inner one.
				if (0 < masterData.Length) throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error " + masterData[(int)Column.Id], e);
				else throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty", e);
			}
			catch (FormatException e)
			{
				if (0 < masterData.Length) throw new FormatException($" CharaLevelMasterData : " + masterData[(int)Column.Id], e);
				else throw new FormatException($" CharaLevelMasterData : Empty", e);
			}
		}
	}
}
