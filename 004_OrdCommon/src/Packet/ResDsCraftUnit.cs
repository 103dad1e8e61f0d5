/*
 * Carries a craft outcome as an eRESULT_CRAFT_UNIT under key 0, two int values under keys 1 and 2,
 * and a short array under key 3. GetPacket and SetValue walk the same keys in the same order.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResDsCraftUnit : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			try
			{
				parameters.Add((byte)0, craft_result);
				parameters.Add((byte)1, ex_potential);
				parameters.Add((byte)2, unit_list_id);
				parameters.Add((byte)3, ex_potential_list);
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

				// Unboxing to the enum succeeds only when key 0 holds that enum or a boxed value
				// of its underlying integral type; anything else is caught and returns false.
				this.craft_result = (eRESULT_CRAFT_UNIT)parameters[(byte)0];
				this.ex_potential = (int)parameters[(byte)1];
				this.unit_list_id = (int)parameters[(byte)2];
				// ex_potential_list must be a short[]. An int[] here fails after the three earlier
				// fields have already been overwritten.
				this.ex_potential_list = (short[])parameters[(byte)3];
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
            get { return (byte)PacketCode.PC_DS_CRAFT_UNIT; }
        }

        [PacketParameter(Code = (byte) 0, IsOptional = false)]
		public eRESULT_CRAFT_UNIT craft_result { get; set; }

        [PacketParameter(Code = (byte) 1, IsOptional = false)]
        public int ex_potential { get; set; }

        [PacketParameter(Code = (byte)2, IsOptional = false)]
        public int unit_list_id { get; set; }

        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public short[] ex_potential_list { get; set; }
        #endregion
        public ResDsCraftUnit()
			: base()
		{
		}

		public ResDsCraftUnit(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
