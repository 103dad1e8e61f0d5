/*
 * Keeps each user's loaded player data and a separate loading status, both keyed by user ID, and
 * takes every access under one lock object. The expected sequence starts with
 * StartLoadingPlayerData, which marks NOW_LOADING. AddPlayerData then stores the data as
 * LOAD_COMPLETE, or records ERROR when given null. RemovePlayerData drops both entries. Status and
 * data live in separate maps, so a user can have a status without data. Exceptions are logged and
 * turned into false, default or 0 results rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ord.Common.PlayerData
{
    /// <summary>
    /// TPlayerData must derive from PlayerDataSet so that GetGMLV can read m_gmlv from the stored
    /// object.
    /// </summary>
    public class PlayerDataManager<TPlayerData> where TPlayerData : PlayerDataSet
    {
        #region Private Data

        // key:userID
        private Dictionary<int, TPlayerData> m_dictPlayerData;

        // key:userID
        private Dictionary<int, ePLAYER_DATA_STATUS> m_dictLoadingStatus = new Dictionary<int, ePLAYER_DATA_STATUS>();

        /// <summary>
        /// A single lock covers both dictionaries, so a user's data and status are changed and read
        /// together.
        /// </summary>
        private object m_sync = new Object();

		#endregion

		#region Public Method

		public PlayerDataManager() {
			m_dictPlayerData = new Dictionary<int, TPlayerData>();
		}

		/// <summary>
		/// The passed dictionary becomes the store itself, not a copy, so later adds and removes
		/// show up in the caller's instance. Its existing entries have no status entry, so
		/// GetPlayerDataStatus reports NOT_LOADING for them.
		/// </summary>
		public PlayerDataManager(Dictionary<int, TPlayerData> dict) {
			m_dictPlayerData = dict;
		}

		/// <summary>
		/// A null pds records ERROR but keeps any earlier data for that user, and the method still
		/// returns true. False comes only from a caught exception. A non-null pds replaces any
		/// previous entry for the same userID.
		/// </summary>
		public bool AddPlayerData(int userID, TPlayerData pds)
        {
            try
            {
                lock (m_sync)
                {
                    if (pds == null)
                    {
                        m_dictLoadingStatus[userID] = ePLAYER_DATA_STATUS.ERROR;
                    }
                    else
                    {
                        m_dictPlayerData[userID] = pds;
                        m_dictLoadingStatus[userID] = ePLAYER_DATA_STATUS.LOAD_COMPLETE;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.TargetSite + e.Message + e.StackTrace);
                m_dictLoadingStatus[userID] = ePLAYER_DATA_STATUS.ERROR;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dictionary.Remove does not throw for a missing key, so removing an unknown user also
        /// returns true. Afterwards that user's status reads NOT_LOADING.
        /// </summary>
        public bool RemovePlayerData(int userID)
        {
            try
            {
                lock (m_sync)
                {
                    m_dictPlayerData.Remove(userID);
                    m_dictLoadingStatus.Remove(userID);
                }
            }
            catch (Exception e)
            {
                Log.Error (e.TargetSite + e.Message + e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns default(TPlayerData), which is null for a class, whenever no data is stored,
        /// whatever the recorded status is, including NOW_LOADING and ERROR.
        /// </summary>
        public TPlayerData GetPlayerData(int userID)
        {
            TPlayerData pds;

            try
            {
                lock (m_sync)
                {
                    if (m_dictPlayerData.TryGetValue(userID, out pds))
                    {
                        return pds;
                    }
                    else
                    {
                        return default(TPlayerData);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.TargetSite + e.Message + e.StackTrace);
                return default(TPlayerData);
            }
        }
       
        /// <summary>
        /// The status comes only from m_dictLoadingStatus. A user never started or already removed
        /// reads NOT_LOADING, and ERROR appears only when recorded or when an exception is caught.
        /// </summary>
        public ePLAYER_DATA_STATUS GetPlayerDataStatus(int userID)
        {
            var retval = ePLAYER_DATA_STATUS.ERROR;
            try
            {
                lock (m_sync)
                {
                    // Read under the lock and never used afterwards.
                    bool check = m_dictPlayerData.ContainsKey(userID);
                    if (m_dictLoadingStatus.ContainsKey(userID))
                    {
                        return m_dictLoadingStatus[userID];
                    }
                    else
                    {
                        return ePLAYER_DATA_STATUS.NOT_LOADING;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Info(e.TargetSite + e.Message + e.StackTrace);
                retval = ePLAYER_DATA_STATUS.ERROR;
            }
            return retval;
        }

        /// <summary>
        /// Copies the keys into a new array under the lock, so callers can iterate without holding
        /// it. Users that have only a status entry are not included.
        /// </summary>
        public int[] GetUserIDs() {
            int[] retval;
            lock (m_sync) {
                retval = m_dictPlayerData.Keys.ToArray();
            }
            return retval;
        }

        /// <summary>
        /// Overwrites any earlier status, even LOAD_COMPLETE, and leaves stored data in place.
        /// GetPlayerData therefore keeps returning the old object until AddPlayerData replaces it.
        /// </summary>
        public void StartLoadingPlayerData(int userID)
        {
            try
            {
                lock (m_sync)
                {
                    m_dictLoadingStatus[userID] = ePLAYER_DATA_STATUS.NOW_LOADING;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.TargetSite + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Returns 0 both for a user without stored data and for a stored m_gmlv of 0, so callers
        /// cannot tell the two apart.
        /// </summary>
        public int GetGMLV(int userID)
        {
            TPlayerData pds;

            try
            {
                lock (m_sync)
                {
                    if (m_dictPlayerData.TryGetValue(userID, out pds))
                    {
                        return pds.m_gmlv;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Info(e.TargetSite + e.Message + e.StackTrace);
                return 0;
            }
        }
        #endregion
    }
}
