/*
 * Carries one eRESULT_GROW_UNIT value under key 0; GetPacket writes it and SetValue reads it back.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsAddExtraPotential : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 128;
			}
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public eRESULT_GROW_UNIT add_result
		{
			get;
			set;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			try
			{
				dictionary.Add(0, this.add_result);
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
					// Throws when key 0 is missing or holds a value that cannot be unboxed to
					// eRESULT_GROW_UNIT; the catch then records the message and the method returns
					// false.
					this.add_result = (eRESULT_GROW_UNIT)parameters[0];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsAddExtraPotential()
		{
		}

		public ResDsAddExtraPotential(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
