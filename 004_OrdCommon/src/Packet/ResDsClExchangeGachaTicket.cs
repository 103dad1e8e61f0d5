/*
 * Carries one int result under key 0; GetPacket writes it and SetValue reads it back.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsClExchangeGachaTicket : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 126;
			}
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public int result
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
					// this.result is the int property, while the local result in SetValue is the
					// bool return flag. The this qualifier is what keeps the two apart, and
					// without it the int cast would not compile against the bool local.
					this.result = (int)parameters[0];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsClExchangeGachaTicket()
		{
		}

		public ResDsClExchangeGachaTicket(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
