using Ord.Common;
using Ord.Component.Handlers;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using Ord.Component.GameSystem;

namespace Ord.Component.Handlers
{
    /// <summary>
    /// AnteroomHandler 
    /// </summary>
    public class AnteroomHandler
    {

    }
}
