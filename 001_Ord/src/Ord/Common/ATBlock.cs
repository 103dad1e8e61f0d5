using System.Collections.Generic;
using System.IO;

namespace Ord.Common
{
	/// <summary>
	/// The battle-log events of one AT (one turn of the fixed clock), written as one block.
	/// </summary>
	public class ATBlock
	{
		private short m_iAT;
		private List<IEventBlock> m_lsEvent = new List<IEventBlock>();

		public ATBlock(short iAT)
		{
			m_iAT = iAT;
		}

		/// <summary>
		/// Adds an event to the turn.
		/// </summary>
		public void AddEventBlock(IEventBlock cEvent)
		{
			m_lsEvent.Add(cEvent);
		}

		/// <summary>
		/// Writes the turn number, the event count, then each event's id followed by its data.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(m_iAT);
			bw.Write((short)m_lsEvent.Count);
			foreach (IEventBlock cEvent in m_lsEvent) {
				bw.Write(cEvent.event_id);
				cEvent.Serialize(bw);
			}
		}
	}
}
