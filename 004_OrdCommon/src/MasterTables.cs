/*
 * Turns rows of eight CSV master files into typed, read-only records and exposes one table object
 * per file. Each row class takes one row already split into a string array and reads each column
 * at the position given by its nested Column enum. It converts numeric columns with Utility parse
 * helpers and keeps text columns as given. Each table class derives from OrdMaster<T>, names its
 * CSV file through Filename, and in a private constructor puts an empty Dictionary<int, T> into
 * the inherited masterData field. The static readonly Instance is the only object of each table,
 * since no other constructor can be reached.
 */
namespace Ord.Common
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Record for one row of m_refer_status.csv. The fields are written only by Set, so after Set
	/// the object can only be read, through its get-only properties.
	/// </summary>
	public class MReferStatusMasterData : IOrdMasterData
	{
		/// <summary>
		/// Positions start at 0 in declaration order, so Id is index 0 and Gm_tool is index 4, and
		/// a row needs at least five fields. Moving or inserting a member shifts every later index,
		/// so the member order must match the CSV column order.
		/// </summary>
		public enum Column : byte
		{
			Id,
			Refer_category,
			Refer_category_id,
			Refer_count_category,
			Gm_tool
		}

		private int id;
		/// <summary>
		/// The three byte fields can only hold 0 to 255, whatever the CSV contains.
		/// </summary>
		private byte refer_category;
		private byte refer_category_id;
		private byte refer_count_category;
		/// <summary>
		/// Stored exactly as it appears in the row, with no parsing or trimming.
		/// </summary>
		private string gm_tool;

		public int ID
		{
			get { return this.id; }
		}

		public byte Refer_category
		{
			get { return this.refer_category; }
		}

		public byte Refer_category_id
		{
			get { return this.refer_category_id; }
		}

		public byte Refer_count_category
		{
			get { return this.refer_count_category; }
		}

		public string Gm_tool
		{
			get { return this.gm_tool; }
		}

		/// <summary>
		/// Fills the fields in column order from one row. Indexes above 4 are never read, so extra
		/// trailing fields are ignored. Fields are assigned one by one, so if a short row fails,
		/// the fields before the missing column already hold their new values.
		/// </summary>
		public void Set(string[] masterData)
		{
		    try
		    {
			    // Column is a byte enum, so each member is cast to int before it is used as an
			    // array index.
			    this.id = Utility.TryParseInt(masterData[(int)Column.Id],0);
			    this.refer_category = Utility.TryParseByte(masterData[(int)Column.Refer_category],0);
			    this.refer_category_id = Utility.TryParseByte(masterData[(int)Column.Refer_category_id],0);
			    this.refer_count_category = Utility.TryParseByte(masterData[(int)Column.Refer_count_category],0);
			    this.gm_tool = masterData[(int)Column.Gm_tool];
            }
            catch (IndexOutOfRangeException e) {
                // Reached when the row has fewer than five fields. Index 0 can be read whenever
                // Length is above zero, so the first field is appended to the message to identify
                // the failing row. An empty array takes the Empty message instead. Both branches
                // keep the original exception as the inner exception.
                if(0 < masterData.Length) {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error "+masterData[(int)Column.Id], e);
                }
                throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty",e);
            }
            catch (FormatException e) {
                // Wraps any FormatException raised inside the try block, with the same choice
                // between the first field and Empty. Exceptions of other types pass through
                // unwrapped.
                if(0 < masterData.Length) {
                    throw new FormatException(" CharaLevelMasterData : "+masterData[(int)Column.Id],e);
                }else
                throw new FormatException(" CharaLevelMasterData : Empty",e);
            }
		}
	}

	/// <summary>
	/// Table for m_refer_status.csv. It is sealed and its constructor is private, so Instance is
	/// its only object.
	/// </summary>
	public sealed class MReferStatusMaster : OrdMaster<MReferStatusMasterData>
	{
		/// <summary>
		/// The runtime runs this initializer once, before Instance is first read, so Instance never
		/// returns null.
		/// </summary>
		private static readonly MReferStatusMaster instance = new MReferStatusMaster();

		/// <summary>
		/// A fixed string, so renaming the CSV file means changing this value.
		/// </summary>
		public override string Filename
		{
			get { return "m_refer_status.csv"; }
		}

		public static MReferStatusMaster Instance
		{
			get { return instance; }
		}

		private MReferStatusMaster()
		{
			// Starts empty. masterData is inherited from OrdMaster and keyed by int.
			masterData = new Dictionary<int, MReferStatusMasterData>();
		}
	}

	/// <summary>
	/// Record for one row of m_unit_voice.csv: an ID followed by five Condition/Cue_id pairs that
	/// sit side by side in the row.
	/// </summary>
	public class MUnitVoiceMasterData : IOrdMasterData
	{
		/// <summary>
		/// The pairs alternate from index 1: Condition_n is at 2n−1 and Cue_id_n is at 2n. For
		/// example, Condition_3 is 5 and Cue_id_3 is 6. Cue_id_5 is 10, so a row needs eleven
		/// fields.
		/// </summary>
		public enum Column : byte
		{
			Id,
			Condition_1,
			Cue_id_1,
			Condition_2,
			Cue_id_2,
			Condition_3,
			Cue_id_3,
			Condition_4,
			Cue_id_4,
			Condition_5,
			Cue_id_5
		}

		private int id;
		/// <summary>
		/// Condition fields are bytes limited to 0 to 255, and Cue_id fields stay as raw strings.
		/// </summary>
		private byte condition_1;
		private string cue_id_1;
		private byte condition_2;
		private string cue_id_2;
		private byte condition_3;
		private string cue_id_3;
		private byte condition_4;
		private string cue_id_4;
		private byte condition_5;
		private string cue_id_5;

		public int ID
		{
			get { return this.id; }
		}

		public byte Condition_1
		{
			get { return this.condition_1; }
		}

		public string Cue_id_1
		{
			get { return this.cue_id_1; }
		}

		public byte Condition_2
		{
			get { return this.condition_2; }
		}

		public string Cue_id_2
		{
			get { return this.cue_id_2; }
		}

		public byte Condition_3
		{
			get { return this.condition_3; }
		}

		public string Cue_id_3
		{
			get { return this.cue_id_3; }
		}

		public byte Condition_4
		{
			get { return this.condition_4; }
		}

		public string Cue_id_4
		{
			get { return this.cue_id_4; }
		}

		public byte Condition_5
		{
			get { return this.condition_5; }
		}

		public string Cue_id_5
		{
			get { return this.cue_id_5; }
		}

		/// <summary>
		/// Reads the pairs in order, parsing each Condition as a byte and copying each Cue_id
		/// unchanged. A row of seven fields sets pairs 1 to 3 and then fails reading index 7,
		/// leaving the fields after it untouched.
		/// </summary>
		public void Set(string[] masterData)
		{
		    try
		    {
			    this.id = Utility.TryParseInt(masterData[(int)Column.Id],0);
			    this.condition_1 = Utility.TryParseByte(masterData[(int)Column.Condition_1],0);
			    this.cue_id_1 = masterData[(int)Column.Cue_id_1];
			    this.condition_2 = Utility.TryParseByte(masterData[(int)Column.Condition_2],0);
			    this.cue_id_2 = masterData[(int)Column.Cue_id_2];
			    this.condition_3 = Utility.TryParseByte(masterData[(int)Column.Condition_3],0);
			    this.cue_id_3 = masterData[(int)Column.Cue_id_3];
			    this.condition_4 = Utility.TryParseByte(masterData[(int)Column.Condition_4],0);
			    this.cue_id_4 = masterData[(int)Column.Cue_id_4];
			    this.condition_5 = Utility.TryParseByte(masterData[(int)Column.Condition_5],0);
			    this.cue_id_5 = masterData[(int)Column.Cue_id_5];
            }
            catch (IndexOutOfRangeException e) {
                // Same wrapping as the other row types: when a first field exists it is added to
                // the message, and the caught exception becomes the inner exception.
                if(0 < masterData.Length) {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error "+masterData[(int)Column.Id], e);
                }
                throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty",e);
            }
            catch (FormatException e) {
                // An empty row cannot reach this point through a parse helper, because reading
                // index 0 would already have thrown IndexOutOfRangeException. The Empty branch is
                // kept to match the other catch.
                if(0 < masterData.Length) {
                    throw new FormatException(" CharaLevelMasterData : "+masterData[(int)Column.Id],e);
                }else
                throw new FormatException(" CharaLevelMasterData : Empty",e);
            }
		}
	}

	/// <summary>
	/// Table for m_unit_voice.csv, holding MUnitVoiceMasterData records under int keys.
	/// </summary>
	public sealed class MUnitVoiceMaster : OrdMaster<MUnitVoiceMasterData>
	{
		/// <summary>
		/// Created once by the static initializer. The private constructor below stops any other
		/// instance from being made.
		/// </summary>
		private static readonly MUnitVoiceMaster instance = new MUnitVoiceMaster();

		/// <summary>
		/// Fixed file name that this table reports for itself.
		/// </summary>
		public override string Filename
		{
			get { return "m_unit_voice.csv"; }
		}

		public static MUnitVoiceMaster Instance
		{
			get { return instance; }
		}

		private MUnitVoiceMaster()
		{
			// Starts with an empty dictionary. Records are added elsewhere.
			masterData = new Dictionary<int, MUnitVoiceMasterData>();
		}
	}

	/// <summary>
	/// Record for one row of m_note.csv, which has three columns.
	/// </summary>
	public class MNoteMasterData : IOrdMasterData
	{
		/// <summary>
		/// Positions 0 to 2, so a row needs three fields. The text column comes before the byte
		/// column.
		/// </summary>
		public enum Column : byte
		{
			Id,
			Category_battle_error_message,
			Battle_error_message
		}

		private int id;
		private string category_battle_error_message;
		/// <summary>
		/// Stored as a byte from 0 to 255, while the Category_ column before it is kept as a
		/// string.
		/// </summary>
		private byte battle_error_message;

		public int ID
		{
			get { return this.id; }
		}

		public string Category_battle_error_message
		{
			get { return this.category_battle_error_message; }
		}

		public byte Battle_error_message
		{
			get { return this.battle_error_message; }
		}

		/// <summary>
		/// Reads index 0 as an int, index 1 as text and index 2 as a byte. A two-field row fails
		/// only at the last step, after id and the category text are already set.
		/// </summary>
		public void Set(string[] masterData)
		{
		    try
		    {
			    this.id = Utility.TryParseInt(masterData[(int)Column.Id],0);
			    this.category_battle_error_message = masterData[(int)Column.Category_battle_error_message];
			    this.battle_error_message = Utility.TryParseByte(masterData[(int)Column.Battle_error_message],0);
            }
            catch (IndexOutOfRangeException e) {
                // Same first-field-or-Empty wrapping as the other row types, with the original
                // exception kept inside.
                if(0 < masterData.Length) {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error "+masterData[(int)Column.Id], e);
                }
                throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty",e);
            }
            catch (FormatException e) {
                // Wraps any FormatException raised by the two parse helper calls in the try block.
                if(0 < masterData.Length) {
                    throw new FormatException(" CharaLevelMasterData : "+masterData[(int)Column.Id],e);
                }else
                throw new FormatException(" CharaLevelMasterData : Empty",e);
            }
		}
	}

	/// <summary>
	/// Table for m_note.csv. Instance is its only object.
	/// </summary>
	public sealed class MNoteMaster : OrdMaster<MNoteMasterData>
	{
		/// <summary>
		/// Set once by the static initializer and never reassigned, because the field is readonly.
		/// </summary>
		private static readonly MNoteMaster instance = new MNoteMaster();

		/// <summary>
		/// Fixed file name for this table.
		/// </summary>
		public override string Filename
		{
			get { return "m_note.csv"; }
		}

		public static MNoteMaster Instance
		{
			get { return instance; }
		}

		private MNoteMaster()
		{
			// Starts empty, keyed by int.
			masterData = new Dictionary<int, MNoteMasterData>();
		}
	}

	/// <summary>
	/// Record for one row of m_event_point_rank.csv. Indexes 1 to 5 are float columns, 6 to 12 are
	/// int columns, and a text column comes last.
	/// </summary>
	public class MEventPointRankMasterData : IOrdMasterData
	{
		/// <summary>
		/// Icon is at position 13, so a row needs fourteen fields. The float and int groups are
		/// contiguous, so inserting a column in either group shifts every index after it.
		/// </summary>
		public enum Column : byte
		{
			Id,
			Rankup_point,
			Rankdown_point,
			High_rank_point,
			Mid_rank_point,
			Low_rank_point,
			Big_victory_point,
			Victory_point,
			Defeat_point,
			Big_defeat_point,
			Rank_base_point,
			Battle_base_point,
			Battle_max_point,
			Icon
		}

		private int id;
		/// <summary>
		/// These five fields are floats and go through TryParseFloat. The remaining numeric fields
		/// are ints and go through TryParseInt.
		/// </summary>
		private float rankup_point;
		private float rankdown_point;
		private float high_rank_point;
		private float mid_rank_point;
		private float low_rank_point;
		private int big_victory_point;
		private int victory_point;
		private int defeat_point;
		private int big_defeat_point;
		private int rank_base_point;
		private int battle_base_point;
		private int battle_max_point;
		/// <summary>
		/// Copied from the last column as-is, with no parsing.
		/// </summary>
		private string icon;

		public int ID
		{
			get { return this.id; }
		}

		public float Rankup_point
		{
			get { return this.rankup_point; }
		}

		public float Rankdown_point
		{
			get { return this.rankdown_point; }
		}

		public float High_rank_point
		{
			get { return this.high_rank_point; }
		}

		public float Mid_rank_point
		{
			get { return this.mid_rank_point; }
		}

		public float Low_rank_point
		{
			get { return this.low_rank_point; }
		}

		public int Big_victory_point
		{
			get { return this.big_victory_point; }
		}

		public int Victory_point
		{
			get { return this.victory_point; }
		}

		public int Defeat_point
		{
			get { return this.defeat_point; }
		}

		public int Big_defeat_point
		{
			get { return this.big_defeat_point; }
		}

		public int Rank_base_point
		{
			get { return this.rank_base_point; }
		}

		public int Battle_base_point
		{
			get { return this.battle_base_point; }
		}

		public int Battle_max_point
		{
			get { return this.battle_max_point; }
		}

		public string Icon
		{
			get { return this.icon; }
		}

		/// <summary>
		/// Parses in column order: five floats, then seven ints, then copies the icon text. A
		/// failure at any index leaves the fields before it already overwritten.
		/// </summary>
		public void Set(string[] masterData)
		{
		    try
		    {
			    this.id = Utility.TryParseInt(masterData[(int)Column.Id],0);
			    this.rankup_point = Utility.TryParseFloat(masterData[(int)Column.Rankup_point],0);
			    this.rankdown_point = Utility.TryParseFloat(masterData[(int)Column.Rankdown_point],0);
			    this.high_rank_point = Utility.TryParseFloat(masterData[(int)Column.High_rank_point],0);
			    this.mid_rank_point = Utility.TryParseFloat(masterData[(int)Column.Mid_rank_point],0);
			    this.low_rank_point = Utility.TryParseFloat(masterData[(int)Column.Low_rank_point],0);
			    this.big_victory_point = Utility.TryParseInt(masterData[(int)Column.Big_victory_point],0);
			    this.victory_point = Utility.TryParseInt(masterData[(int)Column.Victory_point],0);
			    this.defeat_point = Utility.TryParseInt(masterData[(int)Column.Defeat_point],0);
			    this.big_defeat_point = Utility.TryParseInt(masterData[(int)Column.Big_defeat_point],0);
			    this.rank_base_point = Utility.TryParseInt(masterData[(int)Column.Rank_base_point],0);
			    this.battle_base_point = Utility.TryParseInt(masterData[(int)Column.Battle_base_point],0);
			    this.battle_max_point = Utility.TryParseInt(masterData[(int)Column.Battle_max_point],0);
			    this.icon = masterData[(int)Column.Icon];
            }
            catch (IndexOutOfRangeException e) {
                // A row shorter than fourteen fields lands here, with the first field added to the
                // message when one exists.
                if(0 < masterData.Length) {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error "+masterData[(int)Column.Id], e);
                }
                throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty",e);
            }
            catch (FormatException e) {
                // Wraps a FormatException raised by any of the float or int helpers above.
                if(0 < masterData.Length) {
                    throw new FormatException(" CharaLevelMasterData : "+masterData[(int)Column.Id],e);
                }else
                throw new FormatException(" CharaLevelMasterData : Empty",e);
            }
		}
	}

	/// <summary>
	/// Table for m_event_point_rank.csv. It is sealed and has a private constructor.
	/// </summary>
	public sealed class MEventPointRankMaster : OrdMaster<MEventPointRankMasterData>
	{
		/// <summary>
		/// Static readonly, so every read of Instance returns this same object.
		/// </summary>
		private static readonly MEventPointRankMaster instance = new MEventPointRankMaster();

		/// <summary>
		/// Fixed file name for this table.
		/// </summary>
		public override string Filename
		{
			get { return "m_event_point_rank.csv"; }
		}

		public static MEventPointRankMaster Instance
		{
			get { return instance; }
		}

		private MEventPointRankMaster()
		{
			// Starts empty, keyed by int.
			masterData = new Dictionary<int, MEventPointRankMasterData>();
		}
	}

	/// <summary>
	/// Record for one row of m_unit_list.csv. At eighteen columns it is the widest table in this
	/// file, and it mixes int, byte and text values.
	/// </summary>
	public class MUnitListMasterData : IOrdMasterData
	{
		/// <summary>
		/// Expoint_ex4 is at position 17, so a row needs eighteen fields. The three Recommend_unit
		/// columns sit at 9 to 11 and the five Expoint columns at 13 to 17.
		/// </summary>
		public enum Column : byte
		{
			Id,
			Id_from_unit_status,
			Unit_name,
			Id_skin,
			Id_normal_atk_effect,
			Id_3d_model,
			Id_card,
			Flag_unloked,
			Card_effect,
			Recommend_unit_1,
			Recommend_unit_2,
			Recommend_unit_3,
			Unit_exp_flag,
			Expoint_def,
			Expoint_ex1,
			Expoint_ex2,
			Expoint_ex3,
			Expoint_ex4
		}

		private int id;
		private int id_from_unit_status;
		private string unit_name;
		/// <summary>
		/// The byte fields here (id_skin, flag_unloked and unit_exp_flag) hold 0 to 255. The Id_
		/// columns at 4 to 6 are strings, not numbers, and are copied unchanged.
		/// </summary>
		private byte id_skin;
		private string id_normal_atk_effect;
		private string id_3d_model;
		private string id_card;
		private byte flag_unloked;
		private string card_effect;
		/// <summary>
		/// The Recommend_unit values are stored as plain ints. Nothing here checks them against any
		/// table.
		/// </summary>
		private int recommend_unit_1;
		private int recommend_unit_2;
		private int recommend_unit_3;
		private byte unit_exp_flag;
		private int expoint_def;
		private int expoint_ex1;
		private int expoint_ex2;
		private int expoint_ex3;
		private int expoint_ex4;

		public int ID
		{
			get { return this.id; }
		}

		public int Id_from_unit_status
		{
			get { return this.id_from_unit_status; }
		}

		public string Unit_name
		{
			get { return this.unit_name; }
		}

		public byte Id_skin
		{
			get { return this.id_skin; }
		}

		public string Id_normal_atk_effect
		{
			get { return this.id_normal_atk_effect; }
		}

		public string Id_3d_model
		{
			get { return this.id_3d_model; }
		}

		public string Id_card
		{
			get { return this.id_card; }
		}

		public byte Flag_unloked
		{
			get { return this.flag_unloked; }
		}

		public string Card_effect
		{
			get { return this.card_effect; }
		}

		public int Recommend_unit_1
		{
			get { return this.recommend_unit_1; }
		}

		public int Recommend_unit_2
		{
			get { return this.recommend_unit_2; }
		}

		public int Recommend_unit_3
		{
			get { return this.recommend_unit_3; }
		}

		public byte Unit_exp_flag
		{
			get { return this.unit_exp_flag; }
		}

		public int Expoint_def
		{
			get { return this.expoint_def; }
		}

		public int Expoint_ex1
		{
			get { return this.expoint_ex1; }
		}

		public int Expoint_ex2
		{
			get { return this.expoint_ex2; }
		}

		public int Expoint_ex3
		{
			get { return this.expoint_ex3; }
		}

		public int Expoint_ex4
		{
			get { return this.expoint_ex4; }
		}

		/// <summary>
		/// Copies the text columns (2, 4, 5, 6 and 8) as they are and parses every other column.
		/// Processing stops at the first exception, so fields after it keep whatever values they
		/// held before this call.
		/// </summary>
		public void Set(string[] masterData)
		{
		    try
		    {
			    this.id = Utility.TryParseInt(masterData[(int)Column.Id],0);
			    this.id_from_unit_status = Utility.TryParseInt(masterData[(int)Column.Id_from_unit_status],0);
			    this.unit_name = masterData[(int)Column.Unit_name];
			    this.id_skin = Utility.TryParseByte(masterData[(int)Column.Id_skin],0);
			    this.id_normal_atk_effect = masterData[(int)Column.Id_normal_atk_effect];
			    this.id_3d_model = masterData[(int)Column.Id_3d_model];
			    this.id_card = masterData[(int)Column.Id_card];
			    this.flag_unloked = Utility.TryParseByte(masterData[(int)Column.Flag_unloked],0);
			    this.card_effect = masterData[(int)Column.Card_effect];
			    this.recommend_unit_1 = Utility.TryParseInt(masterData[(int)Column.Recommend_unit_1],0);
			    this.recommend_unit_2 = Utility.TryParseInt(masterData[(int)Column.Recommend_unit_2],0);
			    this.recommend_unit_3 = Utility.TryParseInt(masterData[(int)Column.Recommend_unit_3],0);
			    this.unit_exp_flag = Utility.TryParseByte(masterData[(int)Column.Unit_exp_flag],0);
			    this.expoint_def = Utility.TryParseInt(masterData[(int)Column.Expoint_def],0);
			    this.expoint_ex1 = Utility.TryParseInt(masterData[(int)Column.Expoint_ex1],0);
			    this.expoint_ex2 = Utility.TryParseInt(masterData[(int)Column.Expoint_ex2],0);
			    this.expoint_ex3 = Utility.TryParseInt(masterData[(int)Column.Expoint_ex3],0);
			    this.expoint_ex4 = Utility.TryParseInt(masterData[(int)Column.Expoint_ex4],0);
            }
            catch (IndexOutOfRangeException e) {
                // A row shorter than eighteen fields is reported here, with its first field in the
                // message when one exists.
                if(0 < masterData.Length) {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error "+masterData[(int)Column.Id], e);
                }
                throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty",e);
            }
            catch (FormatException e) {
                // Wraps a FormatException from any of the int or byte parses above.
                if(0 < masterData.Length) {
                    throw new FormatException(" CharaLevelMasterData : "+masterData[(int)Column.Id],e);
                }else
                throw new FormatException(" CharaLevelMasterData : Empty",e);
            }
		}
	}

	/// <summary>
	/// Table for m_unit_list.csv. Instance is its only object.
	/// </summary>
	public sealed class MUnitListMaster : OrdMaster<MUnitListMasterData>
	{
		/// <summary>
		/// Created once by the static initializer.
		/// </summary>
		private static readonly MUnitListMaster instance = new MUnitListMaster();

		/// <summary>
		/// Fixed file name for this table.
		/// </summary>
		public override string Filename
		{
			get { return "m_unit_list.csv"; }
		}

		public static MUnitListMaster Instance
		{
			get { return instance; }
		}

		private MUnitListMaster()
		{
			// Starts empty, keyed by int.
			masterData = new Dictionary<int, MUnitListMasterData>();
		}
	}

	/// <summary>
	/// Record for one row of m_growth_potential.csv: an ID, five groups of (a, b, material_num),
	/// and a final Released_growth column.
	/// </summary>
	public class MGrowthPotentialMasterData : IOrdMasterData
	{
		/// <summary>
		/// Group n starts at 3n−2. For example, Growth_2_a is 4, Growth_2_b is 5 and
		/// Growth_2_material_num is 6. Released_growth is 16, so a row needs seventeen fields.
		/// </summary>
		public enum Column : byte
		{
			Id,
			Growth_1_a,
			Growth_1_b,
			Growth_1_material_num,
			Growth_2_a,
			Growth_2_b,
			Growth_2_material_num,
			Growth_3_a,
			Growth_3_b,
			Growth_3_material_num,
			Growth_4_a,
			Growth_4_b,
			Growth_4_material_num,
			Growth_5_a,
			Growth_5_b,
			Growth_5_material_num,
			Released_growth
		}

		private int id;
		/// <summary>
		/// The a and b values are shorts limited to −32768 to 32767, while each material count is a
		/// full int.
		/// </summary>
		private short growth_1_a;
		private short growth_1_b;
		private int growth_1_material_num;
		private short growth_2_a;
		private short growth_2_b;
		private int growth_2_material_num;
		private short growth_3_a;
		private short growth_3_b;
		private int growth_3_material_num;
		private short growth_4_a;
		private short growth_4_b;
		private int growth_4_material_num;
		private short growth_5_a;
		private short growth_5_b;
		private int growth_5_material_num;
		private int released_growth;

		public int ID
		{
			get { return this.id; }
		}

		public short Growth_1_a
		{
			get { return this.growth_1_a; }
		}

		public short Growth_1_b
		{
			get { return this.growth_1_b; }
		}

		public int Growth_1_material_num
		{
			get { return this.growth_1_material_num; }
		}

		public short Growth_2_a
		{
			get { return this.growth_2_a; }
		}

		public short Growth_2_b
		{
			get { return this.growth_2_b; }
		}

		public int Growth_2_material_num
		{
			get { return this.growth_2_material_num; }
		}

		public short Growth_3_a
		{
			get { return this.growth_3_a; }
		}

		public short Growth_3_b
		{
			get { return this.growth_3_b; }
		}

		public int Growth_3_material_num
		{
			get { return this.growth_3_material_num; }
		}

		public short Growth_4_a
		{
			get { return this.growth_4_a; }
		}

		public short Growth_4_b
		{
			get { return this.growth_4_b; }
		}

		public int Growth_4_material_num
		{
			get { return this.growth_4_material_num; }
		}

		public short Growth_5_a
		{
			get { return this.growth_5_a; }
		}

		public short Growth_5_b
		{
			get { return this.growth_5_b; }
		}

		public int Growth_5_material_num
		{
			get { return this.growth_5_material_num; }
		}

		public int Released_growth
		{
			get { return this.released_growth; }
		}

		/// <summary>
		/// Parses each group as short, short, int, then Released_growth as an int, following the
		/// column order.
		/// </summary>
		public void Set(string[] masterData)
		{
		    try
		    {
			    this.id = Utility.TryParseInt(masterData[(int)Column.Id],0);
			    this.growth_1_a = Utility.TryParseShort(masterData[(int)Column.Growth_1_a],0);
			    this.growth_1_b = Utility.TryParseShort(masterData[(int)Column.Growth_1_b],0);
			    this.growth_1_material_num = Utility.TryParseInt(masterData[(int)Column.Growth_1_material_num],0);
			    this.growth_2_a = Utility.TryParseShort(masterData[(int)Column.Growth_2_a],0);
			    this.growth_2_b = Utility.TryParseShort(masterData[(int)Column.Growth_2_b],0);
			    this.growth_2_material_num = Utility.TryParseInt(masterData[(int)Column.Growth_2_material_num],0);
			    this.growth_3_a = Utility.TryParseShort(masterData[(int)Column.Growth_3_a],0);
			    this.growth_3_b = Utility.TryParseShort(masterData[(int)Column.Growth_3_b],0);
			    this.growth_3_material_num = Utility.TryParseInt(masterData[(int)Column.Growth_3_material_num],0);
			    this.growth_4_a = Utility.TryParseShort(masterData[(int)Column.Growth_4_a],0);
			    this.growth_4_b = Utility.TryParseShort(masterData[(int)Column.Growth_4_b],0);
			    this.growth_4_material_num = Utility.TryParseInt(masterData[(int)Column.Growth_4_material_num],0);
			    this.growth_5_a = Utility.TryParseShort(masterData[(int)Column.Growth_5_a],0);
			    this.growth_5_b = Utility.TryParseShort(masterData[(int)Column.Growth_5_b],0);
			    this.growth_5_material_num = Utility.TryParseInt(masterData[(int)Column.Growth_5_material_num],0);
			    this.released_growth = Utility.TryParseInt(masterData[(int)Column.Released_growth],0);
            }
            catch (IndexOutOfRangeException e) {
                // A row shorter than seventeen fields is reported here, with the original
                // exception as the inner exception.
                if(0 < masterData.Length) {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error "+masterData[(int)Column.Id], e);
                }
                throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty",e);
            }
            catch (FormatException e) {
                // Wraps a FormatException from any short or int parse in the try block.
                if(0 < masterData.Length) {
                    throw new FormatException(" CharaLevelMasterData : "+masterData[(int)Column.Id],e);
                }else
                throw new FormatException(" CharaLevelMasterData : Empty",e);
            }
		}
	}

	/// <summary>
	/// Table for m_growth_potential.csv. It is sealed and has a private constructor.
	/// </summary>
	public sealed class MGrowthPotentialMaster : OrdMaster<MGrowthPotentialMasterData>
	{
		/// <summary>
		/// Set once by the static initializer and never replaced.
		/// </summary>
		private static readonly MGrowthPotentialMaster instance = new MGrowthPotentialMaster();

		/// <summary>
		/// Fixed file name for this table.
		/// </summary>
		public override string Filename
		{
			get { return "m_growth_potential.csv"; }
		}

		public static MGrowthPotentialMaster Instance
		{
			get { return instance; }
		}

		private MGrowthPotentialMaster()
		{
			// Starts empty, keyed by int.
			masterData = new Dictionary<int, MGrowthPotentialMasterData>();
		}
	}

	/// <summary>
	/// Record for one row of m_growth_material.csv: three material/count pairs and a trailing
	/// switch item column.
	/// </summary>
	public class MGrowthMaterialMasterData : IOrdMasterData
	{
		/// <summary>
		/// The pairs sit at indexes 1–2, 3–4 and 5–6, and Grow_switch_item_id is at 7, so a row
		/// needs eight fields.
		/// </summary>
		public enum Column : byte
		{
			Id,
			Growth_material_1,
			Grouth_material_num_1,
			Growth_material_2,
			Grouth_material_num_2,
			Growth_material_3,
			Grouth_material_num_3,
			Grow_switch_item_id
		}

		private int id;
		/// <summary>
		/// Material identifiers and the switch item are bytes from 0 to 255. The counts are ints.
		/// </summary>
		private byte growth_material_1;
		private int grouth_material_num_1;
		private byte growth_material_2;
		private int grouth_material_num_2;
		private byte growth_material_3;
		private int grouth_material_num_3;
		private byte grow_switch_item_id;

		public int ID
		{
			get { return this.id; }
		}

		public byte Growth_material_1
		{
			get { return this.growth_material_1; }
		}

		public int Grouth_material_num_1
		{
			get { return this.grouth_material_num_1; }
		}

		public byte Growth_material_2
		{
			get { return this.growth_material_2; }
		}

		public int Grouth_material_num_2
		{
			get { return this.grouth_material_num_2; }
		}

		public byte Growth_material_3
		{
			get { return this.growth_material_3; }
		}

		public int Grouth_material_num_3
		{
			get { return this.grouth_material_num_3; }
		}

		public byte Grow_switch_item_id
		{
			get { return this.grow_switch_item_id; }
		}

		/// <summary>
		/// Reads the pairs in order, byte then int, and finishes with the switch item as a byte. A
		/// row of five fields sets pairs 1 and 2 and then fails reading index 5.
		/// </summary>
		public void Set(string[] masterData)
		{
		    try
		    {
			    this.id = Utility.TryParseInt(masterData[(int)Column.Id],0);
			    this.growth_material_1 = Utility.TryParseByte(masterData[(int)Column.Growth_material_1],0);
			    this.grouth_material_num_1 = Utility.TryParseInt(masterData[(int)Column.Grouth_material_num_1],0);
			    this.growth_material_2 = Utility.TryParseByte(masterData[(int)Column.Growth_material_2],0);
			    this.grouth_material_num_2 = Utility.TryParseInt(masterData[(int)Column.Grouth_material_num_2],0);
			    this.growth_material_3 = Utility.TryParseByte(masterData[(int)Column.Growth_material_3],0);
			    this.grouth_material_num_3 = Utility.TryParseInt(masterData[(int)Column.Grouth_material_num_3],0);
			    this.grow_switch_item_id = Utility.TryParseByte(masterData[(int)Column.Grow_switch_item_id],0);
            }
            catch (IndexOutOfRangeException e) {
                // A row shorter than eight fields is reported here, with the first field added to
                // the message when one exists.
                if(0 < masterData.Length) {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error "+masterData[(int)Column.Id], e);
                }
                throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty",e);
            }
            catch (FormatException e) {
                // Wraps a FormatException from any byte or int parse in the try block.
                if(0 < masterData.Length) {
                    throw new FormatException(" CharaLevelMasterData : "+masterData[(int)Column.Id],e);
                }else
                throw new FormatException(" CharaLevelMasterData : Empty",e);
            }
		}
	}

	/// <summary>
	/// Table for m_growth_material.csv. Instance is its only object.
	/// </summary>
	public sealed class MGrowthMaterialMaster : OrdMaster<MGrowthMaterialMasterData>
	{
		/// <summary>
		/// Created once by the static initializer.
		/// </summary>
		private static readonly MGrowthMaterialMaster instance = new MGrowthMaterialMaster();

		public override string Filename
		{
			// Fixed file name for this table.
			get { return "m_growth_material.csv"; }
		}

		public static MGrowthMaterialMaster Instance
		{
			get { return instance; }
		}

		private MGrowthMaterialMaster()
		{
			// Starts empty, keyed by int.
			masterData = new Dictionary<int, MGrowthMaterialMasterData>();
		}
	}

	/// <summary>
	/// Record for one row of m_craft_material.csv: three craft material/count pairs, two plain int
	/// columns, three reduce material/count pairs and a sell percentage.
	/// </summary>
	public class MCraftMaterialMasterData : IOrdMasterData
	{
		/// <summary>
		/// The craft pairs occupy indexes 1 to 6, Discount_first_unit is 7, Price_gp is 8, the
		/// reduce pairs are 9 to 14 and Sell_price_percent is 15, so a row needs sixteen fields.
		/// </summary>
		public enum Column : byte
		{
			Id,
			Craft_material_1,
			Craft_material_num_1,
			Craft_material_2,
			Craft_material_num_2,
			Craft_material_3,
			Craft_material_num_3,
			Discount_first_unit,
			Price_gp,
			Reduce_material_a,
			Material_num_a,
			Reduce_material_b,
			Material_num_b,
			Reduce_material_c,
			Material_num_c,
			Sell_price_percent
		}

		private int id;
		/// <summary>
		/// Material identifiers, both craft and reduce, are bytes from 0 to 255. Counts, Price_gp,
		/// Discount_first_unit and the percentage are ints.
		/// </summary>
		private byte craft_material_1;
		private int craft_material_num_1;
		private byte craft_material_2;
		private int craft_material_num_2;
		private byte craft_material_3;
		private int craft_material_num_3;
		private int discount_first_unit;
		private int price_gp;
		private byte reduce_material_a;
		private int material_num_a;
		private byte reduce_material_b;
		private int material_num_b;
		private byte reduce_material_c;
		private int material_num_c;
		private int sell_price_percent;

		public int ID
		{
			get { return this.id; }
		}

		public byte Craft_material_1
		{
			get { return this.craft_material_1; }
		}

		public int Craft_material_num_1
		{
			get { return this.craft_material_num_1; }
		}

		public byte Craft_material_2
		{
			get { return this.craft_material_2; }
		}

		public int Craft_material_num_2
		{
			get { return this.craft_material_num_2; }
		}

		public byte Craft_material_3
		{
			get { return this.craft_material_3; }
		}

		public int Craft_material_num_3
		{
			get { return this.craft_material_num_3; }
		}

		public int Discount_first_unit
		{
			get { return this.discount_first_unit; }
		}

		public int Price_gp
		{
			get { return this.price_gp; }
		}

		public byte Reduce_material_a
		{
			get { return this.reduce_material_a; }
		}

		public int Material_num_a
		{
			get { return this.material_num_a; }
		}

		public byte Reduce_material_b
		{
			get { return this.reduce_material_b; }
		}

		public int Material_num_b
		{
			get { return this.material_num_b; }
		}

		public byte Reduce_material_c
		{
			get { return this.reduce_material_c; }
		}

		public int Material_num_c
		{
			get { return this.material_num_c; }
		}

		public int Sell_price_percent
		{
			get { return this.sell_price_percent; }
		}

		/// <summary>
		/// Every column is numeric, so each value goes through a Utility parse helper. The calls
		/// follow the column order, which decides how many fields are already set when a short row
		/// fails.
		/// </summary>
		public void Set(string[] masterData)
		{
		    try
		    {
			    this.id = Utility.TryParseInt(masterData[(int)Column.Id],0);
			    this.craft_material_1 = Utility.TryParseByte(masterData[(int)Column.Craft_material_1],0);
			    this.craft_material_num_1 = Utility.TryParseInt(masterData[(int)Column.Craft_material_num_1],0);
			    this.craft_material_2 = Utility.TryParseByte(masterData[(int)Column.Craft_material_2],0);
			    this.craft_material_num_2 = Utility.TryParseInt(masterData[(int)Column.Craft_material_num_2],0);
			    this.craft_material_3 = Utility.TryParseByte(masterData[(int)Column.Craft_material_3],0);
			    this.craft_material_num_3 = Utility.TryParseInt(masterData[(int)Column.Craft_material_num_3],0);
			    this.discount_first_unit = Utility.TryParseInt(masterData[(int)Column.Discount_first_unit],0);
			    this.price_gp = Utility.TryParseInt(masterData[(int)Column.Price_gp],0);
			    this.reduce_material_a = Utility.TryParseByte(masterData[(int)Column.Reduce_material_a],0);
			    this.material_num_a = Utility.TryParseInt(masterData[(int)Column.Material_num_a],0);
			    this.reduce_material_b = Utility.TryParseByte(masterData[(int)Column.Reduce_material_b],0);
			    this.material_num_b = Utility.TryParseInt(masterData[(int)Column.Material_num_b],0);
			    this.reduce_material_c = Utility.TryParseByte(masterData[(int)Column.Reduce_material_c],0);
			    this.material_num_c = Utility.TryParseInt(masterData[(int)Column.Material_num_c],0);
			    this.sell_price_percent = Utility.TryParseInt(masterData[(int)Column.Sell_price_percent],0);
            }
            catch (IndexOutOfRangeException e) {
                // A row shorter than sixteen fields is reported here, with the first field in the
                // message when one exists.
                if(0 < masterData.Length) {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error "+masterData[(int)Column.Id], e);
                }
                throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty",e);
            }
            catch (FormatException e) {
                // Wraps a FormatException from any byte or int parse in the try block.
                if(0 < masterData.Length) {
                    throw new FormatException(" CharaLevelMasterData : "+masterData[(int)Column.Id],e);
                }else
                throw new FormatException(" CharaLevelMasterData : Empty",e);
            }
		}
	}

	/// <summary>
	/// Table for m_craft_material.csv. It is sealed and has a private constructor.
	/// </summary>
	public sealed class MCraftMaterialMaster : OrdMaster<MCraftMaterialMasterData>
	{
		/// <summary>
		/// Static readonly, so every read of Instance returns this same object.
		/// </summary>
		private static readonly MCraftMaterialMaster instance = new MCraftMaterialMaster();

		public override string Filename
		{
			// Fixed file name for this table.
			get { return "m_craft_material.csv"; }
		}

		public static MCraftMaterialMaster Instance
		{
			get { return instance; }
		}

		private MCraftMaterialMaster()
		{
			// Starts empty, keyed by int.
			masterData = new Dictionary<int, MCraftMaterialMasterData>();
		}
	}
}
