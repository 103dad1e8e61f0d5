/*
 * Defines a response with no parameters. GetPacket always returns a new empty dictionary, and
 * SetValue returns false only for null and true for any dictionary, whatever keys it holds.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsOpenQuestPurchase : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 130;
			}
		}

		public override Dictionary<byte, object> GetPacket()
		{
			return new Dictionary<byte, object>();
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
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsOpenQuestPurchase()
		{
		}

		public ResDsOpenQuestPurchase(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
