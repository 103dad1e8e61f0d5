using System;

namespace Ord.Common
{
	/// <summary>
	/// A user in a support relation and the time of its last act.
	/// </summary>
	[Serializable]
	public class clsSupportUser
	{
		public int user_id;
		public string name;
		public DateTime acttime;
	}
}
