/*
 * Converts a request carrying one server address string to and from the byte-keyed dictionary at
 * key 0. Code returns message number 38.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqDtC2MatchFree : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                // A null address is stored as a null entry, and no format is checked here.
                dicWriteBuffer.Add(0, server_address);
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
                // A null entry casts to null and is accepted. A missing key 0 or a value that is
                // not a string throws, and the catch records it and returns false.
                server_address = (string)parameters[0];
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
                return 38;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public string server_address { get; set; }
        #endregion


        #region Constructor
        public ReqDtC2MatchFree()
        {}
        public ReqDtC2MatchFree(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
