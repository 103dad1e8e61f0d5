/*
 * Reads a two-field row, an int at index 0 and text at index 1, into a read-only record. It also
 * keeps a single shared holder for the emotion table and gives that table's CSV name.
 */
namespace Ord.Common
{
    public class MEmotionMasterData : IOrdMasterData
    {
        public enum Column : byte
        {
            Id,
            Emotion_id,
        }
        private int id;
        private string emotion_id;
        public int ID { get { return id; } }
        public string Emotion_id { get { return emotion_id; } }
        /// <summary>
        /// A one-field row sets id, then the read of field 1 throws, and the catch reports the row
        /// by its field 0 text. An empty row is reported as Empty instead.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	emotion_id = masterData[1];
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
/// エモーション
/// </summary>
    public sealed class MEmotionMaster : OrdMaster<MEmotionMasterData>
    {
        /// <summary>
        /// Runs once, when the static field below is initialized.
        /// </summary>
        private MEmotionMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MEmotionMasterData>();
        }
        private static readonly MEmotionMaster instance = new MEmotionMaster();
        public static MEmotionMaster Instance => instance;
        public override string Filename { get => "m_emotion.csv"; }
    }
}
