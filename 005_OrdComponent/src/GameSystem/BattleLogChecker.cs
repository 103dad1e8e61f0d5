/*
 * Counts how many times each distinct byte array is submitted, comparing contents rather than
 * references. Unique arrays and their counts sit in two parallel lists that stay aligned by index.
 * CheckData returns the index of the matching entry, and GetMostIndex returns the index with the
 * highest count. That index can then be looked up in GetUniquDataList.
 */
using System.Collections.Generic;

namespace Ord.Component.GameSystem
{
    public class BattleLogChecker
    {
        /// <summary>
        /// Holds references to the submitted arrays, so a later change to an array by the caller
        /// alters the stored entry.
        /// </summary>
        private List<byte[]> m_lstUnique = new List<byte[]>();
        private List<int> m_lstCount = new List<int>();

        public int CheckData(byte[] data)
        {
            int idx = 0;

            // A linear scan; with no match, idx ends equal to Count, which is also the index the
            // new entry gets.
            foreach (var val in m_lstUnique)
            {
                if (IsEqual(data, val) == true)
                {
                    break;
                }
                ++idx;
            }

            if (idx < m_lstUnique.Count)
            {
                // 一致  数値をカウントアップ
                m_lstCount[idx] += 1;
            }
            else
            {
                //重複しない場合は追加
                m_lstUnique.Add(data);
                // Counts start at zero, so they record repeats after the first, e.g. three
                // identical submissions give a count of 2.
                m_lstCount.Add(0);
            }
            Log.Info(string.Format("CheckData i={0}", idx));
            return idx;
        }

        /// <summary>
        /// Arrays of different length are unequal; otherwise the first differing byte ends the
        /// comparison.
        /// </summary>
        private bool IsEqual(byte[] data1, byte[] data2)
        {
            //パラメータチェック
            if (data1.Length == data2.Length)
            {
                for (int i = 0; i < data1.Length; i++)
                {
                    if (data1[i] != data2[i])
                    {
                        Log.Info(string.Format("IsEqual false i={0}", i));
                        return false;
                    }
                }
            }
            else
            {
                Log.Info(string.Format("IsEqual false size=({0},{1})", data1.Length, data2.Length));
                return false;
            }


            return true;
        }

        /// <summary>
        /// 結果リストを取得する
        /// </summary>
        public List<byte[]> GetUniquDataList()
        {
            // Returns the live list, not a copy.
            return m_lstUnique;
        }

        public int GetMostIndex()
        {
            if (m_lstCount.Count == 0)
            {
                // Nothing has been recorded yet.
                return -1;
            }

            int max_index = 0;
            for (int i = 1; i < m_lstCount.Count; i++)
            {
                // Strict comparison keeps the lowest index on ties, e.g. counts [1,2,2] give index
                // 1.
                if (m_lstCount[max_index] < m_lstCount[i])
                {
                    max_index = i;
                }
            }
            Log.Info(string.Format("GetMostData max_index={0}", max_index));
            return max_index;
        }
    }
}
