/*
 * Carries an int result under key 0 and an int token under key 1, written by GetPacket and read
 * back by SetValue.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsClTokenShop : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 124;
			}
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public int result
		{
			get;
			set;
		}

		[PacketParameter(Code = 1, IsOptional = false)]
		public int token
		{
			get;
			set;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			try
			{
				dictionary.Add(0, this.result);
				dictionary.Add(1, this.token);
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
			}
			return dictionary;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			bool result = true;
			try
			{
				bool flag = parameters == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					// The this qualifier selects the int property result over the bool local of
					// the same name; without it, the int cast would not compile against the bool
					// local.
					this.result = (int)parameters[0];
					this.token = (int)parameters[1];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsClTokenShop()
		{
		}

		public ResDsClTokenShop(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
