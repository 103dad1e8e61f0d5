using Ord.Common;
using Ord.Component.Handlers;
using Garnorex.Utility;
using Garnorex.Framework;
using Ord.Common.Master;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using Ord.Component.GameSystem;
using Ord.Common.OrdException;
using Garnorex.Exceptions;

namespace Ord.Component.Handlers
{
    /// <summary>
    /// AnteroomHandler 
    /// </summary>
    public class AnteroomHandler
    {

    }
}
