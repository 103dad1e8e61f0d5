/*
 * Carries a long end_date under key 0 and an int season_id under key 1, written by GetPacket and
 * read back by SetValue.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsClSeasonInfo : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 101;
			}
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public long end_date
		{
			get;
			set;
		}

		[PacketParameter(Code = 1, IsOptional = false)]
		public int season_id
		{
			get;
			set;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			try
			{
				dictionary.Add(0, this.end_date);
				dictionary.Add(1, this.season_id);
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
					// end_date must arrive boxed as a long. An int under key 0 fails to unbox even
					// for small values, and SetValue then returns false with season_id unchanged.
					this.end_date = (long)parameters[0];
					this.season_id = (int)parameters[1];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsClSeasonInfo()
		{
		}

		public ResDsClSeasonInfo(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
