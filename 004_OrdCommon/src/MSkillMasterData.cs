/*
 * Parses one split row of the skill table into a read-only object. Set walks all 57 Column indices
 * in order, stores the icon, both hit-effect names and the Effect text as raw strings, and
 * converts every other field with a Utility parse helper chosen by the field's type: int, uint,
 * short, byte or float. The row holds two effect blocks with the same eighteen columns, parsed
 * into parallel ef1_ and ef2_ fields, followed by chain, charge and shape settings. Getters only
 * return what the last Set stored. Short rows and format errors are rethrown with the row's first
 * field attached.
 */
using System;

namespace Ord.Common
{
	/// <summary>
	/// MasterData - スキルマスタデータ
	/// 標準　ID : V19-161-1
	/// </summary>
	public class MSkillMasterData : IOrdMasterData
	 {
		/// <summary>
		/// Each member's ordinal is the CSV column index Set reads, after a cast to int. The enum
		/// is byte-backed, so it can hold at most 256 members; it now spans 0 (Id) to 56
		/// (Target_color).
		/// </summary>
		public enum Column:byte
		{
			Id,//
			Attribute,//属性
			Skill_icon,//スキルアイコン
			Effect_trigger,//効果トリガー条件
			Effect_condition_type,//効果発動条件種別
			Effect_condition_element,//効果発動属性条件
			Effect_condition_race,//効果発動種族条件
			/// <summary>
			/// Columns 7 through 24 form the first effect block. Each member here has a twin in the
			/// second block exactly 18 indices later, e.g. Ef1_status 19 pairs with Ef2_status 37.
			/// </summary>
			Ef1_duration,//効果時間用フラグ1
			Ef1_special_skill_effect,//効果時間用フラグ 1または2のどちらかで立てればよい　混在不可
			Ef1_target_param,//影響先
			Ef1_target_unit_type,//影響先（ユニットタイプ）
			Ef1_target_potential,//影響先（特性）
			Ef1_target_skill_element,//影響先（属性）
			Ef1_target,//影響範囲
			Ef1_num,//影響数
			Ef1_num_of_target,//影響先ユニット数
			Ef1_unit_property,//影響先ユニット条件
			Ef1_race_flags,//影響先ユニット種族
			Ef1_target_cost,//影響先ユニットコスト
			Ef1_status,//影響効果
			Ef1_method,//補正方法
			Ef1_max,//補正最大値
			Ef1_min,//補正最小値
			Ef1_grade_power,//グレード補正量（設置のx）
			Ef1_hit_effect,//エフェクト
			/// <summary>
			/// The second effect block, columns 25 through 42, follows the same order as the first.
			/// Adding or removing a member here also moves Chain_magnification (43) and every
			/// column after it.
			/// </summary>
			Ef2_duration,//効果時間用フラグ
			Ef2_special_skill_effect,//効果時間用フラグ
			Ef2_target_param,//影響先
			Ef2_target_unit_type,//影響先（ユニットタイプ）
			Ef2_target_potential,//影響先（特性）
			Ef2_target_skill_element,//影響先（属性）
			Ef2_target,//影響範囲
			Ef2_num,//影響数
			Ef2_num_of_target,//影響先ユニット数
			Ef2_unit_property,//影響先ユニット条件
			Ef2_race_flags,//影響先ユニット種族
			Ef2_target_cost,//影響先ユニットコスト
			Ef2_status,//影響効果
			Ef2_method,//補正方法
			Ef2_max,//補正最大値
			Ef2_min,//補正最小値
			Ef2_grade_power,//グレード補正量（設置のx）
			Ef2_hit_effect,//エフェクト
			/// <summary>
			/// Trailing columns 43 to 56 follow both effect blocks; Target_color at 56 is the last
			/// index read, so a row must have at least 57 fields.
			/// </summary>
			Chain_magnification,//チェイン補正
			Chain_range,//チェイン範囲
			Init_charge,//初期チャージャ
			Charge_means,//チャージ手段
			Charge_coefficient,//チャージャー獲得倍率
			Target_shape,//形状
			Target_shape_note,//影響範囲上書き
			Shape_value1,//形状固有値①
			Shape_value2,//形状固有値②
			Shape_value3,//形状固有値③
			Effect_count,//発動回数
			Effect,//説明文
			Graph_coeff,//効果値加減フラグ
			Target_color,//画面表示色
		}
		/// <summary>
		/// Backing fields mirror the columns one to one, and their types fix the range of each
		/// stored value. ef1_grade_power, ef2_grade_power and the shape values are short (-32768 to
		/// 32767), the race, flag and cost fields are uint, and most small codes are byte (0 to
		/// 255).
		/// </summary>
		int id;
		byte attribute;
		string skill_icon;
		byte effect_trigger;
		byte effect_condition_type;
		byte effect_condition_element;
		uint effect_condition_race;
		byte ef1_duration;
		byte ef1_special_skill_effect;
		uint ef1_target_param;
		int ef1_target_unit_type;
		int ef1_target_potential;
		byte ef1_target_skill_element;
		uint ef1_target;
		byte ef1_num;
		byte ef1_num_of_target;
		uint ef1_unit_property;
		uint ef1_race_flags;
		uint ef1_target_cost;
		uint ef1_status;
		byte ef1_method;
		/// <summary>
		/// Effect 1's max and min corrections are float, unlike the integer fields around them; Set
		/// stores each as parsed and does not compare them.
		/// </summary>
		float ef1_max;
		float ef1_min;
		short ef1_grade_power;
		string ef1_hit_effect;
		byte ef2_duration;
		byte ef2_special_skill_effect;
		uint ef2_target_param;
		int ef2_target_unit_type;
		int ef2_target_potential;
		byte ef2_target_skill_element;
		uint ef2_target;
		byte ef2_num;
		byte ef2_num_of_target;
		uint ef2_unit_property;
		uint ef2_race_flags;
		uint ef2_target_cost;
		uint ef2_status;
		byte ef2_method;
		float ef2_max;
		float ef2_min;
		short ef2_grade_power;
		string ef2_hit_effect;
		/// <summary>
		/// chain_magnification is the only float outside the two effect blocks; chain_range,
		/// init_charge, charge_coefficient and the three shape values are short.
		/// </summary>
		float chain_magnification;
		short chain_range;
		short init_charge;
		byte charge_means;
		short charge_coefficient;
		byte target_shape;
		byte target_shape_note;
		short shape_value1;
		short shape_value2;
		short shape_value3;
		byte effect_count;
		string effect;
		byte graph_coeff	;
		byte target_color;

		//-----------------------
		//--Getter-------
		//-----------------------
		public int ID    { get { return id; } }
		/// <summary>
		/// Getters are read-only: outside code cannot change a row once Set has filled it, except
		/// by calling Set again, which overwrites every field it reaches.
		/// </summary>
		public byte Attribute   { get { return attribute; } }
		public string Skill_icon   { get { return skill_icon; } }
		public byte Effect_trigger   { get { return effect_trigger; } }
		public byte Effect_condition_type   { get { return effect_condition_type; } }
		public byte Effect_condition_element   { get { return effect_condition_element; } }
		public uint Effect_condition_race   { get { return effect_condition_race; } }
		public byte Ef1_duration   { get { return ef1_duration; } }
		public byte Ef1_special_skill_effect   { get { return ef1_special_skill_effect; } }
		public uint Ef1_target_param   { get { return ef1_target_param; } }
		public int Ef1_target_unit_type   { get { return ef1_target_unit_type; } }
		public int Ef1_target_potential   { get { return ef1_target_potential; } }
		public byte Ef1_target_skill_element   { get { return ef1_target_skill_element; } }
		public uint Ef1_target   { get { return ef1_target; } }
		public byte Ef1_num   { get { return ef1_num; } }
		public byte Ef1_num_of_target   { get { return ef1_num_of_target; } }
		public uint Ef1_unit_property   { get { return ef1_unit_property; } }
		public uint Ef1_race_flags   { get { return ef1_race_flags; } }
		public uint Ef1_target_cost   { get { return ef1_target_cost; } }
		public uint Ef1_status   { get { return ef1_status; } }
		public byte Ef1_method   { get { return ef1_method; } }
		public float Ef1_max   { get { return ef1_max; } }
		public float Ef1_min   { get { return ef1_min; } }
		public short Ef1_grade_power   { get { return ef1_grade_power; } }
		public string Ef1_hit_effect   { get { return ef1_hit_effect; } }
		public byte Ef2_duration   { get { return ef2_duration; } }
		public byte Ef2_special_skill_effect   { get { return ef2_special_skill_effect; } }
		public uint Ef2_target_param   { get { return ef2_target_param; } }
		public int Ef2_target_unit_type   { get { return ef2_target_unit_type; } }
		public int Ef2_target_potential   { get { return ef2_target_potential; } }
		public byte Ef2_target_skill_element   { get { return ef2_target_skill_element; } }
		public uint Ef2_target   { get { return ef2_target; } }
		public byte Ef2_num   { get { return ef2_num; } }
		public byte Ef2_num_of_target   { get { return ef2_num_of_target; } }
		public uint Ef2_unit_property   { get { return ef2_unit_property; } }
		public uint Ef2_race_flags   { get { return ef2_race_flags; } }
		public uint Ef2_target_cost   { get { return ef2_target_cost; } }
		public uint Ef2_status   { get { return ef2_status; } }
		public byte Ef2_method   { get { return ef2_method; } }
		public float Ef2_max   { get { return ef2_max; } }
		public float Ef2_min   { get { return ef2_min; } }
		public short Ef2_grade_power   { get { return ef2_grade_power; } }
		public string Ef2_hit_effect   { get { return ef2_hit_effect; } }
		public float Chain_magnification   { get { return chain_magnification; } }
		public short Chain_range   { get { return chain_range; } }
		public short Init_charge   { get { return init_charge; } }
		public byte Charge_means   { get { return charge_means; } }
		public short Charge_coefficient   { get { return charge_coefficient; } }
		public byte Target_shape   { get { return target_shape; } }
		public byte Target_shape_note   { get { return target_shape_note; } }
		public short Shape_value1   { get { return shape_value1; } }
		public short Shape_value2   { get { return shape_value2; } }
		public short Shape_value3   { get { return shape_value3; } }
		public byte Effect_count   { get { return effect_count; } }
		public string Effect   { get { return effect; } }
		public byte Graph_coeff	   { get { return graph_coeff; } }
		public byte Target_color   { get { return target_color; } }

		//--Setter-----------
		public  void    Set(string[] masterData)
		{
			// Fields are assigned in column order, one per index. If a read fails, fields already
			// assigned keep their new values and the remaining ones keep whatever they held
			// before.
			try
			{
				// Id is read first, from the same index 0 that the error handlers append to their
				// messages.
				id = Utility.TryParseInt(masterData[(int)Column.Id]);
				attribute = Utility.TryParseByte(masterData[(int)Column.Attribute]);
				// skill_icon is copied as the raw field text with no parse call.
				skill_icon = (masterData[(int)Column.Skill_icon]);
				effect_trigger = Utility.TryParseByte(masterData[(int)Column.Effect_trigger]);
				effect_condition_type = Utility.TryParseByte(masterData[(int)Column.Effect_condition_type]);
				effect_condition_element = Utility.TryParseByte(masterData[(int)Column.Effect_condition_element]);
				effect_condition_race = Utility.TryParseUint(masterData[(int)Column.Effect_condition_race]);
				ef1_duration = Utility.TryParseByte(masterData[(int)Column.Ef1_duration]);
				ef1_special_skill_effect = Utility.TryParseByte(masterData[(int)Column.Ef1_special_skill_effect]);
				ef1_target_param = Utility.TryParseUint(masterData[(int)Column.Ef1_target_param]);
				ef1_target_unit_type = Utility.TryParseInt(masterData[(int)Column.Ef1_target_unit_type]);
				ef1_target_potential = Utility.TryParseInt(masterData[(int)Column.Ef1_target_potential]);
				ef1_target_skill_element = Utility.TryParseByte(masterData[(int)Column.Ef1_target_skill_element]);
				ef1_target = Utility.TryParseUint(masterData[(int)Column.Ef1_target]);
				ef1_num = Utility.TryParseByte(masterData[(int)Column.Ef1_num]);
				ef1_num_of_target = Utility.TryParseByte(masterData[(int)Column.Ef1_num_of_target]);
				ef1_unit_property = Utility.TryParseUint(masterData[(int)Column.Ef1_unit_property]);
				ef1_race_flags = Utility.TryParseUint(masterData[(int)Column.Ef1_race_flags]);
				ef1_target_cost = Utility.TryParseUint(masterData[(int)Column.Ef1_target_cost]);
				ef1_status = Utility.TryParseUint(masterData[(int)Column.Ef1_status]);
				ef1_method = Utility.TryParseByte(masterData[(int)Column.Ef1_method]);
				ef1_max = Utility.TryParseFloat(masterData[(int)Column.Ef1_max]);
				ef1_min = Utility.TryParseFloat(masterData[(int)Column.Ef1_min]);
				ef1_grade_power = Utility.TryParseShort(masterData[(int)Column.Ef1_grade_power]);
				ef1_hit_effect = (masterData[(int)Column.Ef1_hit_effect]);
				// The second effect block repeats the first block's parse calls with the same
				// target types, reading indices 25 through 42.
				ef2_duration = Utility.TryParseByte(masterData[(int)Column.Ef2_duration]);
				ef2_special_skill_effect = Utility.TryParseByte(masterData[(int)Column.Ef2_special_skill_effect]);
				ef2_target_param = Utility.TryParseUint(masterData[(int)Column.Ef2_target_param]);
				ef2_target_unit_type = Utility.TryParseInt(masterData[(int)Column.Ef2_target_unit_type]);
				ef2_target_potential = Utility.TryParseInt(masterData[(int)Column.Ef2_target_potential]);
				ef2_target_skill_element = Utility.TryParseByte(masterData[(int)Column.Ef2_target_skill_element]);
				ef2_target = Utility.TryParseUint(masterData[(int)Column.Ef2_target]);
				ef2_num = Utility.TryParseByte(masterData[(int)Column.Ef2_num]);
				ef2_num_of_target = Utility.TryParseByte(masterData[(int)Column.Ef2_num_of_target]);
				ef2_unit_property = Utility.TryParseUint(masterData[(int)Column.Ef2_unit_property]);
				ef2_race_flags = Utility.TryParseUint(masterData[(int)Column.Ef2_race_flags]);
				ef2_target_cost = Utility.TryParseUint(masterData[(int)Column.Ef2_target_cost]);
				ef2_status = Utility.TryParseUint(masterData[(int)Column.Ef2_status]);
				ef2_method = Utility.TryParseByte(masterData[(int)Column.Ef2_method]);
				ef2_max = Utility.TryParseFloat(masterData[(int)Column.Ef2_max]);
				ef2_min = Utility.TryParseFloat(masterData[(int)Column.Ef2_min]);
				ef2_grade_power = Utility.TryParseShort(masterData[(int)Column.Ef2_grade_power]);
				ef2_hit_effect = (masterData[(int)Column.Ef2_hit_effect]);
				chain_magnification = Utility.TryParseFloat(masterData[(int)Column.Chain_magnification]);
				chain_range = Utility.TryParseShort(masterData[(int)Column.Chain_range]);
				init_charge = Utility.TryParseShort(masterData[(int)Column.Init_charge]);
				charge_means = Utility.TryParseByte(masterData[(int)Column.Charge_means]);
				charge_coefficient = Utility.TryParseShort(masterData[(int)Column.Charge_coefficient]);
				target_shape = Utility.TryParseByte(masterData[(int)Column.Target_shape]);
				target_shape_note = Utility.TryParseByte(masterData[(int)Column.Target_shape_note]);
				shape_value1 = Utility.TryParseShort(masterData[(int)Column.Shape_value1]);
				shape_value2 = Utility.TryParseShort(masterData[(int)Column.Shape_value2]);
				shape_value3 = Utility.TryParseShort(masterData[(int)Column.Shape_value3]);
				effect_count = Utility.TryParseByte(masterData[(int)Column.Effect_count]);
				// Effect text at index 54 is stored unparsed, like skill_icon and both hit-effect
				// fields.
				effect = (masterData[(int)Column.Effect]);
				graph_coeff = Utility.TryParseByte(masterData[(int)Column.Graph_coeff]);
				// Index 56 is the highest read, so a 56-field row gets through every earlier
				// assignment and fails only here.
				target_color = Utility.TryParseByte(masterData[(int)Column.Target_color]);

			}
			catch (IndexOutOfRangeException e)
			{
				// A row shorter than 57 fields lands here. The first field is appended only when
				// the array has one, since reading index 0 of an empty array would throw again
				// inside the handler. The original exception is kept as the inner exception.
				if (0 < masterData.Length) throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error " + masterData[(int)Column.Id], e);
				else throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty", e);
			}
			catch (FormatException e)
			{
				// A FormatException from any parse helper is rewrapped the same way, so the caller
				// sees which row's Id text was being processed. A null array is not caught by
				// either handler.
				if (0 < masterData.Length) throw new FormatException($" CharaLevelMasterData : " + masterData[(int)Column.Id], e);
				else throw new FormatException($" CharaLevelMasterData : Empty", e);
			}
		}
	}
}
