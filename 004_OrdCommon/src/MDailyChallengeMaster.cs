/*
 * Loads one row of a sixteen-column CSV into a record with read-only properties. After the id, the
 * row holds three groups of five columns with the same layout, one group each for the m, s1 and s2
 * suffixes. Set parses every cell by literal index and rewraps column-count or format errors with
 * the row's id text. MDailyChallengeMaster is the single shared holder: it names the file and
 * starts an empty inherited dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MDailyChallengeMasterData : IOrdMasterData
    {
        /// <summary>
        /// The column of a grouped field is 1 + 5 × group + offset, where group is 0 for m, 1 for
        /// s1 and 2 for s2. The offsets are Ref_status 0, Count_number_daily 1, Reward_set_daily 2,
        /// Note 3 and Item_box_string 4. For Note_s2 that gives 1 + 10 + 3 = 14. Set uses literals,
        /// not this enum, so both must change together.
        /// </summary>
        public enum Column : byte
        {
            Id = 0,
            Ref_status_m = 1,
            Count_number_daily_m = 2,
            Reward_set_daily_m = 3,
            Note_m = 4,
            Item_box_string_m = 5,
            Ref_status_s1 = 6,
            Count_number_daily_s1 = 7,
            Reward_set_daily_s1 = 8,
            Note_s1 = 9,
            Item_box_string_s1 = 10,
            Ref_status_s2 = 11,
            Count_number_daily_s2 = 12,
            Reward_set_daily_s2 = 13,
            Note_s2 = 14,
            Item_box_string_s2 = 15,
        }
        private int id;

        public int ID { get { return id; } }
        /// <summary>
        /// The first three fields of each group are int columns.
        /// </summary>
        private int ref_status_m;

        public int Ref_status_m { get { return ref_status_m; } }
        private int count_number_daily_m;

        public int Count_number_daily_m { get { return count_number_daily_m; } }
        private int reward_set_daily_m;

        public int Reward_set_daily_m { get { return reward_set_daily_m; } }
        /// <summary>
        /// The last two fields of each group are byte, so their values lie between 0 and 255.
        /// </summary>
        private byte note_m;

        public byte Note_m { get { return note_m; } }
        private byte item_box_string_m;

        public byte Item_box_string_m { get { return item_box_string_m; } }
        private int ref_status_s1;

        public int Ref_status_s1 { get { return ref_status_s1; } }
        private int count_number_daily_s1;

        public int Count_number_daily_s1 { get { return count_number_daily_s1; } }
        private int reward_set_daily_s1;

        public int Reward_set_daily_s1 { get { return reward_set_daily_s1; } }
        private byte note_s1;

        public byte Note_s1 { get { return note_s1; } }
        private byte item_box_string_s1;

        public byte Item_box_string_s1 { get { return item_box_string_s1; } }
        private int ref_status_s2;

        public int Ref_status_s2 { get { return ref_status_s2; } }
        private int count_number_daily_s2;

        public int Count_number_daily_s2 { get { return count_number_daily_s2; } }
        private int reward_set_daily_s2;

        public int Reward_set_daily_s2 { get { return reward_set_daily_s2; } }
        private byte note_s2;

        public byte Note_s2 { get { return note_s2; } }
        private byte item_box_string_s2;

        public byte Item_box_string_s2 { get { return item_box_string_s2; } }
        /// <summary>
        /// Requires sixteen cells. An 11-cell row fills id and the m and s1 groups, then fails on
        /// masterData[11], leaving all five s2 fields at their earlier values. A null array raises
        /// NullReferenceException, which is not caught here.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                ref_status_m = Utility.TryParseInt(masterData[1], 0);
                count_number_daily_m = Utility.TryParseInt(masterData[2], 0);
                reward_set_daily_m = Utility.TryParseInt(masterData[3], 0);
                note_m = Utility.TryParseByte(masterData[4], 0);
                item_box_string_m = Utility.TryParseByte(masterData[5], 0);
                // The s1 group starts at index 6 and mirrors the m group's five reads in the same
                // order.
                ref_status_s1 = Utility.TryParseInt(masterData[6], 0);
                count_number_daily_s1 = Utility.TryParseInt(masterData[7], 0);
                reward_set_daily_s1 = Utility.TryParseInt(masterData[8], 0);
                note_s1 = Utility.TryParseByte(masterData[9], 0);
                item_box_string_s1 = Utility.TryParseByte(masterData[10], 0);
                // The s2 group starts at index 11. Its last read, index 15, is the highest index
                // this row needs.
                ref_status_s2 = Utility.TryParseInt(masterData[11], 0);
                count_number_daily_s2 = Utility.TryParseInt(masterData[12], 0);
                reward_set_daily_s2 = Utility.TryParseInt(masterData[13], 0);
                note_s2 = Utility.TryParseByte(masterData[14], 0);
                item_box_string_s2 = Utility.TryParseByte(masterData[15], 0);
            }
            catch (IndexOutOfRangeException exception)
            {
                // Adds the first cell to the message only when one exists. That keeps an empty row
                // from triggering a second index error inside the handler.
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
                // A FormatException from any parse helper is rewrapped the same way, with the
                // original kept as the inner exception.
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

    public sealed class MDailyChallengeMaster : OrdMaster<MDailyChallengeMasterData>
    {
        private static readonly MDailyChallengeMaster instance = new MDailyChallengeMaster();

        public override string Filename { get { return "m_daily_challenge.csv"; } }

        static MDailyChallengeMaster()
        {
        }

        /// <summary>
        /// Private constructor. The static instance field is the only place an object is created.
        /// </summary>
        private MDailyChallengeMaster() { masterData = new Dictionary<int, MDailyChallengeMasterData>(); }

        /// <summary>
        /// Returns the same object on every call. That object was built when the type first
        /// initialized.
        /// </summary>
        public static MDailyChallengeMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
