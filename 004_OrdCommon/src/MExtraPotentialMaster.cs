/*
 * Reads one row of the extra-potential table into five groups of three values and keeps one shared
 * holder for all rows. Group n sits at indices 3n-2, 3n-1 and 3n, holding a short potential value,
 * an int rate and an int unlock amount. Set fills the groups in order. A short row therefore
 * leaves the later groups untouched and raises an error that names field 0. The holder exposes the
 * table's CSV name and an empty int-keyed dictionary created at construction.
 */
namespace Ord.Common
{
    public class MExtraPotentialMasterData : IOrdMasterData
    {
        /// <summary>
        /// Each member's value equals the index Set reads. For example, Ex_potential_4 is 10,
        /// Ex_potential_4_rate is 11 and Unlock_expoint_4 is 12, and 16 fields make a full row.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Ex_potential_1,
            Ex_potential_1_rate,
            Unlock_expoint_1,
            Ex_potential_2,
            Ex_potential_2_rate,
            Unlock_expoint_2,
            Ex_potential_3,
            Ex_potential_3_rate,
            Unlock_expoint_3,
            Ex_potential_4,
            Ex_potential_4_rate,
            Unlock_expoint_4,
            Ex_potential_5,
            Ex_potential_5_rate,
            Unlock_expoint_5,
        }
        private int id;
        /// <summary>
        /// The potential fields are short, so they hold -32768 to 32767, while the rate and unlock
        /// fields are int.
        /// </summary>
        private short ex_potential_1;
        private int ex_potential_1_rate;
        private int unlock_expoint_1;
        private short ex_potential_2;
        private int ex_potential_2_rate;
        private int unlock_expoint_2;
        private short ex_potential_3;
        private int ex_potential_3_rate;
        private int unlock_expoint_3;
        private short ex_potential_4;
        private int ex_potential_4_rate;
        private int unlock_expoint_4;
        private short ex_potential_5;
        private int ex_potential_5_rate;
        private int unlock_expoint_5;
        public int ID { get { return id; } }
        public short Ex_potential_1 { get { return ex_potential_1; } }
        public int Ex_potential_1_rate { get { return ex_potential_1_rate; } }
        public int Unlock_expoint_1 { get { return unlock_expoint_1; } }
        public short Ex_potential_2 { get { return ex_potential_2; } }
        public int Ex_potential_2_rate { get { return ex_potential_2_rate; } }
        public int Unlock_expoint_2 { get { return unlock_expoint_2; } }
        public short Ex_potential_3 { get { return ex_potential_3; } }
        public int Ex_potential_3_rate { get { return ex_potential_3_rate; } }
        public int Unlock_expoint_3 { get { return unlock_expoint_3; } }
        public short Ex_potential_4 { get { return ex_potential_4; } }
        public int Ex_potential_4_rate { get { return ex_potential_4_rate; } }
        public int Unlock_expoint_4 { get { return unlock_expoint_4; } }
        public short Ex_potential_5 { get { return ex_potential_5; } }
        public int Ex_potential_5_rate { get { return ex_potential_5_rate; } }
        public int Unlock_expoint_5 { get { return unlock_expoint_5; } }
        /// <summary>
        /// No group is optional. A row missing its last group, 13 fields long, sets groups 1 to 4,
        /// then index 13 throws and the catch reports the row.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	ex_potential_1 = Utility.TryParseShort( masterData[1], 0 );
            	ex_potential_1_rate = Utility.TryParseInt( masterData[2], 0 );
            	unlock_expoint_1 = Utility.TryParseInt( masterData[3], 0 );
            	ex_potential_2 = Utility.TryParseShort( masterData[4], 0 );
            	ex_potential_2_rate = Utility.TryParseInt( masterData[5], 0 );
            	unlock_expoint_2 = Utility.TryParseInt( masterData[6], 0 );
            	ex_potential_3 = Utility.TryParseShort( masterData[7], 0 );
            	ex_potential_3_rate = Utility.TryParseInt( masterData[8], 0 );
            	unlock_expoint_3 = Utility.TryParseInt( masterData[9], 0 );
            	ex_potential_4 = Utility.TryParseShort( masterData[10], 0 );
            	ex_potential_4_rate = Utility.TryParseInt( masterData[11], 0 );
            	unlock_expoint_4 = Utility.TryParseInt( masterData[12], 0 );
            	ex_potential_5 = Utility.TryParseShort( masterData[13], 0 );
            	ex_potential_5_rate = Utility.TryParseInt( masterData[14], 0 );
            	unlock_expoint_5 = Utility.TryParseInt( masterData[15], 0 );
            }
            catch( System.IndexOutOfRangeException e ) {
            	// masterData[0] cannot throw here because Length is above 0, and the first field
            	// identifies the row in the message.
            	if ( 0 < masterData.Length ) {
            		throw new System.IndexOutOfRangeException( " CharaLevelMasterData:Num Of Column Error " + masterData[0], e );
            	}
            	// Only an empty row gets here, because masterData[0] was the read that failed.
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
/// 覚醒ポイントデータ
/// </summary>
    public sealed class MExtraPotentialMaster : OrdMaster<MExtraPotentialMasterData>
    {
        /// <summary>
        /// masterData is the inherited field that receives the new empty dictionary.
        /// </summary>
        private MExtraPotentialMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MExtraPotentialMasterData>();
        }
        private static readonly MExtraPotentialMaster instance = new MExtraPotentialMaster();
        public static MExtraPotentialMaster Instance => instance;
        public override string Filename { get => "m_extra_potential.csv"; }
    }
}
