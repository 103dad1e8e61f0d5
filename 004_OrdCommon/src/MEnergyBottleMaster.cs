/*
 * Holds energy bottle rows. One master object is created once, starts with an empty int-keyed
 * dictionary, and names its CSV file through the Filename override. MEnergyBottleMasterData.Set
 * fills nine typed fields from columns 0 to 8 in order: four ints, four floats and one byte. A
 * short row is rethrown as IndexOutOfRangeException carrying the row's first string.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    /// <summary>
    /// アイテム名(エナジーボトル)マスタ
    /// </summary>
	public sealed class MEnergyBottleMaster : OrdMaster<MEnergyBottleMasterData>
    {
        public static MEnergyBottleMaster Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// This runs during static initialization, so the private constructor runs once and
        /// Instance always returns this same object.
        /// </summary>
        private static readonly MEnergyBottleMaster instance = new MEnergyBottleMaster();

        /// <summary>
        /// マスタデータファイル名
        /// </summary>
        public override string Filename
        {
            get { return "m_energy_bottle.csv"; }
        }

        private MEnergyBottleMaster()
        {
			masterData = new Dictionary<int, MEnergyBottleMasterData>();
        }



    }


    /// <summary>
    /// アイテム名(エナジーボトル)マスタデータ
    /// </summary>
	public class MEnergyBottleMasterData : IOrdMasterData
    {
        /// <summary>
        /// Members number 0 to 8 and match the literal indices Set reads. For example,
        /// Bottle_rate_1_top is 4, read from masterData[4]. A new column must change both.
        /// </summary>
        public enum Column : byte
        {
            Id,
			En_bottle_name,
			En_volume,
			Great_en_volume,
			Bottle_rate_1_top,
			Bottle_rate_1_bot,
			Bottle_rate_2_top,
			Bottle_rate_2_bot,
			Sall_flag,
		};

		private int id;
		private int en_bottle_name;
		private int en_volume;
		private int great_en_volume;
		/// <summary>
		/// The four rate fields are the only floats, taken from columns 4 to 7.
		/// </summary>
		private float bottle_rate_1_top;
		private float bottle_rate_1_bot;
		private float bottle_rate_2_top;
		private float bottle_rate_2_bot;
		private byte sall_flag;
		  
        public int ID
        {
            get { return id; }
        }

		public int En_bottle_name
        {
			get { return en_bottle_name; }
        }

		public int En_volume
        {
			get { return en_volume; }
        }

		public int Great_en_volume
        {
			get { return great_en_volume; }
        }

		public float Bottle_rate_1_top
        {
			get { return bottle_rate_1_top; }
        }

		public float Bottle_rate_1_bot
        {
			get { return bottle_rate_1_bot; }
        }

		public float Bottle_rate_2_top
        {
			get { return bottle_rate_2_top; }
        }

		public float Bottle_rate_2_bot
        {
			get { return bottle_rate_2_bot; }
        }

		public byte Sall_flag
        {
			get { return sall_flag; }
        }



        public void Set(string[] masterData)
        {
            try
            {
				// Assignment is sequential. A five-string row sets id through bottle_rate_1_top,
				// and then masterData[5] throws, so those five fields keep their new values while
				// the rest keep their old ones.
				id = Utility.TryParseInt(masterData[0], 0);
				en_bottle_name = Utility.TryParseInt(masterData[1], 0);
				en_volume = Utility.TryParseInt(masterData[2], 0);
				great_en_volume = Utility.TryParseInt(masterData[3], 0);
				bottle_rate_1_top = Utility.TryParseFloat(masterData[4], 0);
				bottle_rate_1_bot = Utility.TryParseFloat(masterData[5], 0);
				bottle_rate_2_top = Utility.TryParseFloat(masterData[6], 0);
				bottle_rate_2_bot = Utility.TryParseFloat(masterData[7], 0);
				// Column 8 is the last one read, so a complete row needs at least nine strings.
				sall_flag = Utility.TryParseByte(masterData[8], 0);
            }
            catch (IndexOutOfRangeException ex)
            {
                // This guard keeps the handler from reading masterData[0] of an empty array, which
                // would throw again.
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
