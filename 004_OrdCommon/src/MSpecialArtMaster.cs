/*
 * Holds special art rows. One master object is created once, starts with an empty int-keyed
 * dictionary, and names its CSV file through the Filename override. MSpecialArtMasterData.Set
 * reads eleven int columns, an id followed by ten sa ids, strictly by position. A short row is
 * rethrown as IndexOutOfRangeException naming the row's first string.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    /// <summary>
    /// 必殺技マスタデータ
    /// </summary>
    public sealed class MSpecialArtMaster : OrdMaster<MSpecialArtMasterData>
    {
        public static MSpecialArtMaster Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// This runs during static initialization, so the private constructor runs once and
        /// Instance always returns this same object.
        /// </summary>
        private static readonly MSpecialArtMaster instance = new MSpecialArtMaster();

        /// <summary>
        /// マスタデータファイル名
        /// </summary>
        public override string Filename
        {
            get { return "m_special_art.csv"; }
        }

        private MSpecialArtMaster()
        {
            masterData = new Dictionary<int, MSpecialArtMasterData>();
        }
    }

    /// <summary>
    /// 必殺技マスタデータ
    /// </summary>
    public class MSpecialArtMasterData : IOrdMasterData
    {
        /// <summary>
        /// Id is 0, and Sa_id_1 through Sa_id_10 are 1 through 10. These match the literal indices
        /// in Set, so Sa_id_n always comes from masterData[n].
        /// </summary>
        public enum Column : byte
        {
            Id,
            Sa_id_1,
            Sa_id_2,
            Sa_id_3,
            Sa_id_4,
            Sa_id_5,
            Sa_id_6,
            Sa_id_7,
            Sa_id_8,
            Sa_id_9,
            Sa_id_10,
        }

        /// <summary>
        /// There are eleven int fields, each parsed with TryParseInt and a second argument of 0.
        /// </summary>
        private int id;
        private int sa_id_1;
        private int sa_id_2;
        private int sa_id_3;
        private int sa_id_4;
        private int sa_id_5;
        private int sa_id_6;
        private int sa_id_7;
        private int sa_id_8;
        private int sa_id_9;
        private int sa_id_10;

        public int ID
        {
            get { return id; }
        }

        public int Sa_id_1
        {
            get { return sa_id_1; }
        }

        public int Sa_id_2
        {
            get { return sa_id_2; }
        }

        public int Sa_id_3
        {
            get { return sa_id_3; }
        }

        public int Sa_id_4
        {
            get { return sa_id_4; }
        }

        public int Sa_id_5
        {
            get { return sa_id_5; }
        }

        public int Sa_id_6
        {
            get { return sa_id_6; }
        }

        public int Sa_id_7
        {
            get { return sa_id_7; }
        }

        public int Sa_id_8
        {
            get { return sa_id_8; }
        }

        public int Sa_id_9
        {
            get { return sa_id_9; }
        }

        public int Sa_id_10
        {
            get { return sa_id_10; }
        }

        public void Set(string[] masterData)
        {
            try
            {
				// Assignment is sequential. A six-string row sets id and sa_id_1 through sa_id_5,
				// and then masterData[6] throws, so sa_id_6 through sa_id_10 keep their earlier
				// values.
				id = Utility.TryParseInt(masterData[0], 0);
				sa_id_1 = Utility.TryParseInt(masterData[1], 0);
				sa_id_2 = Utility.TryParseInt(masterData[2], 0);
				sa_id_3 = Utility.TryParseInt(masterData[3], 0);
				sa_id_4 = Utility.TryParseInt(masterData[4], 0);
				sa_id_5 = Utility.TryParseInt(masterData[5], 0);
				sa_id_6 = Utility.TryParseInt(masterData[6], 0);
				sa_id_7 = Utility.TryParseInt(masterData[7], 0);
				sa_id_8 = Utility.TryParseInt(masterData[8], 0);
				sa_id_9 = Utility.TryParseInt(masterData[9], 0);
				// Index 10 is the last one read, so a full row needs at least eleven strings.
				// Strings past index 10 are never read.
				sa_id_10 = Utility.TryParseInt(masterData[10], 0);
            }
            catch (IndexOutOfRangeException ex)
            {
                // With an empty array, reading masterData[0] inside the handler would throw again,
                // so the message falls back to fixed text.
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
                // This handler applies the same guard, rethrowing with the first string and
                // keeping the original as the inner exception.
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
