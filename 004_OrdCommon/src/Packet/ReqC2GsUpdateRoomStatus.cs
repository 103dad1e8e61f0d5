/*
 * Converts a room-status update to and from the byte-keyed dictionary. The update holds an int
 * room id at key 0 and a short game status at key 1, and Code returns message number 32.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsUpdateRoomStatus : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                dicWriteBuffer.Add(0, room_id);
                // game_status is boxed as a short, so readers must unbox key 1 as short.
                dicWriteBuffer.Add(1, game_status);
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
                room_id = (int)parameters[0];
                // A boxed int at key 1 fails this cast even when the number fits in a short. The
                // failure comes after room_id is set, so the method returns false with room_id
                // already updated.
                game_status = (short)parameters[1];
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
                return 32;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public int room_id { get; set; }
        [PacketParameter(Code = 1, IsOptional = false)]
        public short game_status { get; set; }
        #endregion


        #region Constructor
        public ReqC2GsUpdateRoomStatus()
        {}
        public ReqC2GsUpdateRoomStatus(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
