/*
 * Maps result, counter and session_key to keys 0, 1 and 2 of a byte-keyed dictionary and back
 * again. GetPacket and SetValue use the same keys as the PacketParameter codes.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2Cl_Debug_GetUNumber : ResPacketBase
	{
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			try
			{
				parameters.Add((byte)0, result);
				parameters.Add((byte)1, counter);
                parameters.Add((byte)2, session_key);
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

				// Fields are assigned one at a time. If key 1 is missing, the KeyNotFoundException
				// is caught after result has already changed, so the object is left half updated
				// when false is returned.
				this.result = (short)parameters[(byte)0];
				this.counter = (int)parameters[(byte)1];
                // A null stored under key 2 casts to a null string without error.
                this.session_key = (string)parameters[(byte)2];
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
            get { return (byte)PacketCode.PC_C2_CL_DEBUG_GET_UNUMBER; }
        }

        [PacketParameter(Code = (byte) 0, IsOptional = false)]
        public short result { get; set; }

        [PacketParameter(Code = (byte) 1, IsOptional = false)]
        public int counter { get; set; }

        [PacketParameter(Code = (byte) 2, IsOptional = false)]
        public string session_key { get; set; }
        #endregion
        public ResC2Cl_Debug_GetUNumber()
			: base()
		{
		}

		public ResC2Cl_Debug_GetUNumber(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}
	};
}
