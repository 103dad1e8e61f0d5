/*
 * Tracks a player's current data for one category and remembers what changed since the last
 * ClearUpdate. UpdateDataKV<T> holds mid-to-value pairs and splits changes into keys that are new
 * and keys whose existing value changed. UpdateData<T> holds a set of mids and records the newly
 * added ones. Each keeps a cached T built from the current state and drops it on every change, so
 * GetData rebuilds lazily. SetData must be called first, because m_dict and m_hash start null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ord.Common.PlayerData
{
    public class UpdateDataKV<T> where T : PlayerDataResultCommonKV, new()
    {
        #region Public Method

        /// <summary>
        /// A key absent from m_dict goes to m_dictNew, a key still waiting in m_dictNew stays new,
        /// and any other key goes to m_dictUpdate. For example, starting from {5:1}, Update(7,3)
        /// then Update(7,4) leave m_dictNew as {7:4}, and Update(5,2) puts {5:2} in m_dictUpdate.
        /// </summary>
        public void Update(int mid, int value)
        {
            if (!m_dict.ContainsKey(mid))
            {
                m_dictNew.Add(mid, value);
            }
            else if (m_dictNew.ContainsKey(mid))
            {
                m_dictNew[mid] = value;
            }
            else
            {
                m_dictUpdate[mid] = value;
            }

            m_dict[mid] = value;

            m_cache = null;
        }

        public int GetValue(int mid)
        {
            int value;
            if (m_dict.TryGetValue(mid, out value))
            {
                return value;
            }

            return 0;
        }

        /// <summary>
        /// When a mid appears more than once in pd, the last value wins. pd itself becomes the
        /// cache, so GetData returns that same object until an Update. The change logs are left as
        /// they were.
        /// </summary>
        public void SetData(T pd)
        {
            m_dict = new Dictionary<int, int>();

            for (int i = 0; i < pd.ary_mid.Length; ++i)
            {
                m_dict[pd.ary_mid[i]] = pd.ary_value[i];
            }
            m_cache = pd;
        }

        /// <summary>
        /// Unlike SetData(pd), this leaves m_cache as it was, so GetData keeps returning the
        /// previously cached object until an Update clears it.
        /// </summary>
        public void SetData()
        {
            m_dict = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the arrays in dictionary enumeration order and hands out the cached instance
        /// itself, so all callers share one object between changes.
        /// </summary>
        public T GetData()
        {
            if (m_cache == null)
            {
                m_cache = new T();
                m_cache.ary_mid = new int[m_dict.Count];
                m_cache.ary_value = new int[m_dict.Count];

                int cnt = 0;
                foreach (var kv in m_dict)
                {
                    m_cache.ary_mid[cnt] = kv.Key;
                    m_cache.ary_value[cnt] = kv.Value;
                    ++cnt;
                }
            }

            return m_cache;
        }

        /// <summary>
        /// Clears only the change logs; the current values and the cache stay.
        /// </summary>
        public void ClearUpdate()
        {
            m_dictNew.Clear();
            m_dictUpdate.Clear();
        }

        #endregion

        #region Private Data

        private T m_cache = new T();
        public Dictionary<int, int> m_dict;

        public Dictionary<int, int> m_dictNew = new Dictionary<int, int>();
        public Dictionary<int, int> m_dictUpdate = new Dictionary<int, int>();

        #endregion
    }

    public class UpdateData<T> where T : PlayerDataResultCommon, new()
    {
        #region Public Method

        /// <summary>
        /// Only a mid not yet held is logged as new and clears the cache; repeats change nothing.
        /// </summary>
        public void Update(int mid)
        {
            if (!m_hash.Contains(mid))
            {
                m_hashNew.Add(mid);
                m_hash.Add(mid);
                m_cache = null;
            }
        }

        /// <summary>
        /// The set drops duplicate mids, but pd still becomes the cache as it is, even if it held
        /// duplicates.
        /// </summary>
        public void SetData(T pd)
        {
            m_hash = new HashSet<int>(pd.ary_mid);
            m_cache = pd;
        }

        /// <summary>
        /// Leaves m_cache untouched, like its KV counterpart.
        /// </summary>
        public void SetData()
        {
            m_hash = new HashSet<int>();
        }

        public T GetData()
        {
            if (m_cache == null)
            {
                m_cache = new T();
                m_cache.ary_mid = m_hash.ToArray();
            }

            return m_cache;
        }

        public void ClearUpdate()
        {
            m_hashNew.Clear();
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Starts null, unlike the KV tracker, so the first GetData builds its arrays from m_hash.
        /// </summary>
        private T m_cache;
        public HashSet<int> m_hash;

        public HashSet<int> m_hashNew = new HashSet<int>();

        #endregion
    }
}
