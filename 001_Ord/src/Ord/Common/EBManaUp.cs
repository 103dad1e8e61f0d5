using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a party's mana was raised by an action (gimmick, skill, self-defeat), by the amount given.
	/// </summary>
	public class EBManaUp : IEventBlock
	{
		private byte m_iPartyID;
		private byte m_iValue;
		private eMANA_UP_ACTION m_eAction;

		public EBManaUp(byte iPartyID, byte iValue, eMANA_UP_ACTION eAction)
		{
			m_iPartyID = iPartyID;
			m_iValue = iValue;
			m_eAction = eAction;
		}

		public byte event_id { get { return (byte)eEB_ID.EBManaUp; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iPartyID);
			bw.Write(m_iValue);
			bw.Write((byte)m_eAction);
		}

		public void Deserialize(BinaryReader br)
		{
			m_iPartyID = br.ReadByte();
			m_iValue = br.ReadByte();
			m_eAction = (eMANA_UP_ACTION)br.ReadByte();
		}
	}
}
