/*
 * Turns one split CSV row of the map table into an object. Set reads each field at the index given
 * by its Column member, keeps the facility, map, BGM and AMB ids as raw strings, and parses the
 * rest to int or byte through Utility helpers. The getters only expose what the last Set call
 * stored. Index and format failures are caught and rethrown with the row's first field appended,
 * so a bad line can be traced.
 */
using System;

namespace Ord.Common
{
	/// <summary>
	/// MasterData - マップマスタデータ
	/// 標準　ID : V19-0-16
	/// </summary>
	public class MMapMasterData : IOrdMasterData
	 {
		/// <summary>
		/// Member order is the column order: Id is 0 and Quest_id is 9. A row therefore needs at
		/// least ten fields, and fields past index 9 are never read. Inserting or reordering a
		/// member shifts every later read.
		/// </summary>
		public enum Column:byte
		{
			Id,//ID
			Id_facility,
			Id_map,//zone_id + map_no
			Name_map,//マップ名
			Subtitle_map,//マップサブタイトル
			Victory_condition,//勝利条件
			Map_bgm_id,//BGM ID
			Map_amb_id,//AMB ID
			Gimmickinfo_set_id,//ギミックセットID
			Quest_id	,//クエストID
		}
		int id;
		string id_facility;
		string id_map;
		byte name_map;
		byte subtitle_map;
		byte victory_condition;
		string map_bgm_id;
		string map_amb_id;
		byte gimmickinfo_set_id;
		byte quest_id;

		//-----------------------
		//--Getter-------
		//-----------------------
		public int ID    { get { return id; } }
		public string Id_facility   { get { return id_facility; } }
		public string Id_map   { get { return id_map; } }
		public byte Name_map   { get { return name_map; } }
		public byte Subtitle_map   { get { return subtitle_map; } }
		public byte Victory_condition   { get { return victory_condition; } }
		public string Map_bgm_id   { get { return map_bgm_id; } }
		public string Map_amb_id   { get { return map_amb_id; } }
		public byte Gimmickinfo_set_id   { get { return gimmickinfo_set_id; } }
		public byte Quest_id   { get { return quest_id; } }

		//--Setter-----------
		public  void    Set(string[] masterData)
		{
			try
			{
				// Assignments run in column order; if one fails, fields assigned before it keep
				// their new values.
				id = Utility.TryParseInt(masterData[(int)Column.Id]);
				id_facility = (masterData[(int)Column.Id_facility]);
				id_map = (masterData[(int)Column.Id_map]);
				name_map = Utility.TryParseByte(masterData[(int)Column.Name_map]);
				subtitle_map = Utility.TryParseByte(masterData[(int)Column.Subtitle_map]);
				victory_condition = Utility.TryParseByte(masterData[(int)Column.Victory_condition]);
				map_bgm_id = (masterData[(int)Column.Map_bgm_id]);
				map_amb_id = (masterData[(int)Column.Map_amb_id]);
				gimmickinfo_set_id = Utility.TryParseByte(masterData[(int)Column.Gimmickinfo_set_id]);
				quest_id = Utility.TryParseByte(masterData[(int)Column.Quest_id]);

			}
			catch (IndexOutOfRangeException e)
			{
				// masterData[0] is only read when the array is non-empty, since indexing an empty
				// array here would throw again. The caught exception is kept as the inner
				// exception.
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
