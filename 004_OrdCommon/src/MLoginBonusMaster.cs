/*
 * Turns a five-cell CSV row into a record of four int columns and one byte column, with read-only
 * properties. Set reads the cells by literal index in order and rewraps an index or format failure
 * with the row's first cell. MLoginBonusMaster is a singleton created on first use of the type. It
 * names its CSV and starts with an empty inherited dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MLoginBonusMasterData : IOrdMasterData
    {
        /// <summary>
        /// Column indexes run 0 to 4 and match the literals in Set one for one. Set does not
        /// consult the enum.
        /// </summary>
        public enum Column : byte
        {
            Id = 0,
            Reward_set_login = 1,
            Item_box_string_login = 2,
            Next_login_id = 3,
            Login_bonus_day = 4,
        }
        private int id;

        public int ID { get { return id; } }
        private int reward_set_login;

        public int Reward_set_login { get { return reward_set_login; } }
        /// <summary>
        /// The only byte column, so its value is limited to 0 to 255. The other columns are int.
        /// </summary>
        private byte item_box_string_login;

        public byte Item_box_string_login { get { return item_box_string_login; } }
        /// <summary>
        /// Stored as a plain int. Nothing in this type checks that the value matches another row's
        /// id.
        /// </summary>
        private int next_login_id;

        public int Next_login_id { get { return next_login_id; } }
        private int login_bonus_day;

        public int Login_bonus_day { get { return login_bonus_day; } }
        /// <summary>
        /// A 3-cell row sets id, reward_set_login and item_box_string_login, then throws on
        /// masterData[3], so next_login_id and login_bonus_day keep their previous values. Cells
        /// beyond index 4 are ignored.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                reward_set_login = Utility.TryParseInt(masterData[1], 0);
                // Sits between two int reads; this cell goes through the byte parser rather than
                // the int one.
                item_box_string_login = Utility.TryParseByte(masterData[2], 0);
                next_login_id = Utility.TryParseInt(masterData[3], 0);
                login_bonus_day = Utility.TryParseInt(masterData[4], 0);
            }
            catch (IndexOutOfRangeException exception)
            {
                // When the row is non-empty, its id text is added to the message so the failing
                // row can be traced. An empty row gets a fixed "Empty" suffix.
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

    public sealed class MLoginBonusMaster : OrdMaster<MLoginBonusMasterData>
    {
        private static readonly MLoginBonusMaster instance = new MLoginBonusMaster();

        public override string Filename { get { return "m_login_bonus.csv"; } }

        static MLoginBonusMaster()
        {
        }

        /// <summary>
        /// The private constructor makes instance the only object and gives the inherited
        /// masterData field an empty dictionary.
        /// </summary>
        private MLoginBonusMaster() { masterData = new Dictionary<int, MLoginBonusMasterData>(); }

        public static MLoginBonusMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
