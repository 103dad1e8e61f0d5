/*
 * Holds boost item rows. One master object is created once and starts with an empty int-keyed
 * dictionary, and it overrides Filename to name its CSV file. MBoostItemMasterData.Set turns one
 * split row into typed fields by reading columns 0 to 3 in order. A short row is rethrown as
 * IndexOutOfRangeException whose message carries the row's first string.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    /// <summary>
    /// アイテム名(ブーストアイテム)マスタ
    /// </summary>
	public sealed class MBoostItemMaster : OrdMaster<MBoostItemMasterData>
    {
        public static MBoostItemMaster Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// This runs during static initialization, so the private constructor runs once and
        /// Instance always returns this same object.
        /// </summary>
        private static readonly MBoostItemMaster instance = new MBoostItemMaster();

        /// <summary>
        /// マスタデータファイル名
        /// </summary>
        public override string Filename
        {
            get { return "m_boost_item.csv"; }
        }

        private MBoostItemMaster()
        {
			masterData = new Dictionary<int, MBoostItemMasterData>();
        }



    }


    /// <summary>
    /// アイテム名(ブーストアイテム)マスタデータ
    /// </summary>
	public class MBoostItemMasterData : IOrdMasterData
    {
        /// <summary>
        /// Members number 0 to 3 and match the indices Set reads. Set uses literal indices, so
        /// adding a column means changing both.
        /// </summary>
        public enum Column : byte
        {
            Id,
			Boost_item_name,
			Boost_item_multiple,
			Boost_time,
		};

		private int id;
		private int boost_item_name;
		private byte boost_item_multiple;
		private byte boost_time;
		  
        public int ID
        {
            get { return id; }
        }

		public int Boost_item_name
        {
			get { return boost_item_name; }
        }

		public byte Boost_item_multiple
        {
			get { return boost_item_multiple; }
        }

		public byte Boost_time
        {
			get { return boost_time; }
        }



        public void Set(string[] masterData)
        {
            try
            {
				// Fields are assigned one by one. A row of three strings sets id, name and
				// multiple, and then masterData[3] throws, leaving those three new values in
				// place.
				id = Utility.TryParseInt(masterData[0], 0);
				boost_item_name = Utility.TryParseInt(masterData[1], 0);
				boost_item_multiple = Utility.TryParseByte(masterData[2], 0);
				boost_time = Utility.TryParseByte(masterData[3], 0);
            }
            catch (IndexOutOfRangeException ex)
            {
                // With an empty array, reading masterData[0] inside the handler would throw again,
                // so the message falls back to fixed text.
                if (0 < masterData.Length)
                {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error " + masterData[0], ex);
                }
                else
                {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty", ex);
                }
            }
            catch (FormatException ex)
            {
                if (0 < masterData.Length)
                {
                    throw new FormatException(" CharaLevelMasterData : " + masterData[0], ex);
                }
                else
                {
                    throw new FormatException(" CharaLevelMasterData : Empty", ex);
                }
            }
        }
    }
}
