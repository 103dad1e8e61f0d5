/*
 * Carries material types and counts as two int arrays under keys 0 and 1, plus an int season_id
 * under key 2. GetPacket writes them and SetValue reads them back in the same order.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResDsTakeMaterial : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			try
			{
				parameters.Add((byte)0, ary_type);
				parameters.Add((byte)1, ary_number);
				parameters.Add((byte)2, season_id);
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

				// Nothing checks that ary_type and ary_number have equal length.
				this.ary_type = (int[])parameters[(byte)0];
				this.ary_number = (int[])parameters[(byte)1];
				// season_id is a value type, so a missing or null key 2 throws, and SetValue
				// returns false after both arrays have already been assigned.
				this.season_id = (int)parameters[(byte)2];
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
            get { return (byte)PacketCode.PC_DS_TAKE_MATERIAL; }
        }

        [PacketParameter(Code = (byte) 0, IsOptional = false)]
		public int[] ary_type { get; set; }

        [PacketParameter(Code = (byte) 1, IsOptional = false)]
		public int[] ary_number { get; set; }

        [PacketParameter(Code = (byte) 2, IsOptional = false)]
        public int season_id { get; set; }
        #endregion
        public ResDsTakeMaterial()
			: base()
		{
		}

		public ResDsTakeMaterial(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
