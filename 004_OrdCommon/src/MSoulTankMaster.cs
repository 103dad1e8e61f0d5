/*
 * Defines two row types for the soul tank, a bottom part and a top part, each read from a
 * five-field row. Each part has its own shared holder and its own CSV file. The two holders are
 * independent, and each owns its own dictionary. Set in each row type reads indices 0 to 4 in
 * order, converting numbers through Utility helpers and keeping text as given. It rethrows index
 * and format errors with field 0 in the message.
 */
namespace Ord.Common
{
    public class MSoulTankBottomMasterData : IOrdMasterData
    {
        /// <summary>
        /// Bottom row layout: index 0 is the id, 1 is the tank level as a byte, 2 and 3 are ints,
        /// and 4 is text.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Name_tank_level,
            Tank_volume,
            Tank_upgread_gp,
            Tank_bottom_id,
        }
        private int id;
        private byte name_tank_level;
        private int tank_volume;
        private int tank_upgread_gp;
        private string tank_bottom_id;
        public int ID { get { return id; } }
        public byte Name_tank_level { get { return name_tank_level; } }
        public int Tank_volume { get { return tank_volume; } }
        public int Tank_upgread_gp { get { return tank_upgread_gp; } }
        public string Tank_bottom_id { get { return tank_bottom_id; } }
        /// <summary>
        /// A four-field row sets the first four fields, then index 4 throws and the catch reports
        /// the row. A null array throws NullReferenceException, which passes through uncaught.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	name_tank_level = Utility.TryParseByte( masterData[1], 0 );
            	tank_volume = Utility.TryParseInt( masterData[2], 0 );
            	tank_upgread_gp = Utility.TryParseInt( masterData[3], 0 );
            	tank_bottom_id = masterData[4];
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
    public class MSoulTankTopMasterData : IOrdMasterData
    {
        /// <summary>
        /// Top row layout: three ints at indices 0 to 2 and two texts at 3 and 4.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Reward_tank,
            Unlock_time,
            Tank_top_id,
            Bottom_tank_model_id,
        }
        private int id;
        private int reward_tank;
        private int unlock_time;
        private string tank_top_id;
        private string bottom_tank_model_id;
        public int ID { get { return id; } }
        public int Reward_tank { get { return reward_tank; } }
        public int Unlock_time { get { return unlock_time; } }
        public string Tank_top_id { get { return tank_top_id; } }
        public string Bottom_tank_model_id { get { return bottom_tank_model_id; } }
        /// <summary>
        /// Uses the same order and error handling as the bottom row. The two string fields are
        /// assigned as given, with no check on their content.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	reward_tank = Utility.TryParseInt( masterData[1], 0 );
            	unlock_time = Utility.TryParseInt( masterData[2], 0 );
            	tank_top_id = masterData[3];
            	bottom_tank_model_id = masterData[4];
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
/// ソウルタンクボトムデータ
/// </summary>
    public sealed class MSoulTankBottomMaster : OrdMaster<MSoulTankBottomMasterData>
    {
        /// <summary>
        /// Fills the inherited dictionary field for bottom rows only.
        /// </summary>
        private MSoulTankBottomMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MSoulTankBottomMasterData>();
        }
        private static readonly MSoulTankBottomMaster instance = new MSoulTankBottomMaster();
        public static MSoulTankBottomMaster Instance => instance;
        public override string Filename { get => "m_soul_tank_bottom.csv"; }
    }
/// <summary>
/// ソウルタンクデータ
/// </summary>
    public sealed class MSoulTankTopMaster : OrdMaster<MSoulTankTopMasterData>
    {
        /// <summary>
        /// Creates a separate dictionary for top rows, so the two holders share no data.
        /// </summary>
        private MSoulTankTopMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MSoulTankTopMasterData>();
        }
        private static readonly MSoulTankTopMaster instance = new MSoulTankTopMaster();
        public static MSoulTankTopMaster Instance => instance;
        /// <summary>
        /// Differs from the bottom holder only in this file name and its row type.
        /// </summary>
        public override string Filename { get => "m_soul_tank_top.csv"; }
    }
}
