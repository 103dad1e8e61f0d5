using System;

namespace Ord.Common
{
	/// <summary>
	/// The event settings sent to the game servers as a serialized block.
	/// </summary>
	[Serializable]
	public class clsEmEventDictionary
	{
	}
}
