/*
 * Defines a request with no parameters, identified only by message number 20, so neither direction
 * has any values to copy.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2Cl_Debug_GetUNumber : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            // The returned dictionary is always empty, because the class has no properties to
            // write.
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            return dicWriteBuffer;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // Null is the only input rejected. Any other dictionary, including one with extra
                // keys, is accepted without being read.
                if (parameters == null)
                {
                    return false;
                }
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
                return 20;
            }
        }
        #endregion


        #region Property
        #endregion


        #region Constructor
        public ReqC2Cl_Debug_GetUNumber()
        {}
        public ReqC2Cl_Debug_GetUNumber(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
