/*
 * Converts a request to leave matching to and from the byte-keyed dictionary. The request carries
 * one int user identifier at key 0, and Code returns message number 27.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsMatchingLeave : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                // The value is boxed as an int, so a reader must unbox key 0 as int, as SetValue
                // below does.
                dicWriteBuffer.Add(0, user_id);
            }
            catch (Exception e)
            {
                SetErrorMessage(false , e.ToString());
            }
            return dicWriteBuffer;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null)
                {
                    return false;
                }
                // Unboxing needs an exact boxed int. Any other numeric type, or a missing or null
                // key 0, throws, and the catch reports it and returns false.
                user_id = (int)parameters[0];
            }
            catch (Exception e)
            {
                SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }

        public override byte Code
        {
            get
            {
                return 27;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public int user_id { get; set; }
        #endregion


        #region Constructor
        public ReqC2GsMatchingLeave()
        {}
        public ReqC2GsMatchingLeave(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
