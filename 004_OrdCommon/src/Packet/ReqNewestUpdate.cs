/*
 * Wraps a single short field count as a packet with operation code 0x2, written to and read from
 * key 0 of the parameter dictionary.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqNewestUpdate : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public short field_count { get; set; }
		public override byte Code
		{
			get
			{
				return (0x2);
			}
		}
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			try
			{
				ret.Add(0x00, field_count);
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
				// Unboxing needs a short. Any other boxed numeric type, or a missing key, is
				// caught and gives a false return.
				this.field_count = (short)parameters[0x00];
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}

			return true;
		}

		public ReqNewestUpdate()
		{
		}

		public ReqNewestUpdate( Dictionary<byte, object> parameters ) : base ( parameters )
		{
		}
	}
}
