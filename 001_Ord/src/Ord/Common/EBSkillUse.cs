using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a unit used its skill; the target block holds the result of the use for the unit.
	/// </summary>
	public class EBSkillUse : IEventBlock
	{
		private byte m_iUnitNo;
		private short m_iSkillID;
		private TargetBlock[] m_acTarget;

		public EBSkillUse(byte iUnitNo, short iSkillID, TargetBlock[] acTarget)
		{
			m_iUnitNo = iUnitNo;
			m_iSkillID = iSkillID;
			m_acTarget = acTarget;
		}

		public byte event_id { get { return (byte)eEB_ID.EBSkillUse; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iUnitNo);
			bw.Write(m_iSkillID);
			bw.Write((byte)m_acTarget.Length);
			foreach (TargetBlock cTarget in m_acTarget) {
				bw.Write(cTarget.party_slot);
				bw.Write(cTarget.value);
			}
		}

		public void Deserialize(BinaryReader br)
		{
			m_iUnitNo = br.ReadByte();
			m_iSkillID = br.ReadInt16();
			m_acTarget = new TargetBlock[br.ReadByte()];
			for (int i = 0; i < m_acTarget.Length; i++) {
				m_acTarget[i] = new TargetBlock(br.ReadByte(), br.ReadInt16());
			}
		}
	}
}
