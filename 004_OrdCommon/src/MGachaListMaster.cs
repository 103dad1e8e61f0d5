/*
 * Parses two-cell CSV rows: an int id and a string cell stored as it stands. Set reads by fixed
 * index and turns a short row or a format failure into an exception naming the first cell.
 * MGachaListMaster keeps one process-wide instance, returns its CSV name through Filename and
 * starts with an empty inherited dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common
{
    public class MGachaListMasterData : IOrdMasterData
    {
        public enum Column : byte
        {
            Id = 0,
            Gacha_sprite_id = 1,
        }
        private int id;

        public int ID { get { return id; } }
        private string gacha_sprite_id;

        public string Gacha_sprite_id { get { return gacha_sprite_id; } }
        /// <summary>
        /// A one-cell row stores id and then fails on masterData[1], so gacha_sprite_id keeps its
        /// previous value. Extra cells are ignored.
        /// </summary>
        public void Set(string[] masterData)
        {
            try
            {
                id = Utility.TryParseInt(masterData[0], 0);
                // Not parsed. An empty or space-padded cell becomes the field value unchanged.
                gacha_sprite_id = masterData[1];
            }
            catch (IndexOutOfRangeException exception)
            {
                // Checking the length first means an empty row yields the "Empty" message instead
                // of a second out-of-range error.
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

    public sealed class MGachaListMaster : OrdMaster<MGachaListMasterData>
    {
        private static readonly MGachaListMaster instance = new MGachaListMaster();

        public override string Filename { get { return "m_gacha_list.csv"; } }

        static MGachaListMaster()
        {
        }

        /// <summary>
        /// Private constructor, so the static instance is the only object. Its inherited masterData
        /// field starts as an empty dictionary.
        /// </summary>
        private MGachaListMaster() { masterData = new Dictionary<int, MGachaListMasterData>(); }

        public static MGachaListMaster Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
