/*
 * A player-data result identified by code 55. Its empty constructor and its parameter-dictionary
 * constructor pass straight through to the PlayerDataResultCommonKV base.
 */
using System.Collections.Generic;
using Ord.Common.Enum;

namespace Ord.Common.PlayerData
{
    public class PlayerDataItem : PlayerDataResultCommonKV
    {
        public override byte Code { get { return 55; } }

        public PlayerDataItem() : base()
        {
        }

        public PlayerDataItem(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }
    }
}
