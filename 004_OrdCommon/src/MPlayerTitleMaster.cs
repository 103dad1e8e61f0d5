/*
 * Reads rows of the player-title table that carry only an id, and keeps one shared holder for them
 * with the table's CSV name.
 */
namespace Ord.Common
{
    public class MPlayerTitleMasterData : IOrdMasterData
    {
        public enum Column : byte
        {
            Id,
        }
        private int id;
        public int ID { get { return id; } }
        /// <summary>
        /// Only index 0 is read, so an index error can come only from an empty array, which ends in
        /// the Empty message. Any longer row passes the index read, and its other fields are
        /// ignored.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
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
/// プレイヤータイトルデータ
/// </summary>
    public sealed class MPlayerTitleMaster : OrdMaster<MPlayerTitleMasterData>
    {
        /// <summary>
        /// Builds the empty int-keyed dictionary for the single instance.
        /// </summary>
        private MPlayerTitleMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MPlayerTitleMasterData>();
        }
        private static readonly MPlayerTitleMaster instance = new MPlayerTitleMaster();
        public static MPlayerTitleMaster Instance => instance;
        public override string Filename { get => "m_player_title.csv"; }
    }
}
