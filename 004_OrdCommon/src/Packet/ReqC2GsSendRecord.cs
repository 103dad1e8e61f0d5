/*
 * Carries game record counters as seven jagged int arrays, written to and read from the byte-keyed
 * dictionary under keys 0 to 6. Code returns message number 35. The two directions mirror each
 * other, so adding a counter means adding a property, a key in GetPacket and a cast in SetValue,
 * all with the same code number.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsSendRecord : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                // Each jagged array is stored by reference. Inner arrays may differ in length, and
                // nothing here checks their shape or that the seven arrays line up.
                dicWriteBuffer.Add(0, cnt_join);
                dicWriteBuffer.Add(1, cnt_game);
                dicWriteBuffer.Add(2, cnt_west_victory);
                dicWriteBuffer.Add(3, cnt_east_victory);
                dicWriteBuffer.Add(4, cnt_west_perfect);
                dicWriteBuffer.Add(5, cnt_east_perfect);
                dicWriteBuffer.Add(6, map_id);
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
                // The cast needs an actual int[][]. A received object[] whose elements are int[]
                // arrays is a different type and throws InvalidCastException. That error is
                // recorded, the method returns false, and properties assigned earlier stay
                // replaced.
                cnt_join = (int[][])parameters[0];
                cnt_game = (int[][])parameters[1];
                cnt_west_victory = (int[][])parameters[2];
                cnt_east_victory = (int[][])parameters[3];
                cnt_west_perfect = (int[][])parameters[4];
                cnt_east_perfect = (int[][])parameters[5];
                map_id = (int[][])parameters[6];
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
                return 35;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public int[][] cnt_join { get; set; }
        [PacketParameter(Code = 1, IsOptional = false)]
        public int[][] cnt_game { get; set; }
        [PacketParameter(Code = 2, IsOptional = false)]
        public int[][] cnt_west_victory { get; set; }
        [PacketParameter(Code = 3, IsOptional = false)]
        public int[][] cnt_east_victory { get; set; }
        [PacketParameter(Code = 4, IsOptional = false)]
        public int[][] cnt_west_perfect { get; set; }
        [PacketParameter(Code = 5, IsOptional = false)]
        public int[][] cnt_east_perfect { get; set; }
        [PacketParameter(Code = 6, IsOptional = false)]
        public int[][] map_id { get; set; }
        #endregion


        #region Constructor
        public ReqC2GsSendRecord()
        {}
        public ReqC2GsSendRecord(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
