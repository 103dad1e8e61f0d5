/*
 * Parses a four-cell CSV row into a record: an int id, a byte category and two int columns. Set
 * reads them in index order and rethrows column-count or format failures with the first cell's
 * text and the original as the inner exception. MPrizeTableMaster is a singleton that names its
 * CSV file and begins with an empty inherited dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MPrizeTableMasterData : IOrdMasterData
    {
        /// <summary>
        /// The indexes 0 to 3 are repeated as literals in Set. Keep both in step.
        /// </summary>
        public enum Column : byte
        {
            Id = 0,
            Prize_category = 1,
            Item_id_prize = 2,
            Prise_item_num = 3,
        }
        private int id;

        public int ID { get { return id; } }
        private byte prize_category;

        public byte Prize_category { get { return prize_category; } }
        private int item_id_prize;

        public int Item_id_prize { get { return item_id_prize; } }
        /// <summary>
        /// An int column, so its range is that of a 32-bit signed integer.
        /// </summary>
        private int prise_item_num;

        public int Prise_item_num { get { return prise_item_num; } }
        /// <summary>
        /// A 2-cell row updates id and prize_category, then fails on masterData[2], so
        /// item_id_prize and prise_item_num keep their old values. A null array is not caught.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                // prize_category is parsed into a byte, so its value is limited to 0 to 255.
                prize_category = Utility.TryParseByte(masterData[1], 0);
                item_id_prize = Utility.TryParseInt(masterData[2], 0);
                prise_item_num = Utility.TryParseInt(masterData[3], 0);
            }
            catch (IndexOutOfRangeException exception)
            {
                // The length guard avoids reading masterData[0] from an empty row inside the
                // handler.
                if (0 < masterData.Length)
                {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error " + masterData[0], exception);
                }
                else
                {
                    throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty", exception);
                }
            }
            catch (FormatException exception)
            {
                if (0 < masterData.Length)
                {
                    throw new FormatException(" CharaLevelMasterData : " + masterData[0], exception);
                }
                else
                {
                    throw new FormatException(" CharaLevelMasterData : Empty", exception);
                }
            }
        }
    }

    public sealed class MPrizeTableMaster : OrdMaster<MPrizeTableMasterData>
    {
        private static readonly MPrizeTableMaster instance = new MPrizeTableMaster();

        public override string Filename { get { return "m_prize_table.csv"; } }

        static MPrizeTableMaster()
        {
        }

        /// <summary>
        /// Private, so the static instance is the sole object, and its inherited masterData
        /// dictionary starts empty.
        /// </summary>
        private MPrizeTableMaster() { masterData = new Dictionary<int, MPrizeTableMasterData>(); }

        public static MPrizeTableMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
