/*
 * Holds token shop rows. One master object is created once, starts with an empty int-keyed
 * dictionary, and names its CSV file through the Filename override. MTokenShopMasterData.Set reads
 * columns 0 to 6 in order, with four bytes and three ints. A short row is rethrown as
 * IndexOutOfRangeException whose message carries the row's first string.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    /// <summary>
    /// のびしろ交換所マスタ
    /// </summary>
	public sealed class MTokenShopMaster : OrdMaster<MTokenShopMasterData>
    {
        public static MTokenShopMaster Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// This runs during static initialization, so the private constructor runs once and
        /// Instance always returns this same object.
        /// </summary>
        private static readonly MTokenShopMaster instance = new MTokenShopMaster();

        /// <summary>
        /// マスタデータファイル名
        /// </summary>
        public override string Filename
        {
            get { return "m_token_shop.csv"; }
        }

        private MTokenShopMaster()
        {
			masterData = new Dictionary<int, MTokenShopMasterData>();
        }



    }


    /// <summary>
    /// のびしろ交換所マスタデータ
    /// </summary>
	public class MTokenShopMasterData : IOrdMasterData
    {
        /// <summary>
        /// Members number 0 to 6 and match the literal indices Set reads. A new column must change
        /// both.
        /// </summary>
        public enum Column : byte
        {
            Id,
			T_shop_item_category,
			T_shop_item_id,
			T_shop_num_of_item,
			Token_price,
			T_shop_show_item,
			T_shop_sort,
		};

		private int id;
		/// <summary>
		/// The category, item id, show flag and sort fields are bytes, so each holds 0 to 255. The
		/// item count and price are ints.
		/// </summary>
		private byte t_shop_item_category;
		private byte t_shop_item_id;
		private int t_shop_num_of_item;
		private int token_price;
		private byte t_shop_show_item;
		private byte t_shop_sort;

		public int ID
        {
            get { return id; }
        }

		public byte T_shop_item_category
        {
			get { return t_shop_item_category; }
        }

		public byte T_shop_item_id
        {
			get { return t_shop_item_id; }
        }

		public int T_shop_num_of_item
        {
			get { return t_shop_num_of_item; }
        }

		public int Token_price
        {
			get { return token_price; }
        }

		public byte T_shop_show_item
        {
			get { return t_shop_show_item; }
        }

		public byte T_shop_sort
        {
			get { return t_shop_sort; }
        }

		public void Set(string[] masterData)
        {
            try
            {
				// Assignment is sequential. A four-string row sets id, category, item id and item
				// count, and then masterData[4] throws, leaving price, show flag and sort
				// unchanged.
				id = Utility.TryParseInt(masterData[0], 0);
				t_shop_item_category = Utility.TryParseByte(masterData[1], 0);
				t_shop_item_id = Utility.TryParseByte(masterData[2], 0);
				t_shop_num_of_item = Utility.TryParseInt(masterData[3], 0);
				token_price = Utility.TryParseInt(masterData[4], 0);
				t_shop_show_item = Utility.TryParseByte(masterData[5], 0);
				t_shop_sort = Utility.TryParseByte(masterData[6], 0);
            }
            catch (IndexOutOfRangeException ex)
            {
                // This guard keeps the handler from reading masterData[0] of an empty array, which
                // would throw a second time.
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
