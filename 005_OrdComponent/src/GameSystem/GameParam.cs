/*
 * Bundles a peer with field number, event ID, group and entry pass.
 */
using Ord.Common;

namespace Ord.Component.GameSystem
{
	public class GameParam
	{
		public IOrdPeer m_peer;

		public int m_fieldNo;

		public int m_eventID;

		public int m_groupNumber;

		public string m_entryPass;
	}
}
