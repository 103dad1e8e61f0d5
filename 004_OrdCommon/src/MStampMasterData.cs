/*
 * Maps a three-field CSV row to a stamp record. Set parses the Id to int and the name to byte
 * through Utility helpers and keeps Stamp_id as raw text, rethrowing index and format errors with
 * the row's first field.
 */
using System;

namespace Ord.Common
{
	/// <summary>
	/// MasterData - スタンプマスタデータ
	/// 標準　ID : V19-26-1
	/// </summary>
	public class MStampMasterData : IOrdMasterData
	 {
		/// <summary>
		/// Ordinals are the indices read, 0 to 2, so a row needs at least three fields.
		/// </summary>
		public enum Column:byte
		{
			Id,//
			Stamp_name,//情報文言
			Stamp_id,//スタンプID
		}
		int id;
		byte stamp_name;
		string stamp_id;

		//-----------------------
		//--Getter-------
		//-----------------------
		public int ID    { get { return id; } }
		public byte Stamp_name   { get { return stamp_name; } }
		public string Stamp_id   { get { return stamp_id; } }

		//--Setter-----------
		public  void    Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[(int)Column.Id]);
				stamp_name = Utility.TryParseByte(masterData[(int)Column.Stamp_name]);
				stamp_id = (masterData[(int)Column.Stamp_id]);

			}
			catch (IndexOutOfRangeException e)
			{
				// Index 0 is read only for a non-empty row, which avoids a second throw inside the
				// handler.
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
