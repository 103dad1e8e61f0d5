/*
 * Checks a single mission against the player's score counters, using the mission master data.
 */
using System;
using System.Collections.Generic;
using Ord.Common.PlayerData;
using Ord.Common;
using System.Runtime.Serialization.Formatters.Binary;

namespace Ord.Common.Rule
{
	public class rdMission
	{
        public rdMission(){}
        /// <summary>
        /// Achieved when dictScore holds master.Ref_status with a value of at least
        /// Achievement_number, such as needing 10 and having 12; only then is reward set to
        /// Reward1. itembox follows master Type 4 whether or not the goal is met. An unknown
        /// achievement_id leaves false, -1 and false.
        /// </summary>
        public bool IsAchieve(int achievement_id, ref Dictionary<int, int> dictScore, out int reward, out bool itembox)
        {
            bool retVal = false;
            
            reward = -1;
            itembox = false;

            MMissionMasterData master;

            if (MMissionMaster.Instance.TryGetMasterData(achievement_id, out master))
            {
                int value;
                if (dictScore.TryGetValue(master.Ref_status, out value) && value >= master.Achievement_number)
                {
                    reward = master.Reward1;
                    retVal = true;
                }

                // 実績BOXかのフラグ
				if( master.Type == 4 ) {
					itembox = true;
				}

            }

            return retVal;

        }
	}
}
