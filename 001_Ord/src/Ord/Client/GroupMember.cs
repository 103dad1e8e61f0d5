namespace Ord.Client
{
	/// <summary>
	/// A member of a group battle's waiting room.
	/// </summary>
	public class GroupMember
	{
		public int user_id;
		public string name;
		/// <summary>God level.</summary>
		public int level;
		/// <summary>Face icon number.</summary>
		public int icon;
	}
}
