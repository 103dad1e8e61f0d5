using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a party gained battle points: the point name, the points gained and the party's new total.
	/// </summary>
	public class EBBattlePoint : IEventBlock
	{
		private byte m_iPartyID;
		private byte m_iBpName;
		private byte m_iValue;
		private short m_iTotal;

		public EBBattlePoint(byte iPartyID, byte iBpName, byte iValue, short iTotal)
		{
			m_iPartyID = iPartyID;
			m_iBpName = iBpName;
			m_iValue = iValue;
			m_iTotal = iTotal;
		}

		public byte event_id { get { return (byte)eEB_ID.EBBattlePoint; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iPartyID);
			bw.Write(m_iBpName);
			bw.Write(m_iValue);
			bw.Write(m_iTotal);
		}

		public void Deserialize(BinaryReader br)
		{
			m_iPartyID = br.ReadByte();
			m_iBpName = br.ReadByte();
			m_iValue = br.ReadByte();
			m_iTotal = br.ReadInt16();
		}
	}
}
