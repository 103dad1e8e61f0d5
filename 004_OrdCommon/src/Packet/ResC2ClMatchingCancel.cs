/*
 * Carries a single short result under key 0 for the response with code 15; GetPacket writes it and
 * SetValue reads it back.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Ord.Common;

namespace Ord.Common.Packet
{
	public class ResC2ClMatchingCancel : ResPacketBase
	{
		public override byte Code
		{
			get { return 15; }
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public short result { get; set; }

		public ResC2ClMatchingCancel() { }
		public ResC2ClMatchingCancel(Dictionary<byte, object> parameters) : base(parameters) { }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, result);
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) return false;
				// The stored value must be a boxed short. A boxed int fails the unbox, and
				// SetValue returns false.
				result = (short)parameters[0];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}
}
