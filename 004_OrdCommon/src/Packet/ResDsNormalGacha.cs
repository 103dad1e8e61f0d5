/*
 * Returns a gacha outcome as eRESULT_GACHA under key 0 and an int array of items under key 1, with
 * GetPacket and SetValue using the same two keys.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResDsNormalGacha : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			try
			{
				parameters.Add((byte)0, result);
				parameters.Add((byte)1, list_item);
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

				this.result = (eRESULT_GACHA)parameters[(byte)0];
				// A null under key 1 yields a null list_item, so a true return does not mean items
				// are present. A value that is not an int[] throws and returns false after result
				// has been set.
				this.list_item = (int[])parameters[(byte)1];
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
            get { return (byte)PacketCode.PC_DS_CL_NORMAL_GACHA; }
        }

        [PacketParameter(Code = (byte) 0, IsOptional = false)]
		public eRESULT_GACHA result { get; set; }

        [PacketParameter(Code = (byte) 1, IsOptional = false)]
		public int[] list_item { get; set; }
        #endregion
        public ResDsNormalGacha()
			: base()
		{
		}

		public ResDsNormalGacha(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
