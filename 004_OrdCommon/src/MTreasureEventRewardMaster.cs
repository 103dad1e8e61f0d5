/*
 * Holds treasure event reward rows. One master object is created once, starts with an empty
 * int-keyed dictionary, and names its CSV file through the Filename override.
 * MTreasureEventRewardMasterData.Set reads columns 0 to 3 in order, with three ints and one byte.
 * A short row is rethrown as IndexOutOfRangeException whose message carries the row's first
 * string.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    /// <summary>
    /// 宝の地図報酬マスタ
    /// </summary>
	public sealed class MTreasureEventRewardMaster : OrdMaster<MTreasureEventRewardMasterData>
    {
        public static MTreasureEventRewardMaster Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// This runs during static initialization, so the private constructor runs once and
        /// Instance always returns this same object.
        /// </summary>
        private static readonly MTreasureEventRewardMaster instance = new MTreasureEventRewardMaster();

        /// <summary>
        /// マスタデータファイル名
        /// </summary>
        public override string Filename
        {
            get { return "m_treasure_event_reward.csv"; }
        }

        private MTreasureEventRewardMaster()
        {
			masterData = new Dictionary<int, MTreasureEventRewardMasterData>();
        }



    }


    /// <summary>
    /// 宝の地図報酬マスタデータ
    /// </summary>
	public class MTreasureEventRewardMasterData : IOrdMasterData
    {
        /// <summary>
        /// Members number 0 to 3 and match the literal indices Set reads. Adding a column means
        /// changing both.
        /// </summary>
        public enum Column : byte
        {
            Id,
			Bp_treasure,
			Reward_set_treasure,
			Item_box_string_treasure,
		};

		private int id;
		private int bp_treasure;
		private int reward_set_treasure;
		/// <summary>
		/// This is the only byte field, so it holds 0 to 255.
		/// </summary>
		private byte item_box_string_treasure;
		  
        public int ID
        {
            get { return id; }
        }

		public int Bp_treasure
        {
			get { return bp_treasure; }
        }

		public int Reward_set_treasure
        {
			get { return reward_set_treasure; }
        }

		public byte Item_box_string_treasure
        {
			get { return item_box_string_treasure; }
        }



        public void Set(string[] masterData)
        {
            try
            {
				// Assignment is sequential. A two-string row sets id and bp_treasure, and then
				// masterData[2] throws, leaving the last two fields unchanged.
				id = Utility.TryParseInt(masterData[0], 0);
				bp_treasure = Utility.TryParseInt(masterData[1], 0);
				reward_set_treasure = Utility.TryParseInt(masterData[2], 0);
				item_box_string_treasure = Utility.TryParseByte(masterData[3], 0);
            }
            catch (IndexOutOfRangeException ex)
            {
                // With an empty array, reading masterData[0] inside the handler would throw again,
                // so the message uses fixed text.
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
