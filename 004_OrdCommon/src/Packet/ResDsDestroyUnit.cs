/*
 * Returns a destroy outcome as eRESULT_DESTROY_UNIT under key 0, plus the int arrays ary_type and
 * ary_number under keys 1 and 2, written by GetPacket and read back in SetValue.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResDsDestroyUnit : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			try
			{
				parameters.Add((byte)0, destroy_result);
				// The two arrays are added as separate entries, with no check that their lengths
				// match.
				parameters.Add((byte)1, ary_type);
				parameters.Add((byte)2, ary_number);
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

				// If key 0 holds an incompatible boxed type, the exception is caught, the message
				// is recorded, and false is returned before either array is read.
				this.destroy_result = (eRESULT_DESTROY_UNIT)parameters[(byte)0];
				this.ary_type = (int[])parameters[(byte)1];
				this.ary_number = (int[])parameters[(byte)2];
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
            get { return (byte)PacketCode.PC_DS_DESTROY_UNIT; }
        }

        [PacketParameter(Code = (byte) 0, IsOptional = false)]
		public eRESULT_DESTROY_UNIT destroy_result { get; set; }

        [PacketParameter(Code = (byte) 1, IsOptional = false)]
		public int[] ary_type { get; set; }

        [PacketParameter(Code = (byte) 2, IsOptional = false)]
		public int[] ary_number { get; set; }
        #endregion
        public ResDsDestroyUnit()
			: base()
		{
		}

		public ResDsDestroyUnit(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
