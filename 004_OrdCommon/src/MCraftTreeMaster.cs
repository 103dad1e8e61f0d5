/*
 * Maps one row of the craft-tree table to typed read-only values and keeps a single shared holder
 * for all such rows. Set reads seven positional fields. The two button texts at 1 and 2 stay as
 * strings, and the rest go through Utility parse helpers. Index and format errors are rethrown
 * with field 0 in the message.
 */
namespace Ord.Common
{
    public class MCraftTreeMasterData : IOrdMasterData
    {
        /// <summary>
        /// Member values 0 to 6 equal the indices Set reads, so a full row has 7 fields.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Tree_button_id,
            Mask_button_image,
            Flag_special_tree,
            Flag_lock_tree,
            Unlock_unit_num,
            Unlock_victory_count_num,
        }
        private int id;
        private string tree_button_id;
        private string mask_button_image;
        /// <summary>
        /// The two flags and the unit count are bytes, holding 0 to 255. Only the victory count is
        /// an int.
        /// </summary>
        private byte flag_special_tree;
        private byte flag_lock_tree;
        private byte unlock_unit_num;
        private int unlock_victory_count_num;
        public int ID { get { return id; } }
        public string Tree_button_id { get { return tree_button_id; } }
        public string Mask_button_image { get { return mask_button_image; } }
        public byte Flag_special_tree { get { return flag_special_tree; } }
        public byte Flag_lock_tree { get { return flag_lock_tree; } }
        public byte Unlock_unit_num { get { return unlock_unit_num; } }
        public int Unlock_victory_count_num { get { return unlock_victory_count_num; } }
        /// <summary>
        /// For example, a 6-field row sets every field from id through the byte at index 5. It then
        /// fails at index 6 and is rethrown with field 0 appended.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	tree_button_id = masterData[1];
            	mask_button_image = masterData[2];
            	flag_special_tree = Utility.TryParseByte( masterData[3], 0 );
            	flag_lock_tree = Utility.TryParseByte( masterData[4], 0 );
            	unlock_unit_num = Utility.TryParseByte( masterData[5], 0 );
            	unlock_victory_count_num = Utility.TryParseInt( masterData[6], 0 );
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
/// 作るツリーデータ
/// </summary>
    public sealed class MCraftTreeMaster : OrdMaster<MCraftTreeMasterData>
    {
        /// <summary>
        /// Only the static instance below calls this constructor, once.
        /// </summary>
        private MCraftTreeMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MCraftTreeMasterData>();
        }
        private static readonly MCraftTreeMaster instance = new MCraftTreeMaster();
        public static MCraftTreeMaster Instance => instance;
        public override string Filename { get => "m_craft_tree.csv"; }
    }
}
