/*
 * Carries one string identifier as a packet with operation code 0xf. GetPacket puts it under key
 * 0, SetValue reads it back from that same key, and any exception text goes to the base class's
 * SetErrorMessage.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqC2ClMatchingCancel : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public string garnorex_id { get; set; }
		public override byte Code
		{
			get
			{
				return (0xf);
			}
		}
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			try
			{
				ret.Add(0x00, garnorex_id);
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
			}

			return ret;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) return false;
				// A missing key 0, or a value that is not a string, throws and lands in the catch
				// below, giving false. A null value is accepted.
				this.garnorex_id = (string)parameters[0x00];
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}

			return true;
		}

		public ReqC2ClMatchingCancel()
		{
		}

		public ReqC2ClMatchingCancel( Dictionary<byte, object> parameters ) : base ( parameters )
		{
		}
	}
}
