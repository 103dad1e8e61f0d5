/*
 * A battle-log event for a join: the party slot byte, a 32-bit user id, then the player type,
 * giving six bytes. Deserialize reads them back in that order.
 */
using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a player joined the field in a party slot.
	/// </summary>
	public class EBJoin : IEventBlock
	{
		private byte m_iPartyID;
		private int m_iUserID;
		private ePLAYERTYPE m_ePlayerType;

		public EBJoin(byte iPartyID, int iUserID, ePLAYERTYPE ePlayerType)
		{
			m_iPartyID = iPartyID;
			m_iUserID = iUserID;
			m_ePlayerType = ePlayerType;
		}

		public byte event_id { get { return (byte)eEB_ID.EBJoin; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iPartyID);
			bw.Write(m_iUserID);
			// The enum is narrowed to a byte, so only values 0 to 255 survive the round trip.
			bw.Write((byte)m_ePlayerType);
		}

		public void Deserialize(BinaryReader br)
		{
			m_iPartyID = br.ReadByte();
			m_iUserID = br.ReadInt32();
			m_ePlayerType = (ePLAYERTYPE)br.ReadByte();
		}
	}
}
