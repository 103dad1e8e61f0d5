/*
 * Carries the outcome of a store-box update. result, b_itembox and the three lists under keys 6 to
 * 8 are always written, while keys 2 to 5 are written by GetPacket only when their property is
 * non-null and read by SetValue only when present. The IsOptional flags mark those same four keys,
 * so the attributes and the explicit null and ContainsKey checks must be kept in step.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;


namespace Ord.Common.Packet
{
	public class ResDsClUpdateStorebox : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			try
			{
				parameters.Add((byte)0, result);
				parameters.Add((byte)1, b_itembox);
				// Skipping null values means the receiver sees the key as absent; for example, a
				// packet with result_unit null has no key 4 at all.
				if(result_tankboost != null) parameters.Add((byte)2, result_tankboost);
				if(result_energybottle != null) parameters.Add((byte)3, result_energybottle);
				if(result_unit != null) parameters.Add((byte)4, result_unit);
				if(result_ex_count != null) parameters.Add((byte)5, result_ex_count);
				// Keys 6 to 8 are added even when null, so the receiver's casts below yield null
				// arrays.
				parameters.Add((byte)6, list_purchase_shop_id);
				parameters.Add((byte)7, list_purchase_update_date);
				parameters.Add((byte)8, list_gacha_item);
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

				this.result = (int)parameters[(byte)0];
				// bool is a value type, so a null or missing key 1 throws, and SetValue returns
				// false with result already set.
				this.b_itembox = (bool)parameters[(byte)1];
				// An absent optional key leaves the property at whatever value it held before, so
				// reusing an instance can carry stale optional data.
				if(parameters.ContainsKey((byte)2)) this.result_tankboost = (Dictionary<byte, object>)parameters[(byte)2];
				if(parameters.ContainsKey((byte)3)) this.result_energybottle = (int[])parameters[(byte)3];
				if(parameters.ContainsKey((byte)4)) this.result_unit = (int[])parameters[(byte)4];
				if(parameters.ContainsKey((byte)5)) this.result_ex_count = (int[])parameters[(byte)5];
				this.list_purchase_shop_id = (int[])parameters[(byte)6];
				this.list_purchase_update_date = (long[])parameters[(byte)7];
				this.list_gacha_item = (int[])parameters[(byte)8];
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
            get { return (byte)PacketCode.PC_DS_CL_UPDATE_STOREBOX; }
        }

        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int result { get; set; }

        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public bool b_itembox { get; set; }

        [PacketParameter(Code = (byte)2, IsOptional = true)]
        public Dictionary<byte, object> result_tankboost { get; set; }

        [PacketParameter(Code = (byte)3, IsOptional = true)]
        public int[] result_energybottle { get; set; }

        [PacketParameter(Code = (byte)4, IsOptional = true)]
        public int[] result_unit { get; set; }

        [PacketParameter(Code = (byte)5, IsOptional = true)]
        public int[] result_ex_count { get; set; }

        [PacketParameter(Code = (byte)6, IsOptional = false)]
        public int[] list_purchase_shop_id { get; set; }

        [PacketParameter(Code = (byte)7, IsOptional = false)]
        public long[] list_purchase_update_date { get; set; }

        [PacketParameter(Code = (byte)8, IsOptional = false)]
        public int[] list_gacha_item { get; set; }
        #endregion
        public ResDsClUpdateStorebox()
			: base()
		{
		}

		public ResDsClUpdateStorebox(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
