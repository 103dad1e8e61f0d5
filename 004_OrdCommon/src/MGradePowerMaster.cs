/*
 * Parses one row of a twenty-three-column CSV into a record. It holds nine header columns of byte
 * and uint values, then seven short/float pairs numbered 1 to 7. Set reads every cell by literal
 * index and rewraps a short row or format error with the row's first cell. MGradePowerMaster is a
 * lazily created singleton that names its CSV and starts with an empty inherited dictionary. The
 * numeric widths mix byte, uint, short and float, so each field has its own range.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MGradePowerMasterData : IOrdMasterData
    {
        /// <summary>
        /// Columns 0 to 8 are the header. Pair n then puts Grade_n at 7 + 2n and Grade_power_n at 8
        /// + 2n. For n = 4 that gives columns 15 and 16, and n = 7 ends at 22. Set uses literals,
        /// so this enum and Set must be edited together.
        /// </summary>
        public enum Column : byte
        {
            Id = 0,
            Grade_type = 1,
            Grade_element = 2,
            Grade_target = 3,
            Grade_target_number = 4,
            Grade_num = 5,
            Grade_target_property_flag = 6,
            Grade_race_flag = 7,
            Grade_target_status_flag = 8,
            Grade_1 = 9,
            Grade_power_1 = 10,
            Grade_2 = 11,
            Grade_power_2 = 12,
            Grade_3 = 13,
            Grade_power_3 = 14,
            Grade_4 = 15,
            Grade_power_4 = 16,
            Grade_5 = 17,
            Grade_power_5 = 18,
            Grade_6 = 19,
            Grade_power_6 = 20,
            Grade_7 = 21,
            Grade_power_7 = 22,
        }
        private int id;

        public int ID { get { return id; } }
        /// <summary>
        /// Grade_type, Grade_element, Grade_target_number and Grade_num are bytes, so their range
        /// is 0 to 255.
        /// </summary>
        private byte grade_type;

        public byte Grade_type { get { return grade_type; } }
        private byte grade_element;

        public byte Grade_element { get { return grade_element; } }
        /// <summary>
        /// A uint column, so values run from 0 to 4294967295 and cannot be negative.
        /// </summary>
        private uint grade_target;

        public uint Grade_target { get { return grade_target; } }
        private byte grade_target_number;

        public byte Grade_target_number { get { return grade_target_number; } }
        private byte grade_num;

        public byte Grade_num { get { return grade_num; } }
        /// <summary>
        /// The three flag columns are also uint, with the same 0 to 4294967295 range.
        /// </summary>
        private uint grade_target_property_flag;

        public uint Grade_target_property_flag { get { return grade_target_property_flag; } }
        private uint grade_race_flag;

        public uint Grade_race_flag { get { return grade_race_flag; } }
        private uint grade_target_status_flag;

        public uint Grade_target_status_flag { get { return grade_target_status_flag; } }
        /// <summary>
        /// Grade_n fields are short, with a range of -32768 to 32767.
        /// </summary>
        private short grade_1;

        public short Grade_1 { get { return grade_1; } }
        /// <summary>
        /// Grade_power_n fields are float, so a cell such as 0.1 is held as the nearest
        /// single-precision value.
        /// </summary>
        private float grade_power_1;

        public float Grade_power_1 { get { return grade_power_1; } }
        private short grade_2;

        public short Grade_2 { get { return grade_2; } }
        private float grade_power_2;

        public float Grade_power_2 { get { return grade_power_2; } }
        private short grade_3;

        public short Grade_3 { get { return grade_3; } }
        private float grade_power_3;

        public float Grade_power_3 { get { return grade_power_3; } }
        private short grade_4;

        public short Grade_4 { get { return grade_4; } }
        private float grade_power_4;

        public float Grade_power_4 { get { return grade_power_4; } }
        private short grade_5;

        public short Grade_5 { get { return grade_5; } }
        private float grade_power_5;

        public float Grade_power_5 { get { return grade_power_5; } }
        private short grade_6;

        public short Grade_6 { get { return grade_6; } }
        private float grade_power_6;

        public float Grade_power_6 { get { return grade_power_6; } }
        private short grade_7;

        public short Grade_7 { get { return grade_7; } }
        private float grade_power_7;

        public float Grade_power_7 { get { return grade_power_7; } }
        /// <summary>
        /// Needs twenty-three cells. A 15-cell row stores the header and pairs 1 to 3, plus nothing
        /// from pair 4. It then throws on masterData[15], and grade_4 through grade_power_7 keep
        /// their earlier values. Cells after index 22 are ignored.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                grade_type = Utility.TryParseByte(masterData[1], 0);
                grade_element = Utility.TryParseByte(masterData[2], 0);
                // This column and indexes 6 to 8 go through the uint parser; the other header
                // cells use the byte parser.
                grade_target = Utility.TryParseUint(masterData[3], 0);
                grade_target_number = Utility.TryParseByte(masterData[4], 0);
                grade_num = Utility.TryParseByte(masterData[5], 0);
                grade_target_property_flag = Utility.TryParseUint(masterData[6], 0);
                grade_race_flag = Utility.TryParseUint(masterData[7], 0);
                grade_target_status_flag = Utility.TryParseUint(masterData[8], 0);
                // From here the reads alternate short, then float, walking the seven pairs up to
                // index 22.
                grade_1 = Utility.TryParseShort(masterData[9], 0);
                grade_power_1 = Utility.TryParseFloat(masterData[10], 0f);
                grade_2 = Utility.TryParseShort(masterData[11], 0);
                grade_power_2 = Utility.TryParseFloat(masterData[12], 0f);
                grade_3 = Utility.TryParseShort(masterData[13], 0);
                grade_power_3 = Utility.TryParseFloat(masterData[14], 0f);
                grade_4 = Utility.TryParseShort(masterData[15], 0);
                grade_power_4 = Utility.TryParseFloat(masterData[16], 0f);
                grade_5 = Utility.TryParseShort(masterData[17], 0);
                grade_power_5 = Utility.TryParseFloat(masterData[18], 0f);
                grade_6 = Utility.TryParseShort(masterData[19], 0);
                grade_power_6 = Utility.TryParseFloat(masterData[20], 0f);
                grade_7 = Utility.TryParseShort(masterData[21], 0);
                grade_power_7 = Utility.TryParseFloat(masterData[22], 0f);
            }
            catch (IndexOutOfRangeException exception)
            {
                // Only a non-empty row gets its id text added. Otherwise the handler would itself
                // index past the end of an empty array.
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
                // FormatException is wrapped the same way, with the original kept as the inner
                // exception.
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

    public sealed class MGradePowerMaster : OrdMaster<MGradePowerMasterData>
    {
        private static readonly MGradePowerMaster instance = new MGradePowerMaster();

        public override string Filename { get { return "m_grade_power.csv"; } }

        static MGradePowerMaster()
        {
        }

        /// <summary>
        /// The private constructor keeps instance as the sole object and gives it an empty
        /// dictionary in the inherited masterData field.
        /// </summary>
        private MGradePowerMaster() { masterData = new Dictionary<int, MGradePowerMasterData>(); }

        /// <summary>
        /// Every call returns the one object made during type initialization.
        /// </summary>
        public static MGradePowerMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
