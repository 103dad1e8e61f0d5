/*
 * Request carrying a single event_id under key 0, with Code 201; GetPacket and SetValue mirror
 * each other on that one key.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqWsGetRanking : PacketBase
    {
        [PacketParameter(Code = 0, IsOptional = false)]
        public int event_id { get; set; }

        public ReqWsGetRanking()
            : base()
        {

        }

        public ReqWsGetRanking(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            try
            {
                // event_id is a value type and is always written, so 0 goes out if it was never
                // assigned.
                parameters.Add(0, this.event_id);
            }
            catch (Exception e)
            {
                base.SetErrorMessage(false, e.ToString());
            }
            return parameters;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null)
                {
                    return false;
                }
                // An empty dictionary passes the null check but throws KeyNotFoundException here.
                // The catch records it and turns it into false.
                this.event_id = (int)parameters[0];
            }
            catch (Exception e)
            {
                base.SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }

        public override byte Code
        {
            get
            {
                return (byte)201; // Ws
            }
        }
    }
}
