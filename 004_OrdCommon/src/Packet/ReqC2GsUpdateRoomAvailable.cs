/*
 * Converts a room-availability update to and from the byte-keyed dictionary. The update holds four
 * arrays and a server name string under keys 0 to 4, and Code returns message number 34. The
 * arrays are stored by reference, so edits made to them after GetPacket show through the returned
 * dictionary.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsUpdateRoomAvailable : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                // Null arrays are stored as null entries, and the lengths of the arrays are not
                // compared here.
                dicWriteBuffer.Add(0, aryRoomSerial);
                dicWriteBuffer.Add(1, aryIsAvailable);
                dicWriteBuffer.Add(2, aryRoomStatus);
                dicWriteBuffer.Add(3, aryGameCount);
                dicWriteBuffer.Add(4, szServerFullName);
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
                // Each array cast needs the exact element type: int[] at keys 0 and 3, bool[] at
                // key 1 and byte[] at key 2. An object[] at any of these keys throws
                // InvalidCastException and makes SetValue return false.
                aryRoomSerial = (int[])parameters[0];
                aryIsAvailable = (bool[])parameters[1];
                aryRoomStatus = (byte[])parameters[2];
                aryGameCount = (int[])parameters[3];
                // Being last, the server name is assigned only if all four array casts above
                // succeeded.
                szServerFullName = (string)parameters[4];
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
                return 34;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public int[] aryRoomSerial { get; set; }
        [PacketParameter(Code = 1, IsOptional = false)]
        public bool[] aryIsAvailable { get; set; }
        [PacketParameter(Code = 2, IsOptional = false)]
        public byte[] aryRoomStatus { get; set; }
        [PacketParameter(Code = 3, IsOptional = false)]
        public int[] aryGameCount { get; set; }
        [PacketParameter(Code = 4, IsOptional = false)]
        public string szServerFullName { get; set; }
        #endregion


        #region Constructor
        public ReqC2GsUpdateRoomAvailable()
        {}
        public ReqC2GsUpdateRoomAvailable(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
