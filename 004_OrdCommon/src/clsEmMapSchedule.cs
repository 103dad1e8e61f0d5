using System;

namespace Ord.Common
{
	/// <summary>
	/// A map schedule entry of an event.
	/// </summary>
	[Serializable]
	public class clsEmMapSchedule
	{
	}
}
