using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a party's mana after it was spent or grew with time.
	/// </summary>
	public class EBMana : IEventBlock
	{
		private byte m_iPartyID;
		private byte m_iMana;

		public EBMana(byte iPartyID, byte iMana)
		{
			m_iPartyID = iPartyID;
			m_iMana = iMana;
		}

		public byte event_id { get { return (byte)eEB_ID.EBMana; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iPartyID);
			bw.Write(m_iMana);
		}

		public void Deserialize(BinaryReader br)
		{
			m_iPartyID = br.ReadByte();
			m_iMana = br.ReadByte();
		}
	}
}
