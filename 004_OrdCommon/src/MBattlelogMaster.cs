/*
 * Maps a three-cell CSV row onto a record with read-only properties: an int id and two byte
 * columns. The record's Set method parses by fixed index. It rewraps index and format errors with
 * the text of the first cell. MBattlelogMaster is a lazily created singleton that names its CSV
 * file and begins with an empty int-keyed dictionary in the inherited masterData field.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MBattlelogMasterData : IOrdMasterData
    {
        public enum Column : byte
        {
            Id = 0,
            Condition_icon_b = 1,
            Color_id = 2,
        }
        private int id;

        public int ID { get { return id; } }
        private byte condition_icon_b;

        public byte Condition_icon_b { get { return condition_icon_b; } }
        private byte color_id;

        public byte Color_id { get { return color_id; } }
        /// <summary>
        /// Needs at least three cells, and anything past index 2 is ignored. For a 2-cell row, id
        /// and condition_icon_b are assigned, then masterData[2] throws, so color_id keeps its
        /// earlier value.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                // Both non-id columns are bytes, so the values they hold are limited to 0 through
                // 255.
                condition_icon_b = Utility.TryParseByte(masterData[1], 0);
                color_id = Utility.TryParseByte(masterData[2], 0);
            }
            catch (IndexOutOfRangeException exception)
            {
                // The rethrown message ends with masterData[0], the raw id text, which points to
                // the failing row. An empty row takes the else branch instead, so index 0 is not
                // read again.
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

    public sealed class MBattlelogMaster : OrdMaster<MBattlelogMasterData>
    {
        private static readonly MBattlelogMaster instance = new MBattlelogMaster();

        public override string Filename { get { return "m_battlelog.csv"; } }

        static MBattlelogMaster()
        {
        }

        /// <summary>
        /// The only constructor is private, so callers reach the object through Instance.
        /// </summary>
        private MBattlelogMaster() { masterData = new Dictionary<int, MBattlelogMasterData>(); }

        public static MBattlelogMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
