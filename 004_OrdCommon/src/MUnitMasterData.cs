/*
 * Builds a read-only unit record from one split CSV row. Set takes 21 fields in Column order and
 * converts each with a Utility parse helper into int, uint, short or byte, so unlike the other row
 * types here it stores no raw text. Getters return the values from the last Set call. Short rows
 * and format errors are rethrown with the row's first field attached.
 */
using System;

namespace Ord.Common
{
	/// <summary>
	/// MasterData - ユニットマスタデータ
	/// 標準　ID : V19-141-1
	/// </summary>
	public class MUnitMasterData : IOrdMasterData
	 {
		/// <summary>
		/// Ordinals double as column indices, from Id at 0 through Unit_enum at 20. A row needs at
		/// least 21 fields, and any later fields are not read.
		/// </summary>
		public enum Column:byte
		{
			Id,//
			Rarity,//レアリティ
			Type,//ユニット種別
			Cost,//配置コスト
			Hp,//HP
			Attack,//攻撃力
			Speed,//移動速度
			Visual_field,//視界
			Hold,//保有数
			Tribe,//陣営
			Atk_tolerance,//攻撃許容範囲
			Ride_type,//搭乗タイプ
			Skill_no,//標準スキルNo
			Ex_pote_set,//上書ポテンシャルセット番号
			Pote1_no,//初期ポテンシャル1
			Pote2_no,//初期ポテンシャル2
			Pote3_no,//初期ポテンシャル3
			Grow_pote_set,//成長ポテンシャルセット番号
			Skill_power,//スキル威力
			Se1,//効果音
			Unit_enum,//ユニット敵味方判定用
		}
		int id;
		byte rarity;
		byte type;
		byte cost;
		/// <summary>
		/// hp, attack and speed are short, so each lies between -32768 and 32767; rarity, type,
		/// cost, visual_field and hold are byte, 0 to 255.
		/// </summary>
		short hp;
		short attack;
		short speed;
		byte visual_field;
		byte hold;
		/// <summary>
		/// tribe and ride_type are uint rather than byte, which gives each 32 bits of room.
		/// </summary>
		uint tribe;
		byte atk_tolerance;
		uint ride_type;
		/// <summary>
		/// Skill and potential references (skill_no, ex_pote_set, pote1_no to pote3_no,
		/// grow_pote_set) are stored as plain int numbers; Set does not look them up in any other
		/// table.
		/// </summary>
		int skill_no;
		int ex_pote_set;
		int pote1_no;
		int pote2_no;
		int pote3_no;
		int grow_pote_set;
		byte skill_power;
		byte se1;
		short unit_enum;

		//-----------------------
		//--Getter-------
		//-----------------------
		public int ID    { get { return id; } }
		public byte Rarity   { get { return rarity; } }
		public byte Type   { get { return type; } }
		public byte Cost   { get { return cost; } }
		public short Hp   { get { return hp; } }
		public short Attack   { get { return attack; } }
		public short Speed   { get { return speed; } }
		public byte Visual_field   { get { return visual_field; } }
		public byte Hold   { get { return hold; } }
		public uint Tribe   { get { return tribe; } }
		public byte Atk_tolerance   { get { return atk_tolerance; } }
		public uint Ride_type   { get { return ride_type; } }
		public int Skill_no   { get { return skill_no; } }
		public int Ex_pote_set   { get { return ex_pote_set; } }
		public int Pote1_no   { get { return pote1_no; } }
		public int Pote2_no   { get { return pote2_no; } }
		public int Pote3_no   { get { return pote3_no; } }
		public int Grow_pote_set   { get { return grow_pote_set; } }
		public byte Skill_power   { get { return skill_power; } }
		public byte Se1   { get { return se1; } }
		public short Unit_enum   { get { return unit_enum; } }

		//--Setter-----------
		public  void    Set(string[] masterData)
		{
			try
			{
				// Assignments follow column order; a failure part way through leaves the earlier
				// fields updated.
				id = Utility.TryParseInt(masterData[(int)Column.Id]);
				rarity = Utility.TryParseByte(masterData[(int)Column.Rarity]);
				type = Utility.TryParseByte(masterData[(int)Column.Type]);
				cost = Utility.TryParseByte(masterData[(int)Column.Cost]);
				hp = Utility.TryParseShort(masterData[(int)Column.Hp]);
				attack = Utility.TryParseShort(masterData[(int)Column.Attack]);
				speed = Utility.TryParseShort(masterData[(int)Column.Speed]);
				visual_field = Utility.TryParseByte(masterData[(int)Column.Visual_field]);
				hold = Utility.TryParseByte(masterData[(int)Column.Hold]);
				tribe = Utility.TryParseUint(masterData[(int)Column.Tribe]);
				atk_tolerance = Utility.TryParseByte(masterData[(int)Column.Atk_tolerance]);
				ride_type = Utility.TryParseUint(masterData[(int)Column.Ride_type]);
				skill_no = Utility.TryParseInt(masterData[(int)Column.Skill_no]);
				ex_pote_set = Utility.TryParseInt(masterData[(int)Column.Ex_pote_set]);
				pote1_no = Utility.TryParseInt(masterData[(int)Column.Pote1_no]);
				pote2_no = Utility.TryParseInt(masterData[(int)Column.Pote2_no]);
				pote3_no = Utility.TryParseInt(masterData[(int)Column.Pote3_no]);
				grow_pote_set = Utility.TryParseInt(masterData[(int)Column.Grow_pote_set]);
				skill_power = Utility.TryParseByte(masterData[(int)Column.Skill_power]);
				se1 = Utility.TryParseByte(masterData[(int)Column.Se1]);
				unit_enum = Utility.TryParseShort(masterData[(int)Column.Unit_enum]);

			}
			catch (IndexOutOfRangeException e)
			{
				// An empty array takes the second branch, because reading masterData[0] would
				// throw again. Otherwise the Id text is appended, and the caught exception stays
				// as the inner one.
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
