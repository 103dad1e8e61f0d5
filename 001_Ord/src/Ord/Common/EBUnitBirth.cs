using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a unit was summoned: its render unit number, its skin id and its deck slot.
	/// </summary>
	public class EBUnitBirth : IEventBlock
	{
		private byte m_iUnitNo;
		private short m_iSkinID;
		private byte m_iDeckIndex;

		public EBUnitBirth(byte iUnitNo, short iSkinID, byte iDeckIndex)
		{
			m_iUnitNo = iUnitNo;
			m_iSkinID = iSkinID;
			m_iDeckIndex = iDeckIndex;
		}

		public byte event_id { get { return (byte)eEB_ID.EBUnitBirth; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iUnitNo);
			bw.Write(m_iSkinID);
			bw.Write(m_iDeckIndex);
		}

		public void Deserialize(BinaryReader br)
		{
			m_iUnitNo = br.ReadByte();
			m_iSkinID = br.ReadInt16();
			m_iDeckIndex = br.ReadByte();
		}
	}
}
