/*
 * Turns one already-split CSV row into a record with read-only properties, and keeps one shared
 * registry object for those records. MAwarrecordMasterData.Set reads the cells by fixed index into
 * private fields. It rewraps a column-count or format failure with the row's first cell, so the
 * bad row can be found. MAwarrecordMaster is a singleton that supplies its CSV file name and
 * starts the inherited masterData field as an empty dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MAwarrecordMasterData : IOrdMasterData
    {
        /// <summary>
        /// Each value equals the literal index Set reads for that column. Set never uses the enum,
        /// so adding or moving a column means changing both by hand.
        /// </summary>
        public enum Column : byte
        {
            Id = 0,
            Awarrecord_tipe = 1,
            Awarrecord_table = 2,
            Awarrecord_priority = 3,
            Record_refer_status = 4,
            Record_unit = 5,
        }
        private int id;

        public int ID { get { return id; } }
        private int awarrecord_tipe;

        public int Awarrecord_tipe { get { return awarrecord_tipe; } }
        private byte awarrecord_table;

        public byte Awarrecord_table { get { return awarrecord_table; } }
        private byte awarrecord_priority;

        public byte Awarrecord_priority { get { return awarrecord_priority; } }
        private int record_refer_status;

        public int Record_refer_status { get { return record_refer_status; } }
        private string record_unit;

        public string Record_unit { get { return record_unit; } }
        /// <summary>
        /// Assigns the fields in column order, so a short row fails partway through. For a 4-cell
        /// row, indexes 0 to 3 are stored, masterData[4] throws, and record_refer_status and
        /// record_unit keep whatever they held before. Cells past index 5 are ignored. A null array
        /// throws NullReferenceException, which neither catch handles.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                awarrecord_tipe = Utility.TryParseInt(masterData[1], 0);
                awarrecord_table = Utility.TryParseByte(masterData[2], 0);
                awarrecord_priority = Utility.TryParseByte(masterData[3], 0);
                record_refer_status = Utility.TryParseInt(masterData[4], 0);
                // Stored without parsing, so an empty or padded cell is kept exactly as it was
                // read.
                record_unit = masterData[5];
            }
            catch (IndexOutOfRangeException exception)
            {
                // The length test keeps the handler from indexing an empty row a second time. That
                // would throw a new, unwrapped IndexOutOfRangeException in place of this one.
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

    public sealed class MAwarrecordMaster : OrdMaster<MAwarrecordMasterData>
    {
        private static readonly MAwarrecordMaster instance = new MAwarrecordMaster();

        public override string Filename { get { return "m_awarrecord.csv"; } }

        /// <summary>
        /// An explicit static constructor, even an empty one, makes C# run the instance initializer
        /// on first use of the type rather than at an earlier moment the runtime may choose.
        /// </summary>
        static MAwarrecordMaster()
        {
        }

        /// <summary>
        /// Private, so the static instance is the only object of this type. The dictionary it
        /// assigns to the inherited masterData field starts empty.
        /// </summary>
        private MAwarrecordMaster() { masterData = new Dictionary<int, MAwarrecordMasterData>(); }

        public static MAwarrecordMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
