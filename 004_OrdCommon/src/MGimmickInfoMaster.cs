/*
 * Reads a CSV row of two cells into a record: the id parsed as int and a raw string kept as is.
 * Set works by literal indexes and rethrows index and format failures with the first cell's text
 * attached. MGimmickInfoMaster is a singleton built on first use of the type. It reports its CSV
 * name and owns an initially empty dictionary in the inherited field.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MGimmickInfoMasterData : IOrdMasterData
    {
        public enum Column : byte
        {
            Id = 0,
            Gimmick_sprite_id = 1,
        }
        private int id;

        public int ID { get { return id; } }
        private string gimmick_sprite_id;

        public string Gimmick_sprite_id { get { return gimmick_sprite_id; } }
        /// <summary>
        /// A row needs at least two cells. With only one, id is updated but gimmick_sprite_id stays
        /// as it was before the call.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                // Copied straight from the cell, with no trimming or conversion, so whitespace is
                // kept.
                gimmick_sprite_id = masterData[1];
            }
            catch (IndexOutOfRangeException exception)
            {
                // When the row has a first cell, its text goes into the message so the failing id
                // can be found. With an empty row, a fixed "Empty" suffix is used.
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

    public sealed class MGimmickInfoMaster : OrdMaster<MGimmickInfoMasterData>
    {
        private static readonly MGimmickInfoMaster instance = new MGimmickInfoMaster();

        public override string Filename { get { return "m_gimmick_info.csv"; } }

        static MGimmickInfoMaster()
        {
        }

        /// <summary>
        /// The private constructor blocks outside construction. It also gives the inherited
        /// masterData field a new, empty dictionary.
        /// </summary>
        private MGimmickInfoMaster() { masterData = new Dictionary<int, MGimmickInfoMasterData>(); }

        public static MGimmickInfoMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
