/*
 * Groups reward table rows by Reward_id, so that one reward ID can expand into several entries.
 * SetMasterData must run before GetMIDList, which reads dicMaterial.
 */
using System.Collections.Generic;
using System.Linq;
using Ord.Common.Enum;
using Ord.Common.PlayerData;
using System.Runtime.Serialization.Formatters.Binary;

namespace Ord.Common.Rule
{
    #region class IDetailReward
    /// <summary>
    /// The four lists are parallel: index i in each describes one reward row, and Add keeps them
    /// the same length.
    /// </summary>
    public class IDetailReward
    {
        public List<int> lstId = new List<int>();
        public List<eREWARD_CATEGORY> lstRc = new List<eREWARD_CATEGORY>();
        public List<int> lstItemId = new List<int>();
        public List<int> lstNumber = new List<int>();

        public IDetailReward() { }
        public IDetailReward(int id, eREWARD_CATEGORY rc, int item_id, int number)
        {
            Add(id, rc, item_id, number);
        }

        public void Add(int id, eREWARD_CATEGORY rc, int item_id, int number)
        {
            lstId.Add(id);
            lstRc.Add(rc);
            lstItemId.Add(item_id);
            lstNumber.Add(number);
        }
    }
    #endregion

    #region class Rule Reward
    public class rdReward
    {
        public Dictionary<int, IDetailReward> dicMaterial = new Dictionary<int, IDetailReward>();

        public rdReward() { }
        public bool InsertReward(int user_id, int reward_id, ref PlayerDataSet pds)
        {
            bool result = false;
            return result;
        }

        /// <summary>
        /// Returns the row IDs grouped under reward_id, in table order, as a new array. An unknown
        /// reward_id gives an empty array.
        /// </summary>
        public int[] GetMIDList(int reward_id)
        {
            IDetailReward dr;

            if (dicMaterial.TryGetValue(reward_id, out dr))
            {
                return dr.lstId.ToArray();
            }

            return new int[0];

        }

        /// <summary>
        /// Rebuilds the groups from scratch. For example, rows (ID 1, Reward_id 10), (ID 2,
        /// Reward_id 10) and (ID 3, Reward_id 11) give 10 holding [1, 2] and 11 holding [3].
        /// </summary>
        public void SetMasterData()
        {
            dicMaterial.Clear();
            IDetailReward dr;

            foreach (var it in MRewardTableMaster.Instance)
            {
                if (dicMaterial.TryGetValue(it.Reward_id, out dr))
                {
                    dr.Add(it.ID, (eREWARD_CATEGORY)it.Categoly, it.Name_reward, it.Num_rewards);
                }
                else
                {
                    dr = new IDetailReward(it.ID, (eREWARD_CATEGORY)(int)it.Categoly, it.Name_reward, it.Num_rewards);
                    dicMaterial.Add(it.Reward_id, dr);
                }
            }
        }
    }
    #endregion
}
