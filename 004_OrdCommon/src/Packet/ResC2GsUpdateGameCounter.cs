/*
 * Moves one short result between the object and key 0 of a byte-keyed dictionary, with GetPacket
 * writing and SetValue reading, under the PC_C2_GS_UPDATE_GAMECOUNTER code.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2GsUpdateGameCounter : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			try
			{
				parameters.Add((byte)0, result);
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

				// Extra keys in the dictionary are ignored. Only key 0 is read, and it must hold a
				// boxed short, or the catch below returns false.
				this.result = (short)parameters[(byte)0];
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
            get { return (byte)PacketCode.PC_C2_GS_UPDATE_GAMECOUNTER; }
        }

        [PacketParameter(Code = (byte) 0, IsOptional = false)]
        public short result { get; set; }
        #endregion
        public ResC2GsUpdateGameCounter()
			: base()
		{
		}

		public ResC2GsUpdateGameCounter(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
