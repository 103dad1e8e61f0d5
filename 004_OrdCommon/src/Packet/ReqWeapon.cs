/*
 * Sends a byte gimmick_id and a position x, y as floats under keys 0 to 2, with Code 129, and
 * restores them in the same order on receipt.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqWeapon : PacketBase
    {
        [PacketParameter(Code = 0, IsOptional = false)]
        public byte gimmick_id { get; set; }

        [PacketParameter(Code = 1, IsOptional = false)]
        public float x { get; set; }

        [PacketParameter(Code = 2, IsOptional = false)]
        public float y { get; set; }


        public ReqWeapon()
            : base()
        {
        }

        public ReqWeapon(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            try
            {
                parameters.Add(0, this.gimmick_id);
                // x and y are boxed as float. The receiving cast is to float too, so the
                // dictionary must still hold float rather than double when SetValue reads it.
                parameters.Add(1, this.x);
                parameters.Add(2, this.y);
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
                // The byte cast fails for a boxed int, and the float casts fail for a boxed
                // double. Any such failure, or a missing key, returns false with earlier
                // properties already overwritten.
                this.gimmick_id = (byte)parameters[0];
                this.x = (float)parameters[1];
                this.y = (float)parameters[2];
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
                return 129;
            }
        }
    }
}
