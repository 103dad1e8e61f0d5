/*
 * Carries a server status report, made of a host string and four arrays, to and from the
 * byte-keyed dictionary under keys 0 to 4. Code returns message number 28. The arrays are stored
 * as references, so changes made to them after GetPacket are visible through the returned
 * dictionary.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsNotifySvStatus : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                // Null arrays or a null host are stored as null entries, because GetPacket checks
                // none of them.
                dicWriteBuffer.Add(0, strHost);
                dicWriteBuffer.Add(1, aryRoomSerial);
                dicWriteBuffer.Add(2, aryGameMode);
                dicWriteBuffer.Add(3, aryIsAvaili);
                dicWriteBuffer.Add(4, aryUserCount);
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
                // A null entry casts to null for every one of these reference types and is
                // accepted.
                strHost = (string)parameters[0];
                // Array casts need the exact array type: int[] at key 1, byte[] at keys 2 and 4,
                // and bool[] at key 3. An object[] holding the same numbers throws
                // InvalidCastException, and the method returns false. The lengths of the arrays
                // are not compared with one another here.
                aryRoomSerial = (int[])parameters[1];
                aryGameMode = (byte[])parameters[2];
                aryIsAvaili = (bool[])parameters[3];
                aryUserCount = (byte[])parameters[4];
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
                return 28;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public string strHost { get; set; }
        [PacketParameter(Code = 1, IsOptional = false)]
        public int[] aryRoomSerial { get; set; }
        [PacketParameter(Code = 2, IsOptional = false)]
        public byte[] aryGameMode { get; set; }
        [PacketParameter(Code = 3, IsOptional = false)]
        public bool[] aryIsAvaili { get; set; }
        [PacketParameter(Code = 4, IsOptional = false)]
        public byte[] aryUserCount { get; set; }
        #endregion


        #region Constructor
        public ReqC2GsNotifySvStatus()
        {}
        public ReqC2GsNotifySvStatus(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
