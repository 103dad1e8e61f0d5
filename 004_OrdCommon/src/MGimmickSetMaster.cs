/*
 * Converts a six-cell CSV row into a record holding an int id and five byte slots named Gimmick_1
 * through Gimmick_5. Set parses each cell by literal index, in order, and rewraps column-count and
 * format failures with the row's id text. MGimmickSetMaster is the single shared holder: it
 * supplies its CSV file name and starts with an empty inherited dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MGimmickSetMasterData : IOrdMasterData
    {
        /// <summary>
        /// Slot n sits at column n, so Gimmick_3 is index 3. Set hard-codes these indexes rather
        /// than reading the enum.
        /// </summary>
        public enum Column : byte
        {
            Id = 0,
            Gimmick_1 = 1,
            Gimmick_2 = 2,
            Gimmick_3 = 3,
            Gimmick_4 = 4,
            Gimmick_5 = 5,
        }
        private int id;

        public int ID { get { return id; } }
        /// <summary>
        /// Each slot is a byte, so a slot value is limited to 0 through 255.
        /// </summary>
        private byte gimmick_1;

        public byte Gimmick_1 { get { return gimmick_1; } }
        private byte gimmick_2;

        public byte Gimmick_2 { get { return gimmick_2; } }
        private byte gimmick_3;

        public byte Gimmick_3 { get { return gimmick_3; } }
        private byte gimmick_4;

        public byte Gimmick_4 { get { return gimmick_4; } }
        private byte gimmick_5;

        public byte Gimmick_5 { get { return gimmick_5; } }
        /// <summary>
        /// Writes the slots from 1 to 5 in order. A 4-cell row fills id and slots 1 to 3, then
        /// throws on masterData[4], so slots 4 and 5 keep their earlier values. A null array is not
        /// caught and surfaces as NullReferenceException.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                gimmick_1 = Utility.TryParseByte(masterData[1], 0);
                gimmick_2 = Utility.TryParseByte(masterData[2], 0);
                gimmick_3 = Utility.TryParseByte(masterData[3], 0);
                gimmick_4 = Utility.TryParseByte(masterData[4], 0);
                // Index 5 is the last cell read. A sixth or later extra cell is ignored.
                gimmick_5 = Utility.TryParseByte(masterData[5], 0);
            }
            catch (IndexOutOfRangeException exception)
            {
                // The length guard keeps an empty row from indexing [0] a second time inside the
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
                // Format errors follow the same pattern and keep the original exception as the
                // inner one.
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

    public sealed class MGimmickSetMaster : OrdMaster<MGimmickSetMasterData>
    {
        private static readonly MGimmickSetMaster instance = new MGimmickSetMaster();

        public override string Filename { get { return "m_gimmick_set.csv"; } }

        static MGimmickSetMaster()
        {
        }

        /// <summary>
        /// Private, so the one object is the static instance. Its inherited masterData field starts
        /// as an empty dictionary.
        /// </summary>
        private MGimmickSetMaster() { masterData = new Dictionary<int, MGimmickSetMasterData>(); }

        public static MGimmickSetMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
