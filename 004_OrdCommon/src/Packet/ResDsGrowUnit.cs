/*
 * Carries a single eRESULT_GROW_UNIT outcome under key 0 for PC_DS_GROW_UNIT, written by GetPacket
 * and restored by SetValue.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResDsGrowUnit : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			try
			{
				parameters.Add((byte)0, grow_result);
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

				// The enum cast unboxes, so key 0 must hold the enum itself or its underlying
				// integral type. Otherwise the catch records the error and SetValue returns false,
				// leaving grow_result unchanged.
				this.grow_result = (eRESULT_GROW_UNIT)parameters[(byte)0];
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
            get { return (byte)PacketCode.PC_DS_GROW_UNIT; }
        }

        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public eRESULT_GROW_UNIT grow_result { get; set; }
        #endregion
        public ResDsGrowUnit()
			: base()
		{
		}

		public ResDsGrowUnit(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
