/*
 * Carries two int arrays, cur_material under key 0 and recv_material under key 1, written by
 * GetPacket and read back by SetValue.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsClFbSupportRecv : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 99;
			}
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public int[] cur_material
		{
			get;
			set;
		}

		[PacketParameter(Code = 1, IsOptional = false)]
		public int[] recv_material
		{
			get;
			set;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			try
			{
				// Arrays go into the dictionary by reference, so changing an element after
				// GetPacket also changes what the returned dictionary holds.
				dictionary.Add(0, this.cur_material);
				dictionary.Add(1, this.recv_material);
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
					// A null value under either key casts to a null array without error. Only a
					// missing key or a value that is not an int[] makes SetValue return false.
					this.cur_material = (int[])parameters[0];
					this.recv_material = (int[])parameters[1];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsClFbSupportRecv()
		{
		}

		public ResDsClFbSupportRecv(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
