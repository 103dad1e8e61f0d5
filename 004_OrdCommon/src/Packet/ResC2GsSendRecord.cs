/*
 * Carries no fields. GetPacket always returns an empty dictionary, and SetValue accepts any
 * non-null dictionary without reading its contents, for the PC_C2_GS_SEND_RECORD code.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2GsSendRecord : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			return parameters;
		}
		
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				// Null is the only input that makes SetValue return false; an empty dictionary
				// returns true.
				if (parameters == null) return false;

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
            get { return (byte)PacketCode.PC_C2_GS_SEND_RECORD; }
        }

        #endregion
        public ResC2GsSendRecord()
			: base()
		{
		}

		public ResC2GsSendRecord(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
