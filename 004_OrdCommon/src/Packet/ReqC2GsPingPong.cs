/*
 * Request packet with no parameters, told apart from other packets only by its Code of 25.
 * GetPacket returns an empty dictionary, and SetValue accepts any non-null dictionary without
 * reading it.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsPingPong : PacketBase
    {
        public ReqC2GsPingPong()
            : base()
        {
            
        }

        public ReqC2GsPingPong( Dictionary<byte, object> parameters )
            : base( parameters )
        {
            
        }
        
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            return parameters;
        }

        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            try
            {
                // Only a null dictionary is rejected; any contents, including unexpected keys, are
                // ignored.
                if( parameters == null )
                {
                    return false;
                }
            }
            catch( Exception e )
            {
                base.SetErrorMessage( false, e.ToString() );
                return false;
            }
            return true;
        }

        public override byte Code
        {
            get { return 25; }
        }
    }
}
