/*
 * Tracks users waiting before a game: a user needs a reservation, capped at thirty, before joining
 * the room's member list. Reservations and membership are separate lists, so leaving the room
 * keeps the reservation until Cancel is called. UpdateRemovableList copies every reservation into
 * a removable set, and GetRemovableList drains it. Joining or leaving takes a user out of that
 * set, so the drained set holds reserved users who did neither between the two calls.
 */
using System.Collections.Generic;

namespace Ord.Component.GameSystem
{
    public class RoomBase
    {
        public List<int> m_lstUser;
        public RoomBase()
        {
            m_lstUser = new List<int>();
        }
    }
    public class Anteroom : RoomBase
    {
        public static Anteroom Instance { get; set; }

        /// <summary>
        /// The cap limits reservations only; the member list has no limit of its own.
        /// </summary>
        private readonly int m_maxUser = 30;
        private List<int> m_reservedUser;
        private HashSet<int> m_removableUser;
        public Anteroom()
        {
            m_reservedUser = new List<int>();
            m_removableUser = new HashSet<int>();
        }

        public int ResevedCount { get { return m_reservedUser.Count; } }

        /// <summary>
        /// A user who is already reserved gets true without a second entry, but only while fewer
        /// than thirty are reserved; at thirty, even they get false.
        /// </summary>
        public bool Reserve(int userID)
        {
            if (m_reservedUser.Count < m_maxUser)
            {
                if (m_reservedUser.Contains(userID) == false)
                {
                    m_reservedUser.Add(userID);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool JoinAnteroom(int userID)
        {
            // Joining needs a prior reservation; a repeat join keeps one entry and still returns
            // true.
            if (m_reservedUser.Contains(userID))
            {
                m_removableUser.Remove(userID);
                if (m_lstUser.Contains(userID) == false)
                {
                    m_lstUser.Add(userID);
                }
                return true;
            }
            return false;
        }

        public bool Leave(int userID)
        {
            m_removableUser.Remove(userID);
            // Returns false for a non-member; the reservation is kept either way.
            return m_lstUser.Remove(userID);
        }

        public bool Cancel(int userID)
        {
            // Cancel leaves the member list and the removable set unchanged.
            return m_reservedUser.Remove(userID);
        }

        public void BroadCast(Garnorex.Photon.Packet.PacketBase packet)
        {
            for (int i = 0; i < m_lstUser.Count; i++)
            {
                int uid = m_lstUser[i];
                // Users without a peer are skipped.
                var peer = ServerData.Instance.m_GameParamMgr.GetPeer(uid);
                if (peer != null)
                {
                    peer.SendEvent(packet);
                }
            }

        }

        public int[] GetReservedUserArray()
        {
            return m_reservedUser.ToArray();
        }

        public void UpdateRemovableList()
        {
            foreach (var id in m_reservedUser)
            {
                m_removableUser.Add(id);
            }
        }

        public List<int> GetRemovableList()
        {
            // The set is copied before it is cleared, so the caller keeps the snapshot.
            var tmp = new List<int>(m_removableUser);
            m_removableUser.Clear();

            return tmp;
        }
    }
}
