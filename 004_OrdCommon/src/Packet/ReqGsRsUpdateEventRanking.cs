/*
 * Carries an event ranking update from the game server to the ranking server: an event ID and five
 * arrays under keys 0 to 5. GetPacket and SetValue mirror each other's keys. Unlike the daily
 * update, the last field is an array of int arrays.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	// イベントランキング更新（ゲームサーバーからランキングサーバーへ）
	public class ReqGsRsUpdateEventRanking : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public int event_id{ get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public int[] list_user{ get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public int[] list_score{ get; set; }
		[PacketParameter(Code = 3, IsOptional = false)]
		public bool[] list_victory{ get; set; }
		[PacketParameter(Code = 4, IsOptional = false)]
		public string[] list_name{ get; set; }
		[PacketParameter(Code = 5, IsOptional = false)]
		public int[][] list_pt{ get; set; }

		public ReqGsRsUpdateEventRanking(){}
		public ReqGsRsUpdateEventRanking( Dictionary<byte, object> parameters ) : base( parameters ) {}

		public override byte Code { get { return (byte)PacketCode.PC_GS_RS_UPDATE_EVENT_RANKING; } }
		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add( 0, event_id );
				parameters.Add( 1, list_user );
				parameters.Add( 2, list_score );
				parameters.Add( 3, list_victory );
				parameters.Add( 4, list_name );
				// The jagged array is stored as a single value, and a null is added as it is, so
				// key 5 is present even when list_pt is null.
				parameters.Add( 5, list_pt );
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
				event_id = (int)parameters[ 0 ];
				list_user = (int[])parameters[ 1 ];
				list_score = (int[])parameters[ 2 ];
				list_victory = (bool[])parameters[ 3 ];
				list_name = (string[])parameters[ 4 ];
				// The cast succeeds only if the received value is an int[][]. Otherwise the catch
				// returns false, and the earlier fields stay already set.
				list_pt = (int[][])parameters[ 5 ];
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
