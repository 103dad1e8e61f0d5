/*
 * Loads one row of an eleven-column CSV into a record with read-only properties. The fields mix
 * int, short and byte values with one unparsed string. Set converts each cell by literal index in
 * order and rewraps a short row or a format failure with the row's first cell. MQuestChapterMaster
 * is the single shared holder, created on first use of the type; it names its CSV file and starts
 * with an empty inherited dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MQuestChapterMasterData : IOrdMasterData
    {
        /// <summary>
        /// Eleven columns, indexed 0 to 10. Set repeats these numbers as literals rather than
        /// reading the enum.
        /// </summary>
        public enum Column : byte
        {
            Id = 0,
            Chapter_no = 1,
            Age = 2,
            Chapter_number = 3,
            Chapter_kind = 4,
            Chapter_difficulty = 5,
            Chapter_image = 6,
            First_lanch_condition_id = 7,
            God_rank_condition_id = 8,
            Quest_clear_condition_id = 9,
            Quest_commodity = 10,
        }
        private int id;

        public int ID { get { return id; } }
        /// <summary>
        /// A short, so the value is limited to -32768 to 32767. This is the only 16-bit field here.
        /// </summary>
        private short chapter_no;

        public short Chapter_no { get { return chapter_no; } }
        /// <summary>
        /// Age, Chapter_number, Chapter_kind and Chapter_difficulty are bytes, so each holds 0 to
        /// 255.
        /// </summary>
        private byte age;

        public byte Age { get { return age; } }
        private byte chapter_number;

        public byte Chapter_number { get { return chapter_number; } }
        private byte chapter_kind;

        public byte Chapter_kind { get { return chapter_kind; } }
        private byte chapter_difficulty;

        public byte Chapter_difficulty { get { return chapter_difficulty; } }
        /// <summary>
        /// The only string column. It is kept exactly as the cell was read.
        /// </summary>
        private string chapter_image;

        public string Chapter_image { get { return chapter_image; } }
        /// <summary>
        /// The three condition id columns are int.
        /// </summary>
        private int first_lanch_condition_id;

        public int First_lanch_condition_id { get { return first_lanch_condition_id; } }
        private int god_rank_condition_id;

        public int God_rank_condition_id { get { return god_rank_condition_id; } }
        private int quest_clear_condition_id;

        public int Quest_clear_condition_id { get { return quest_clear_condition_id; } }
        private byte quest_commodity;

        public byte Quest_commodity { get { return quest_commodity; } }
        /// <summary>
        /// Needs eleven cells. A 7-cell row stores id through chapter_image, then throws on
        /// masterData[7], so the three condition ids and quest_commodity keep their prior values.
        /// Extra cells past index 10 are ignored. A null array raises an uncaught
        /// NullReferenceException.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                // Goes through the short parser, unlike the byte reads that follow at indexes 2 to
                // 5.
                chapter_no = Utility.TryParseShort(masterData[1], 0);
                age = Utility.TryParseByte(masterData[2], 0);
                chapter_number = Utility.TryParseByte(masterData[3], 0);
                chapter_kind = Utility.TryParseByte(masterData[4], 0);
                chapter_difficulty = Utility.TryParseByte(masterData[5], 0);
                // Copied with no conversion, so an empty or padded cell stays as it is.
                chapter_image = masterData[6];
                first_lanch_condition_id = Utility.TryParseInt(masterData[7], 0);
                god_rank_condition_id = Utility.TryParseInt(masterData[8], 0);
                quest_clear_condition_id = Utility.TryParseInt(masterData[9], 0);
                // Index 10 is the last cell read, and it becomes a byte.
                quest_commodity = Utility.TryParseByte(masterData[10], 0);
            }
            catch (IndexOutOfRangeException exception)
            {
                // The message includes the row's id text only when a first cell exists. This keeps
                // an empty row from failing again inside the handler.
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
                // A format failure is rewrapped the same way, with the original exception kept as
                // the inner one.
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

    public sealed class MQuestChapterMaster : OrdMaster<MQuestChapterMasterData>
    {
        private static readonly MQuestChapterMaster instance = new MQuestChapterMaster();

        public override string Filename { get { return "m_quest_chapter.csv"; } }

        static MQuestChapterMaster()
        {
        }

        /// <summary>
        /// The private constructor leaves instance as the only object and gives the inherited
        /// masterData field an empty dictionary.
        /// </summary>
        private MQuestChapterMaster() { masterData = new Dictionary<int, MQuestChapterMasterData>(); }

        /// <summary>
        /// Returns the one object created during type initialization, the same on every call.
        /// </summary>
        public static MQuestChapterMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
