/*
 * A battle-log event for one attack, written as 10 bytes: the attacker and target ids as one byte
 * each, then four 16-bit damages in seat order. Deserialize reads the same fields in the same
 * order, so the two methods must change together.
 */
using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a party attacked another: the damage dealt to each of the four unit seats of the target.
	/// </summary>
	public class EBAttack : IEventBlock
	{
		private byte m_iAttackerID;
		private byte m_iTargetID;
		private short m_iDamage0;
		private short m_iDamage1;
		private short m_iDamage2;
		private short m_iDamage3;

		public EBAttack(byte iAttackerID, byte iTargetID, short iDamage0, short iDamage1, short iDamage2, short iDamage3)
		{
			m_iAttackerID = iAttackerID;
			m_iTargetID = iTargetID;
			m_iDamage0 = iDamage0;
			m_iDamage1 = iDamage1;
			m_iDamage2 = iDamage2;
			m_iDamage3 = iDamage3;
		}

		/// <summary>
		/// ATBlock writes this id just before Serialize, so a reader can choose the event type.
		/// </summary>
		public byte event_id { get { return (byte)eEB_ID.EBAttack; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iAttackerID);
			bw.Write(m_iTargetID);
			bw.Write(m_iDamage0);
			bw.Write(m_iDamage1);
			bw.Write(m_iDamage2);
			bw.Write(m_iDamage3);
		}

		public void Deserialize(BinaryReader br)
		{
			m_iAttackerID = br.ReadByte();
			m_iTargetID = br.ReadByte();
			m_iDamage0 = br.ReadInt16();
			m_iDamage1 = br.ReadInt16();
			m_iDamage2 = br.ReadInt16();
			m_iDamage3 = br.ReadInt16();
		}
	}
}
