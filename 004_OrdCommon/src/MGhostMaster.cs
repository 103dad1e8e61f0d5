/*
 * Converts a five-field ghost row into a read-only record and keeps one shared holder for the
 * ghost table. Index 1 is kept as text. Indices 0, 2, 3 and 4 go through Utility.TryParseInt with
 * 0 as the second argument.
 */
namespace Ord.Common
{
    public class MGhostMasterData : IOrdMasterData
    {
        /// <summary>
        /// Ghost_level is 3 and Deck_id is 4, matching the indices used in Set.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Ghost_name,
            Face_icon,
            Ghost_level,
            Deck_id,
        }
        private int id;
        private string ghost_name;
        private int face_icon;
        private int ghost_level;
        private int deck_id;
        public int ID { get { return id; } }
        public string Ghost_name { get { return ghost_name; } }
        public int Face_icon { get { return face_icon; } }
        public int Ghost_level { get { return ghost_level; } }
        public int Deck_id { get { return deck_id; } }
        /// <summary>
        /// A row shorter than five fields throws at the first missing index, after the fields
        /// before it are written. Extra fields past index 4 are ignored.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	ghost_name = masterData[1];
            	face_icon = Utility.TryParseInt( masterData[2], 0 );
            	ghost_level = Utility.TryParseInt( masterData[3], 0 );
            	deck_id = Utility.TryParseInt( masterData[4], 0 );
            }
            catch( System.IndexOutOfRangeException e ) {
            	if ( 0 < masterData.Length ) {
            		throw new System.IndexOutOfRangeException( " CharaLevelMasterData:Num Of Column Error " + masterData[0], e );
            	}
            	throw new System.IndexOutOfRangeException( " CharaLevelMasterData:Num Of Column Error Empty", e );
            }
            catch( System.FormatException e ) {
            	if ( 0 < masterData.Length ) {
            		throw new System.FormatException( " CharaLevelMasterData : " + masterData[0], e );
            	}
            	throw new System.FormatException( " CharaLevelMasterData : Empty", e );
            }
        }
    }
/// <summary>
/// ゴースト
/// </summary>
    public sealed class MGhostMaster : OrdMaster<MGhostMasterData>
    {
        /// <summary>
        /// The constructor is private, so Instance is the only way to reach the shared object.
        /// </summary>
        private MGhostMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MGhostMasterData>();
        }
        private static readonly MGhostMaster instance = new MGhostMaster();
        public static MGhostMaster Instance => instance;
        public override string Filename { get => "m_ghost.csv"; }
    }
}
