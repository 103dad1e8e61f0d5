/*
 * Transfers an int result plus nine arrays under keys 0 to 9. GetPacket adds each property under
 * its PacketParameter code, and SetValue casts each key back in the same order. The eight int
 * arrays and the one bool array sit side by side, but nothing here checks that their lengths
 * agree, so code that indexes them together must do that itself. result is an int here, so a boxed
 * short under key 0 does not unbox.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
    public class ResDsClItemboxList : ResPacketBase
    {
        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();

            try
            {
                // A null array is added as a null value rather than being skipped.
                parameters.Add((byte)0, result);
                parameters.Add((byte)1, list_mid_subject);
                parameters.Add((byte)2, list_mid_category);
                parameters.Add((byte)3, list_mid_item);
                parameters.Add((byte)4, list_number);
                parameters.Add((byte)5, list_serial);
                parameters.Add((byte)6, list_num_mon);
                parameters.Add((byte)7, list_num_day);
                parameters.Add((byte)8, list_item_status);
                parameters.Add((byte)9, list_is_purchase);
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

                // Example: if key 0 holds a boxed short 1, this unboxing to int throws
                // InvalidCastException, no list is read, and SetValue returns false.
                this.result = (int)parameters[(byte)0];
                // A null value under any array key casts to a null array without error, so a
                // successful SetValue does not guarantee non-null lists.
                this.list_mid_subject = (int[])parameters[(byte)1];
                this.list_mid_category = (int[])parameters[(byte)2];
                this.list_mid_item = (int[])parameters[(byte)3];
                this.list_number = (int[])parameters[(byte)4];
                this.list_serial = (int[])parameters[(byte)5];
                this.list_num_mon = (int[])parameters[(byte)6];
                this.list_num_day = (int[])parameters[(byte)7];
                this.list_item_status = (int[])parameters[(byte)8];
                // Key 9 must hold a bool[]. An int[] there fails the cast after keys 0 to 8 have
                // already been assigned, leaving the object partly updated.
                this.list_is_purchase = (bool[])parameters[(byte)9];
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
            get { return (byte)PacketCode.PC_DS_CL_ITEMBOX_LIST; }
        }

        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int result { get; set; }

        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public int[] list_mid_subject { get; set; }

        [PacketParameter(Code = (byte)2, IsOptional = false)]
        public int[] list_mid_category { get; set; }

        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public int[] list_mid_item { get; set; }

        [PacketParameter(Code = (byte)4, IsOptional = false)]
        public int[] list_number { get; set; }

        [PacketParameter(Code = (byte)5, IsOptional = false)]
        public int[] list_serial { get; set; }

        [PacketParameter(Code = (byte)6, IsOptional = false)]
        public int[] list_num_mon { get; set; }

        [PacketParameter(Code = (byte)7, IsOptional = false)]
        public int[] list_num_day { get; set; }

        [PacketParameter(Code = (byte)8, IsOptional = false)]
        public int[] list_item_status { get; set; }

        [PacketParameter(Code = (byte)9, IsOptional = false)]
        public bool[] list_is_purchase { get; set; }
        #endregion

        public ResDsClItemboxList()
            : base()
        {
        }

        public ResDsClItemboxList(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
