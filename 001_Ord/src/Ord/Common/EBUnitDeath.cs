/*
 * A battle-log event that carries only the dead unit's number, written and read as one byte after
 * the event id that ATBlock writes.
 */
using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// Battle-log event: a unit died.
	/// </summary>
	public class EBUnitDeath : IEventBlock
	{
		private byte m_iUnitNo;

		public EBUnitDeath(byte iUnitNo)
		{
			m_iUnitNo = iUnitNo;
		}

		public byte event_id { get { return (byte)eEB_ID.EBUnitDeath; } }

		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iUnitNo);
		}

		public void Deserialize(BinaryReader br)
		{
			m_iUnitNo = br.ReadByte();
		}
	}
}
