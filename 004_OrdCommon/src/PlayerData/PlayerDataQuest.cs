/*
 * A serializable player-data result identified by code 62. Both constructors defer to the
 * PlayerDataResultCommonKV base for the key/value content.
 */
using System;
using System.Collections.Generic;
using Ord.Common.Enum;

namespace Ord.Common.PlayerData
{
    [Serializable]
    public class PlayerDataQuest : PlayerDataResultCommonKV
    {
        public override byte Code { get { return 62; } }
        #region Public Method

        public PlayerDataQuest() : base()
        {
        }

        public PlayerDataQuest(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
        #endregion

    }

}
