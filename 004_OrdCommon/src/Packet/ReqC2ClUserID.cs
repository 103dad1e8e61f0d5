/*
 * Moves one string identifier between the byte-keyed dictionary used for sending and the
 * garnorex_id property, using key 0 in both directions. Code returns message number 19.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2ClUserID : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            // Errors are passed to SetErrorMessage, and the dictionary is still returned even if
            // it is empty.
            try
            {
                dicWriteBuffer.Add(0, garnorex_id);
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
                // A null dictionary returns false with no error message. A missing key 0 or a
                // value that is not a string throws instead, and the catch records it.
                if (parameters == null)
                {
                    return false;
                }
                garnorex_id = (string)parameters[0];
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
                return 19;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public string garnorex_id { get; set; }
        #endregion


        #region Constructor
        public ReqC2ClUserID()
        {}
        public ReqC2ClUserID(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
