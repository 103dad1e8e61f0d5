/*
 * Holds one row of the unit-collection table as read-only typed values, plus a single shared
 * holder object for the table's int-keyed dictionary of rows. Set takes a row already split into
 * string fields. It reads each field by position, converting numbers through Utility parse helpers
 * and keeping text as given. The Column enum names those same positions. When an index or format
 * exception is raised while reading a row, it is rethrown with the row's first field in the
 * message, so the bad row can be found. The holder is built once with an empty dictionary and
 * names its CSV file through Filename.
 */
namespace Ord.Common
{
    public class MCollectionUnitMasterData : IOrdMasterData
    {
        /// <summary>
        /// Gives the position of each field in the order Set reads it. Each member's byte value is
        /// the array index it maps to, so Country is 2 and Illustrator is 16, and a full row has 17
        /// fields.
        /// </summary>
        public enum Column : byte
        {
            Id,
            Collect_no,
            Country,
            Voice1,
            Voice2,
            Voice3,
            Tribe,
            Hometown,
            Birthday,
            Birthday_2,
            Age,
            Collection_age,
            Height,
            Hight_sub_data,
            Weight,
            Weight_sub_data,
            Illustrator,
        }
        /// <summary>
        /// Only Set writes these fields, and the read-only properties expose them. A later call to
        /// Set overwrites them in place.
        /// </summary>
        private int id;
        private int collect_no;
        private byte country;
        private string voice1;
        private string voice2;
        private string voice3;
        private uint tribe;
        private byte hometown;
        private byte birthday;
        private byte birthday_2;
        private int age;
        private byte collection_age;
        private int height;
        private byte hight_sub_data;
        private int weight;
        private byte weight_sub_data;
        private byte illustrator;
        public int ID { get { return id; } }
        public int Collect_no { get { return collect_no; } }
        public byte Country { get { return country; } }
        public string Voice1 { get { return voice1; } }
        public string Voice2 { get { return voice2; } }
        public string Voice3 { get { return voice3; } }
        public uint Tribe { get { return tribe; } }
        public byte Hometown { get { return hometown; } }
        public byte Birthday { get { return birthday; } }
        public byte Birthday_2 { get { return birthday_2; } }
        public int Age { get { return age; } }
        public byte Collection_age { get { return collection_age; } }
        public int Height { get { return height; } }
        public byte Hight_sub_data { get { return hight_sub_data; } }
        public int Weight { get { return weight; } }
        public byte Weight_sub_data { get { return weight_sub_data; } }
        public byte Illustrator { get { return illustrator; } }
        /// <summary>
        /// Reads indices 0 to 16 in order, and any fields past 16 are ignored. The array must not
        /// be null: indexing null throws NullReferenceException, which no catch here handles. The
        /// strings at 3, 4 and 5 are stored without conversion.
        /// </summary>
        public void Set(string[] masterData) {
            try {
            	id = Utility.TryParseInt( masterData[0], 0 );
            	collect_no = Utility.TryParseInt( masterData[1], 0 );
            	country = Utility.TryParseByte( masterData[2], 0 );
            	voice1 = masterData[3];
            	voice2 = masterData[4];
            	voice3 = masterData[5];
            	tribe = Utility.TryParseUint( masterData[6], 0 );
            	hometown = Utility.TryParseByte( masterData[7], 0 );
            	birthday = Utility.TryParseByte( masterData[8], 0 );
            	birthday_2 = Utility.TryParseByte( masterData[9], 0 );
            	age = Utility.TryParseInt( masterData[10], 0 );
            	collection_age = Utility.TryParseByte( masterData[11], 0 );
            	height = Utility.TryParseInt( masterData[12], 0 );
            	hight_sub_data = Utility.TryParseByte( masterData[13], 0 );
            	weight = Utility.TryParseInt( masterData[14], 0 );
            	weight_sub_data = Utility.TryParseByte( masterData[15], 0 );
            	illustrator = Utility.TryParseByte( masterData[16], 0 );
            }
            catch( System.IndexOutOfRangeException e ) {
            	// Fields read before the failing index already hold their new values when this
            	// rethrows. For example, with a 10-field row, index 10 throws and the message
            	// carries the text of field 0.
            	if ( 0 < masterData.Length ) {
            		throw new System.IndexOutOfRangeException( " CharaLevelMasterData:Num Of Column Error " + masterData[0], e );
            	}
            	// Only an empty array reaches this line, because there masterData[0] itself was
            	// the read that threw.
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
/// ユニット図鑑
/// </summary>
    public sealed class MCollectionUnitMaster : OrdMaster<MCollectionUnitMasterData>
    {
        /// <summary>
        /// The constructor is private, so the static instance below is the only one, and it starts
        /// with an empty dictionary keyed by int.
        /// </summary>
        private MCollectionUnitMaster() {
            masterData = new System.Collections.Generic.Dictionary<int, MCollectionUnitMasterData>();
        }
        private static readonly MCollectionUnitMaster instance = new MCollectionUnitMaster();
        public static MCollectionUnitMaster Instance => instance;
        /// <summary>
        /// The CSV name for this table, returned by the Filename override.
        /// </summary>
        public override string Filename { get => "m_collection_unit.csv"; }
    }
}
