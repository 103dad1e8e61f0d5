/*
 * Describes gacha listings as five arrays under keys 0 to 4. gacha_id and date_end are flat
 * arrays, while list_item, list_item_max_stock and list_item_stock are jagged int arrays.
 * GetPacket writes them in key order and SetValue casts each one back, with no check that the
 * outer lengths of the arrays agree.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDsNormalGachaInfo : ResPacketBase
    {
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();

            try
            {
                // Each jagged array is added whole as one entry, not split up per gacha.
                parameters.Add((byte)0, gacha_id);
                parameters.Add((byte)1, list_item);
                parameters.Add((byte)2, list_item_max_stock);
                parameters.Add((byte)3, list_item_stock);
                parameters.Add((byte)4, date_end);
            }
            catch (Exception ex)
            {
                this.SetErrorMessage(false, ex.ToString());
            }

            return parameters;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null) return false;

                this.gacha_id = (int[])parameters[(byte)0];
                // The cast needs a jagged int[][]. A rectangular int[,] or an object[] of int
                // arrays throws InvalidCastException, which is caught below, so SetValue returns
                // false with gacha_id already assigned.
                this.list_item = (int[][])parameters[(byte)1];
                this.list_item_max_stock = (int[][])parameters[(byte)2];
                this.list_item_stock = (int[][])parameters[(byte)3];
                // date_end must be a long[]. An int[] under key 4 fails the cast even though its
                // values would fit.
                this.date_end = (long[])parameters[(byte)4];
            }
            catch (Exception ex)
            {
                this.SetErrorMessage(false, ex.ToString());
                return false;
            }

            return true;
        }

        #region Property

        public override byte Code
        {
            get { return (byte)PacketCode.PC_DS_CL_NORMAL_GACHA_INFO; }
        }

        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int[] gacha_id { get; set; }

        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public int[][] list_item { get; set; }

        [PacketParameter(Code = (byte)2, IsOptional = false)]
        public int[][] list_item_max_stock { get; set; }

        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public int[][] list_item_stock { get; set; }

        [PacketParameter(Code = (byte)4, IsOptional = false)]
        public long[] date_end { get; set; }
        #endregion
        public ResDsNormalGachaInfo()
            : base()
        {
        }

        public ResDsNormalGachaInfo(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    };
}
