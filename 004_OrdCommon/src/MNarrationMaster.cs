/*
 * Reads a three-field narration row, an int id and two byte values, into a read-only record. It
 * also keeps a single shared holder for the narration table and gives its CSV name.
 */
namespace Ord.Common
{
    public class MNarrationMasterData : IOrdMasterData
    {
        /// <summary>
        /// Narration_condition is 1 and Narration_target is 2, the same indices Set reads.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Narration_condition,
            Narration_target,
        }
        private int id;
        private byte narration_condition;
        private byte narration_target;
        public int ID { get { return id; } }
        public byte Narration_condition { get { return narration_condition; } }
        public byte Narration_target { get { return narration_target; } }
        /// <summary>
        /// Both byte fields hold 0 to 255. A two-field row sets id and the condition, then fails at
        /// index 2 and is rethrown naming field 0.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	narration_condition = Utility.TryParseByte( masterData[1], 0 );
            	narration_target = Utility.TryParseByte( masterData[2], 0 );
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
/// ナレーションデータ
/// </summary>
    public sealed class MNarrationMaster : OrdMaster<MNarrationMasterData>
    {
        /// <summary>
        /// Runs once, through the static initializer below.
        /// </summary>
        private MNarrationMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MNarrationMasterData>();
        }
        private static readonly MNarrationMaster instance = new MNarrationMaster();
        public static MNarrationMaster Instance => instance;
        public override string Filename { get => "m_narration.csv"; }
    }
}
