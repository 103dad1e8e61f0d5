namespace Ord.Common
{
	/// <summary>
	/// One target of a skill in the battle log: the target's party slot and the value it got.
	/// </summary>
	public struct TargetBlock
	{
		public byte party_slot;
		public short value;

		public TargetBlock(byte bPartySlot, short sValue)
		{
			party_slot = bPartySlot;
			value = sValue;
		}
	}
}
