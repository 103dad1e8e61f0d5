/*
 * Carries a daily ranking update from the game server to the ranking server as a byte-keyed
 * parameter dictionary, with one season ID plus eight arrays under keys 0 to 8. GetPacket builds
 * the dictionary from the properties, and SetValue fills the properties back from a received one.
 * Both must therefore use the same key for each field, matching the PacketParameter codes.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	// デイリーランキング更新（ゲームサーバーからランキングサーバーへ）
	public class ReqGsRsUpdateDailyRanking : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public int season_id{ get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public int[] list_user{ get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public int[] list_score{ get; set; }
		[PacketParameter(Code = 3, IsOptional = false)]
		public bool[] list_victory{ get; set; }
		[PacketParameter(Code = 4, IsOptional = false)]
		public string[] list_name{ get; set; }
		[PacketParameter(Code = 5, IsOptional = false)]
		public int[] list_exp{ get; set; }
		[PacketParameter(Code = 6, IsOptional = false)]
		public int[] list_level{ get; set; }
		[PacketParameter(Code = 7, IsOptional = false)]
		public int[] list_face_icon{ get; set; }
		[PacketParameter(Code = 8, IsOptional = false)]
		public int[] list_nick_name{ get; set; }

		public ReqGsRsUpdateDailyRanking(){}
		public ReqGsRsUpdateDailyRanking( Dictionary<byte, object> parameters ) : base( parameters ) {}

		public override byte Code { get { return (byte)PacketCode.PC_GS_RS_UPDATE_DAILY_RANKING; } }
		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				// Every key is added even when its array is null, so the receiver's SetValue finds
				// keys 0 to 8.
				parameters.Add( 0, season_id );
				parameters.Add( 1, list_user );
				parameters.Add( 2, list_score );
				parameters.Add( 3, list_victory );
				parameters.Add( 4, list_name );
				parameters.Add( 5, list_exp );
				parameters.Add( 6, list_level );
				parameters.Add( 7, list_face_icon );
				parameters.Add( 8, list_nick_name );
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}

			return parameters;
		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if (parameters == null) return false;
				// Unboxing needs an exactly boxed int, so a boxed long throws. A missing key or a
				// wrong type lands in the catch, which returns false with the fields read so far
				// already overwritten.
				season_id = (int)parameters[ 0 ];
				list_user = (int[])parameters[ 1 ];
				list_score = (int[])parameters[ 2 ];
				list_victory = (bool[])parameters[ 3 ];
				list_name = (string[])parameters[ 4 ];
				list_exp = (int[])parameters[ 5 ];
				list_level = (int[])parameters[ 6 ];
				list_face_icon = (int[])parameters[ 7 ];
				list_nick_name = (int[])parameters[ 8 ];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}
}
