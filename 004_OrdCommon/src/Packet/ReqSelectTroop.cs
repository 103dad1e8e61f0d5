/*
 * Sends one troop number as a packet with operation code 0xd, stored under key 0 as an int.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqSelectTroop : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public int troop_no { get; set; }
		public override byte Code
		{
			get
			{
				return (0xd);
			}
		}
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			try
			{
				ret.Add(0x00, troop_no);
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
				// Succeeds only when key 0 exists and holds a boxed int. A missing key, or a value
				// of another type such as a long, lands in the catch and gives false.
				this.troop_no = (int)parameters[0x00];
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}

			return true;
		}

		public ReqSelectTroop()
		{
		}

		public ReqSelectTroop( Dictionary<byte, object> parameters ) : base ( parameters )
		{
		}
	}
}
