using System;
using System.Collections.Generic;

namespace Ord.Common
{
	/// <summary>
	/// The sessions of the logged-in users, by user ID.
	/// </summary>
	public class SessionManager
	{
		private readonly Dictionary<int, SessionBase> m_dicSession = new Dictionary<int, SessionBase>();

		/// <summary>
		/// Starts (or replaces) the user's session.
		/// </summary>
		public void InsertSession(int user_id, DateTime date, int region_no, string session_key, ePLATFORM platform)
		{
			lock (m_dicSession)
			{
				m_dicSession[user_id] = new SessionBase
				{
					date_create = date,
					date_update = date,
					region_no = region_no,
					session_key = session_key,
					platform = platform,
				};
			}
		}

		/// <summary>
		/// Ends the user's session when session_key is its key or empty.
		/// </summary>
		public void RemoveSession(int user_id, string session_key)
		{
			lock (m_dicSession)
			{
				SessionBase session;
				if (m_dicSession.TryGetValue(user_id, out session) && (string.IsNullOrEmpty(session_key) || session.session_key == session_key))
					m_dicSession.Remove(user_id);
			}
		}
	}
}
