/*
 * Login response carrying the user id, session key, a creation flag, and addresses and names for
 * three further servers. It also carries a player id string, a port string, an optional map list
 * and a function_disable_status value, with Code 23. Keys 0 to 10 and 12 are required in both
 * directions. Key 11 is written only when map_list is not null and read only when present. As a
 * ResPacketBase, it also carries a Result outside these keys.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2ClLogin : ResPacketBase
	{
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id
		{
			get;
			set;
		}
		[PacketParameter(Code=1,IsOptional=false)]
		public string session_key
		{
			get;
			set;
		}
		[PacketParameter(Code=2,IsOptional=false)]
		public bool b_create
		{
			get;
			set;
		}

		[PacketParameter(Code=3,IsOptional=false)]
		public string strRivalServAddress
		{
			get;
			set;
		}
		[PacketParameter(Code=4,IsOptional=false)]
		public string strRivalServName
		{
			get;
			set;
		}
		[PacketParameter(Code=5,IsOptional=false)]
		public string strRankingServAddress
		{
			get;
			set;
		}
		[PacketParameter(Code=6,IsOptional=false)]
		public string strRankingServName
		{
			get;
			set;
		}
		[PacketParameter(Code=7,IsOptional=false)]
		public string strPlayerDataServAddress
		{
			get;
			set;
		}
		[PacketParameter(Code=8,IsOptional=false)]
		public string strPlayerDataServName
		{
			get;
			set;
		}
		[PacketParameter(Code = 9, IsOptional = false)]
		public string strPlayerId
		{
			get;
			set;
		}
		/// <summary>
		/// The port travels as a string, not a number.
		/// </summary>
		[PacketParameter(Code = 10, IsOptional = false)]
		public string strGsPort
		{
			get;
			set;
		}
		// Ver.4.8.0追加：起動マップIdの追加
		[PacketParameter(Code = 11, IsOptional = true)]
		public int[] map_list
		{
			get;
			set;
		}
		[PacketParameter(Code = 12, IsOptional = false)]
		public int function_disable_status
		{
			get;
			set;
		}

		public ResC2ClLogin()
			: base()
		{
			
		}
		
		public ResC2ClLogin(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, this.user_id);
				parameters.Add(1, this.session_key);
				parameters.Add(2, this.b_create);
				parameters.Add(3, this.strRivalServAddress);
				parameters.Add(4, this.strRivalServName);
				parameters.Add(5, this.strRankingServAddress);
				parameters.Add(6, this.strRankingServName);
				parameters.Add(7, this.strPlayerDataServAddress);
				parameters.Add(8, this.strPlayerDataServName);
				parameters.Add(9, this.strPlayerId);
				parameters.Add(10, this.strGsPort);
				// A null map_list is left out, so receivers see no key 11 rather than a null
				// entry.
				if (this.map_list != null)
				{
					parameters.Add(11, this.map_list);
				}
				parameters.Add(12, this.function_disable_status);
			}
			catch (Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null)
				{
					return false;
				}
				// Keys 0 to 10 must all be present with exact types; the first mismatch stops the
				// read with earlier properties already set.
				this.user_id = (int)parameters[0];
				this.session_key = (string)parameters[1];
				this.b_create = (bool)parameters[2];
				this.strRivalServAddress = (string)parameters[3];
				this.strRivalServName = (string)parameters[4];
				this.strRankingServAddress = (string)parameters[5];
				this.strRankingServName = (string)parameters[6];
				this.strPlayerDataServAddress = (string)parameters[7];
				this.strPlayerDataServName = (string)parameters[8];
				this.strPlayerId = (string)parameters[9];
				this.strGsPort = (string)parameters[10];
				// Ver.4.8.0追加：起動マップIdの追加
				if (parameters.ContainsKey(11))
					this.map_list = (int[])parameters[11];
				// When key 11 was absent, map_list keeps its earlier value. Key 12 is still
				// required, so a missing key 12 fails the whole read even after map_list was
				// taken.
				this.function_disable_status = (int)parameters[12];
			}
			catch (Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		public override byte Code
		{
			get { return (byte)23; }
		}
	}
}
