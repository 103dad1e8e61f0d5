/*
 * Base for response packets, adding a short Result outside the parameter dictionary. Result is
 * filled by a SetValue overload that takes it as a separate return code.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public abstract class ResPacketBase : PacketBase
    {
        public short Result { get; set; }

        public ResPacketBase()
            : base()
        {
        }

        public ResPacketBase(Dictionary<byte, object> parameters)
            : base( parameters )
        {
        }

        public bool SetValue( Dictionary<byte, object> parameters, short returnCode )
        {
            // Result is assigned before parsing, so it holds returnCode even when the one-argument
            // SetValue then returns false.
            this.Result = returnCode;
            return SetValue( parameters );
        }
    }
}
