/*
 * Carries a list of users plus one int point under keys 0 to 6. The users are held as six arrays:
 * two of int, two of string, one of long and one more of int. GetPacket writes every key even when
 * an array is null, and SetValue reads all seven keys back. SetValue returns false on the first
 * missing key or wrongly typed value.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResFsClFbSupportList : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 110;
			}
		}

		/// <summary>
		/// The six arrays are independent properties; nothing here keeps their lengths equal or
		/// links an entry in one to the same position in another.
		/// </summary>
		[PacketParameter(Code = 0, IsOptional = false)]
		public int[] list_user_id
		{
			get;
			set;
		}

		[PacketParameter(Code = 1, IsOptional = false)]
		public string[] list_fb_id
		{
			get;
			set;
		}

		[PacketParameter(Code = 2, IsOptional = false)]
		public string[] list_name
		{
			get;
			set;
		}

		[PacketParameter(Code = 3, IsOptional = false)]
		public long[] list_send_wait
		{
			get;
			set;
		}

		[PacketParameter(Code = 4, IsOptional = false)]
		public int[] list_mid_nickname
		{
			get;
			set;
		}

		[PacketParameter(Code = 5, IsOptional = false)]
		public int[] list_uid_face
		{
			get;
			set;
		}

		[PacketParameter(Code = 6, IsOptional = false)]
		public int point
		{
			get;
			set;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			try
			{
				dictionary.Add(0, this.list_user_id);
				dictionary.Add(1, this.list_fb_id);
				dictionary.Add(2, this.list_name);
				dictionary.Add(3, this.list_send_wait);
				dictionary.Add(4, this.list_mid_nickname);
				dictionary.Add(5, this.list_uid_face);
				dictionary.Add(6, this.point);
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
					this.list_user_id = (int[])parameters[0];
					this.list_fb_id = (string[])parameters[1];
					this.list_name = (string[])parameters[2];
					this.list_send_wait = (long[])parameters[3];
					this.list_mid_nickname = (int[])parameters[4];
					this.list_uid_face = (int[])parameters[5];
					// point is the only scalar and is read last. A missing key 6 therefore leaves
					// all six arrays already replaced while SetValue returns false.
					this.point = (int)parameters[6];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResFsClFbSupportList()
		{
		}

		public ResFsClFbSupportList(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
