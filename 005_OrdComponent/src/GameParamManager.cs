/*
 * Keeps one GameParam record per user ID in a dictionary, with a single lock around every access
 * so several threads can register, update and query records at once. A user must be added before
 * any getter or setter can find them. For an unknown user, each getter or setter returns a
 * fallback (false, null, -1, an empty string or 0) instead of throwing. ServerData holds one
 * shared instance, which the login and field handlers read through.
 */
using System.Collections.Generic;
using Ord.Component.GameSystem;    //GameParamで使用
using Ord.Common;


namespace Ord.Component
{
    /// <summary>
    /// ゲーム進行に必要なパラメータ
    /// void Add(int userID, GameParam param)                : 
    /// void Remove(int userID)                              : 
    /// bool SetPeer(int userID, IOrdPeer peer)              : 
    /// IOrdPeer GetPeer(int userID)                         : 
    /// bool TryGetFieldNo(int userID, out int fieldNo)      : 
    /// bool SetFieldNo(int userID, int fieldNo)             : 
    /// string GetEntryPass(int userID)                      : 
    /// 
    /// </summary>
    public class GameParamManager
    {
        /// <summary>
        /// Maps a user ID to that user's game parameters; every method below reads or writes it
        /// only while holding m_sync.
        /// </summary>
        private Dictionary<int, GameParam> m_dicGameParam = new Dictionary<int,GameParam>();
        /// <summary>
        /// One lock object for the whole table, so a lookup and the field read or write that
        /// follows it happen as one step.
        /// </summary>
        private object m_sync = new object();

        public void Add(int userID, GameParam param)
        {
            lock (m_sync)
            {
                // Dictionary.Add throws ArgumentException when the user ID is already present, so
                // a user must be removed before being added again.
                m_dicGameParam.Add(userID, param);
            }
        }

        public void Remove(int userID)
        {
            lock (m_sync)
            {
                // Removing an ID that is not present does nothing and raises no error.
                m_dicGameParam.Remove(userID);
            }
        }

        public bool SetPeer(int userID, IOrdPeer peer)
        {
            lock (m_sync)
            {
                GameParam result;
                if (m_dicGameParam.TryGetValue(userID, out result))
                {
                    result.m_peer = peer;
                    return true;
                }
                return false;
            }
        }

        public IOrdPeer GetPeer(int userID)
        {
            lock (m_sync)
            {
                GameParam result;
                if (m_dicGameParam.TryGetValue(userID, out result))
                {
                    return result.m_peer;
                }
                return null;
            }
        }

        public bool TryGetFieldNo(int userID, out int fieldNo)
        {
            lock (m_sync)
            {
                GameParam result;
                if (m_dicGameParam.TryGetValue(userID, out result))
                {
                    fieldNo = result.m_fieldNo;
                    return true;
                }
                // Sets -1 for an unknown user; callers such as FieldHandler check the bool result,
                // not this value.
                fieldNo = -1;
                return false;
            }
        }

        public bool SetFieldNo(int userID, int fieldNo)
        {
            lock (m_sync)
            {
                GameParam result;
                if (m_dicGameParam.TryGetValue(userID, out result))
                {
                    result.m_fieldNo = fieldNo;
                    return true;
                }
                return false;
            }
        }

        public string GetEntryPass(int userID)
        {
            lock (m_sync)
            {
                GameParam result;
                if (m_dicGameParam.TryGetValue(userID, out result))
                {
                    return result.m_entryPass;
                }
                // An unknown user yields an empty string, not null.
                return "";
            }
        }

        public bool CheckEntryPass(int userID, string entryPass)
        {
            lock (m_sync)
            {
                GameParam result;
                if (m_dicGameParam.TryGetValue(userID, out result))
                {
                    // Uses C# string equality, which is ordinal and case-sensitive; a null stored
                    // pass matches only a null argument.
                    return (result.m_entryPass == entryPass);
                }
                //キー情報が存在しない時はfalseを返す
                return false;
            }
        }

        public int GetEventID(int userID)
        {
            lock (m_sync)
            {
                GameParam result;
                if (m_dicGameParam.TryGetValue(userID, out result))
                {
                    return result.m_eventID;
                }
                // Returns -1 when the user is not registered.
                return -1;
            }
        }

        public int GetGroupNumber(int userID)
        {
            lock (m_sync)
            {
                GameParam result;
                if (m_dicGameParam.TryGetValue(userID, out result))
                {
                    return result.m_groupNumber;
                }
                // Returns 0 when the user is not registered, so a caller cannot tell an unknown
                // user from one whose group number is 0.
                return 0;
            }
        }
    }
}
