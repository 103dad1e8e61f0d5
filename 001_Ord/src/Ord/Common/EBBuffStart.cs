using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a buff or debuff started on a unit: its condition icon and its value.
	/// </summary>
	public class EBBuffStart : IEventBlock
	{
		private byte m_iUnitNo;
		private byte m_iConditionIcon;
		private short m_iValue;

		public EBBuffStart(byte iUnitNo, byte iConditionIcon, short iValue)
		{
			m_iUnitNo = iUnitNo;
			m_iConditionIcon = iConditionIcon;
			m_iValue = iValue;
		}

		public byte event_id { get { return (byte)eEB_ID.EBBuffStart; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iUnitNo);
			bw.Write(m_iConditionIcon);
			bw.Write(m_iValue);
		}

		public void Deserialize(BinaryReader br)
		{
			m_iUnitNo = br.ReadByte();
			m_iConditionIcon = br.ReadByte();
			m_iValue = br.ReadInt16();
		}
	}
}
