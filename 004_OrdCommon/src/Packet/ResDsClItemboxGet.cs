/*
 * Carries an int result and two int arrays, list_id and list_result, under keys 0 to 2, written by
 * GetPacket and read in the same order by SetValue.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsClItemboxGet : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 96;
			}
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public int result
		{
			get;
			set;
		}

		/// <summary>
		/// list_id and list_result are separate arrays; nothing here enforces an equal length or
		/// matches entries by position.
		/// </summary>
		[PacketParameter(Code = 1, IsOptional = false)]
		public int[] list_id
		{
			get;
			set;
		}

		[PacketParameter(Code = 2, IsOptional = false)]
		public int[] list_result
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
				dictionary.Add(1, this.list_id);
				dictionary.Add(2, this.list_result);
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
					// Key 0 is read first. A missing or non-int result therefore stops the method
					// before either array is touched, leaving both arrays as they were.
					this.result = (int)parameters[0];
					this.list_id = (int[])parameters[1];
					this.list_result = (int[])parameters[2];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsClItemboxGet()
		{
		}

		public ResDsClItemboxGet(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
