/*
 * Turns a four-field row of the event-button table into read-only values: an int id, a sprite
 * text, a byte and an int. A single shared holder owns the int-keyed dictionary of such rows and
 * gives its CSV name.
 */
namespace Ord.Common
{
    public class MEventButtonMasterData : IOrdMasterData
    {
        /// <summary>
        /// Values 0 to 3 are the indices read by Set.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Event_button_sprite_id,
            Item_box_string,
            Event_rank_display_off,
        }
        private int id;
        private string event_button_sprite_id;
        /// <summary>
        /// This is a byte field, so its values lie in 0 to 255.
        /// </summary>
        private byte item_box_string;
        private int event_rank_display_off;
        public int ID { get { return id; } }
        public string Event_button_sprite_id { get { return event_button_sprite_id; } }
        public byte Item_box_string { get { return item_box_string; } }
        public int Event_rank_display_off { get { return event_rank_display_off; } }
        /// <summary>
        /// A failure after index 0 leaves the earlier fields already written. The rethrown
        /// exception keeps the original one as its inner exception.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	event_button_sprite_id = masterData[1];
            	item_box_string = Utility.TryParseByte( masterData[2], 0 );
            	event_rank_display_off = Utility.TryParseInt( masterData[3], 0 );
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
/// イベントボタン台詞
/// </summary>
    public sealed class MEventButtonMaster : OrdMaster<MEventButtonMasterData>
    {
        private MEventButtonMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MEventButtonMasterData>();
        }
        /// <summary>
        /// Created during type initialization, before Instance is first read.
        /// </summary>
        private static readonly MEventButtonMaster instance = new MEventButtonMaster();
        public static MEventButtonMaster Instance => instance;
        public override string Filename { get => "m_event_button.csv"; }
    }
}
