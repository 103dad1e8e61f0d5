/*
 * Reads one row of the god-level table, sixteen fields wide, into read-only values and keeps one
 * shared holder for all rows. Most fields are int point and adjustment values. Index 2 is a byte,
 * and index 14, the icon, is kept as text. Set converts fields in index order, so an error at any
 * index leaves the earlier fields set. It rethrows index and format errors with field 0 in the
 * message. The holder builds an empty int-keyed dictionary once and names the table's CSV file.
 */
namespace Ord.Common
{
    public class MGodLevelMasterData : IOrdMasterData
    {
        /// <summary>
        /// Each member's value is its index in the row. For example, Level_revise is 3,
        /// Battle_max_level_point is 10, God_level_icon is 14 and Season_reward is 15.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Rankup_level_point,
            End_season_retun_num,
            Level_revise,
            Big_victory_level_point,
            Victory_level_point,
            Defeat_level_point,
            Big_defeat_level_point,
            Rank_base_level_point,
            Battle_base_level_point,
            Battle_max_level_point,
            Matz_tank_add,
            Rivall_add,
            Support_materials,
            God_level_icon,
            Season_reward,
        }
        private int id;
        private int rankup_level_point;
        /// <summary>
        /// This is a byte field, so it holds 0 to 255, unlike the int fields around it.
        /// </summary>
        private byte end_season_retun_num;
        private int level_revise;
        private int big_victory_level_point;
        private int victory_level_point;
        private int defeat_level_point;
        private int big_defeat_level_point;
        private int rank_base_level_point;
        private int battle_base_level_point;
        private int battle_max_level_point;
        private int matz_tank_add;
        private int rivall_add;
        private int support_materials;
        private string god_level_icon;
        private int season_reward;
        public int ID { get { return id; } }
        public int Rankup_level_point { get { return rankup_level_point; } }
        public byte End_season_retun_num { get { return end_season_retun_num; } }
        public int Level_revise { get { return level_revise; } }
        public int Big_victory_level_point { get { return big_victory_level_point; } }
        public int Victory_level_point { get { return victory_level_point; } }
        public int Defeat_level_point { get { return defeat_level_point; } }
        public int Big_defeat_level_point { get { return big_defeat_level_point; } }
        public int Rank_base_level_point { get { return rank_base_level_point; } }
        public int Battle_base_level_point { get { return battle_base_level_point; } }
        public int Battle_max_level_point { get { return battle_max_level_point; } }
        public int Matz_tank_add { get { return matz_tank_add; } }
        public int Rivall_add { get { return rivall_add; } }
        public int Support_materials { get { return support_materials; } }
        public string God_level_icon { get { return god_level_icon; } }
        public int Season_reward { get { return season_reward; } }
        /// <summary>
        /// Fields past index 15 are never read. For a 15-field row, the icon at 14 is stored, then
        /// index 15 throws and the message ends with field 0.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	rankup_level_point = Utility.TryParseInt( masterData[1], 0 );
            	end_season_retun_num = Utility.TryParseByte( masterData[2], 0 );
            	level_revise = Utility.TryParseInt( masterData[3], 0 );
            	big_victory_level_point = Utility.TryParseInt( masterData[4], 0 );
            	victory_level_point = Utility.TryParseInt( masterData[5], 0 );
            	defeat_level_point = Utility.TryParseInt( masterData[6], 0 );
            	big_defeat_level_point = Utility.TryParseInt( masterData[7], 0 );
            	rank_base_level_point = Utility.TryParseInt( masterData[8], 0 );
            	battle_base_level_point = Utility.TryParseInt( masterData[9], 0 );
            	battle_max_level_point = Utility.TryParseInt( masterData[10], 0 );
            	matz_tank_add = Utility.TryParseInt( masterData[11], 0 );
            	rivall_add = Utility.TryParseInt( masterData[12], 0 );
            	support_materials = Utility.TryParseInt( masterData[13], 0 );
            	// The text is kept exactly as given, including an empty string.
            	god_level_icon = masterData[14];
            	season_reward = Utility.TryParseInt( masterData[15], 0 );
            }
            catch( System.IndexOutOfRangeException e ) {
            	// The Length test stops the message build from indexing an empty array a second
            	// time.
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
/// 神格レベルデータ
/// </summary>
    public sealed class MGodLevelMaster : OrdMaster<MGodLevelMasterData>
    {
        /// <summary>
        /// The dictionary starts empty, and nothing in this class adds rows to it.
        /// </summary>
        private MGodLevelMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MGodLevelMasterData>();
        }
        private static readonly MGodLevelMaster instance = new MGodLevelMaster();
        public static MGodLevelMaster Instance => instance;
        public override string Filename { get => "m_god_level.csv"; }
    }
}
