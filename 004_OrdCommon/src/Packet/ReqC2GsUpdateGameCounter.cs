/*
 * Converts a game-counter update to and from the byte-keyed dictionary. The update holds an int
 * room id at key 0 and an int game count at key 1, and Code returns message number 33.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsUpdateGameCounter : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                // Both values are boxed as int, which matches the two unboxing casts in SetValue.
                dicWriteBuffer.Add(0, room_id);
                dicWriteBuffer.Add(1, game_count);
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
                // If key 1 is missing or holds another type, room_id has already been updated when
                // the exception reaches the catch, and the method returns false.
                room_id = (int)parameters[0];
                game_count = (int)parameters[1];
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
                return 33;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public int room_id { get; set; }
        [PacketParameter(Code = 1, IsOptional = false)]
        public int game_count { get; set; }
        #endregion


        #region Constructor
        public ReqC2GsUpdateGameCounter()
        {}
        public ReqC2GsUpdateGameCounter(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
