/*
 * Reads a four-cell CSV row into a record: an int id followed by three byte columns. Set assigns
 * by literal index in column order and reports short rows or format failures with the first cell's
 * text. MItemBoxTableMaster holds the one shared instance, returns its CSV file name and starts
 * with an empty dictionary in the inherited field.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MItemBoxTableMasterData : IOrdMasterData
    {
        /// <summary>
        /// The values match the indexes hard-coded in Set. Set does not read this enum, so both
        /// need changing when columns move.
        /// </summary>
        public enum Column : byte
        {
            Id = 0,
            Reward_category_item_box = 1,
            Item_id_item_box = 2,
            Box_button_text = 3,
        }
        private int id;

        public int ID { get { return id; } }
        /// <summary>
        /// All three non-id fields are byte, so each holds 0 to 255.
        /// </summary>
        private byte reward_category_item_box;

        public byte Reward_category_item_box { get { return reward_category_item_box; } }
        private byte item_id_item_box;

        public byte Item_id_item_box { get { return item_id_item_box; } }
        private byte box_button_text;

        public byte Box_button_text { get { return box_button_text; } }
        /// <summary>
        /// A 3-cell row sets id, reward_category_item_box and item_id_item_box, then fails on
        /// masterData[3], leaving box_button_text unchanged. A null array escapes as
        /// NullReferenceException, since neither catch handles it.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                reward_category_item_box = Utility.TryParseByte(masterData[1], 0);
                item_id_item_box = Utility.TryParseByte(masterData[2], 0);
                // Index 3 is the last cell read, so any further cells are ignored.
                box_button_text = Utility.TryParseByte(masterData[3], 0);
            }
            catch (IndexOutOfRangeException exception)
            {
                // Testing the length before reading masterData[0] stops an empty row from raising
                // a second index error in the handler.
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

    public sealed class MItemBoxTableMaster : OrdMaster<MItemBoxTableMasterData>
    {
        private static readonly MItemBoxTableMaster instance = new MItemBoxTableMaster();

        public override string Filename { get { return "m_item_box_table.csv"; } }

        static MItemBoxTableMaster()
        {
        }

        /// <summary>
        /// Private, so the static instance is the only object. Its inherited masterData field
        /// starts empty.
        /// </summary>
        private MItemBoxTableMaster() { masterData = new Dictionary<int, MItemBoxTableMasterData>(); }

        public static MItemBoxTableMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
