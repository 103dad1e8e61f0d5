/*
 * Carries five int values under keys 0 to 4: two max/current capacity pairs and a rate. GetPacket
 * writes them in key order, and SetValue reads them back in the same order.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsClShopInfo : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 104;
			}
		}

		/// <summary>
		/// Max and current values are stored independently. Nothing here keeps current_deck_cap at
		/// or below max_deck_cap, or current_unit_cap at or below max_unit_cap.
		/// </summary>
		[PacketParameter(Code = 0, IsOptional = false)]
		public int max_deck_cap
		{
			get;
			set;
		}

		[PacketParameter(Code = 1, IsOptional = false)]
		public int current_deck_cap
		{
			get;
			set;
		}

		[PacketParameter(Code = 2, IsOptional = false)]
		public int max_unit_cap
		{
			get;
			set;
		}

		[PacketParameter(Code = 3, IsOptional = false)]
		public int current_unit_cap
		{
			get;
			set;
		}

		[PacketParameter(Code = 4, IsOptional = false)]
		public int exchange_gacha_ticket_rate
		{
			get;
			set;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			try
			{
				dictionary.Add(0, this.max_deck_cap);
				dictionary.Add(1, this.current_deck_cap);
				dictionary.Add(2, this.max_unit_cap);
				dictionary.Add(3, this.current_unit_cap);
				dictionary.Add(4, this.exchange_gacha_ticket_rate);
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
					// A failure at key 2 leaves both deck capacities updated but keeps the old
					// unit capacities and rate, so a false return can mean a half-updated
					// instance.
					this.max_deck_cap = (int)parameters[0];
					this.current_deck_cap = (int)parameters[1];
					this.max_unit_cap = (int)parameters[2];
					this.current_unit_cap = (int)parameters[3];
					this.exchange_gacha_ticket_rate = (int)parameters[4];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsClShopInfo()
		{
		}

		public ResDsClShopInfo(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
