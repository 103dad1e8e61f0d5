/*
 * Builds and parses a result packet with operation code 0x3. It holds the winning team, victory
 * type, battle point and rank under keys 0 to 3, plus two optional arrays under keys 4 and 5.
 * GetPacket always writes the four required keys and skips an optional key whose array is null.
 * SetValue mirrors this: it requires keys 0 to 3 and reads 4 and 5 only when they are present.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqResultSubmit : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public eTEAMID victory_team { get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public eVICTORY_TYPE victory_type { get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public int battle_point { get; set; }
		[PacketParameter(Code = 3, IsOptional = false)]
		public int rank { get; set; }
		[PacketParameter(Code = 4, IsOptional = true)]
		public byte[] battlelog { get; set; }
		[PacketParameter(Code = 5, IsOptional = true)]
		public int[] list_daily_count { get; set; }
		public override byte Code
		{
			get
			{
				return (0x3);
			}
		}
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			try
			{
				ret.Add(0x00, victory_team);
				ret.Add(0x01, victory_type);
				ret.Add(0x02, battle_point);
				ret.Add(0x03, rank);
				if (battlelog != null)
				{
					ret.Add(0x04, battlelog);
				}
				if (list_daily_count != null)
				{
					ret.Add(0x05, list_daily_count);
				}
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
				this.victory_team = (eTEAMID)parameters[0x00];
				this.victory_type = (eVICTORY_TYPE)parameters[0x01];
				this.battle_point = (int)parameters[0x02];
				this.rank = (int)parameters[0x03];
				// An absent optional key leaves the current field value as it is rather than
				// setting it to null, so a reused instance can carry over an earlier array.
				if (parameters.ContainsKey(0x04)) this.battlelog = (byte[])parameters[0x04];
				if (parameters.ContainsKey(0x05)) this.list_daily_count = (int[])parameters[0x05];
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}

			return true;
		}

		public ReqResultSubmit()
		{
		}

		public ReqResultSubmit( Dictionary<byte, object> parameters ) : base ( parameters )
		{
		}
	}
}
