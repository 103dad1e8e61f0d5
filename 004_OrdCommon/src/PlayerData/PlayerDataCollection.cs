/*
 * A player-data result identified by code 52. Both constructors hand everything to the
 * PlayerDataResultCommonKV base, which holds the key/value content.
 */
using System.Collections.Generic;
using Ord.Common.Enum;

namespace Ord.Common.PlayerData
{
    public class PlayerDataCollection : PlayerDataResultCommonKV
    {
        public override byte Code { get { return 52; } }

        public PlayerDataCollection() : base()
        {
        }

        public PlayerDataCollection(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
