/*
 * Converts a room-destroy request to and from the byte-keyed dictionary. The request holds one int
 * room identifier at key 0, and Code returns message number 29.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsDestroyRoom : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                // The int is boxed as it is added, which matches the unboxing cast that SetValue
                // applies to key 0.
                dicWriteBuffer.Add(0, room_id);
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
                // The stored object must be a boxed int. A boxed short or long, or a null entry,
                // throws inside the try, so SetValue records the error and returns false.
                room_id = (int)parameters[0];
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
                return 29;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public int room_id { get; set; }
        #endregion


        #region Constructor
        public ReqC2GsDestroyRoom()
        {}
        public ReqC2GsDestroyRoom(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
