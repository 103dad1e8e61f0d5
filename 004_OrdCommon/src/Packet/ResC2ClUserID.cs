/*
 * Carries a result code and a user id through a byte-keyed dictionary. GetPacket writes result
 * under key 0 and user_id under key 1, and SetValue reads the same keys back, so those keys must
 * match the PacketParameter codes on the properties.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResC2ClUserID : ResPacketBase
    {
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();

            try
            {
                parameters.Add((byte)0, result);
                parameters.Add((byte)1, user_id);
            }
            catch (Exception ex)
            {
                this.SetErrorMessage(false, ex.ToString());
            }

            return parameters;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null) return false;

                // Unboxing needs the exact boxed type. For example, an int stored under key 0
                // throws InvalidCastException, which is caught below, so SetValue returns false
                // and user_id keeps its old value.
                this.result = (short)parameters[(byte)0];
                this.user_id = (int)parameters[(byte)1];
            }
            catch (Exception ex)
            {
                this.SetErrorMessage(false, ex.ToString());
                return false;
            }

            return true;
        }

        #region Property

        public override byte Code
        {
            get { return (byte)PacketCode.PC_C2_CL_USERID; }
        }

        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public short result { get; set; }

        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public int user_id { get; set; }
        #endregion

        public ResC2ClUserID()
            : base()
        {
        }

        public ResC2ClUserID(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
