/*
 * Defines three ranking responses, codes 115, 116 and 117, which turn typed properties into
 * byte-keyed dictionaries with GetPacket and fill them back with SetValue. The daily and event
 * rank packets have only required keys, and every one of them is written and read. The
 * ranking-range packet places nine optional arrays, keys 10 to 18, between required keys 0 to 9
 * and key 19. Those optional arrays are written only when non-null and read only when present. In
 * each SetValue, a null dictionary, a missing required key or a mistyped value gives false, and
 * for the latter two the exception text is passed to SetErrorMessage.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	// デイリーランキング受信
	public class ResRsDailyRank : ResPacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public int rank{ get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public int user_id{ get; set; }																			//自身のユーザーID
        [PacketParameter(Code = 2, IsOptional = false)]
        public Int64 date { get; set; }																   //日付

		public ResRsDailyRank(){}
		public ResRsDailyRank( Dictionary<byte, object> parameters ) : base( parameters ) {}
		
		public override byte Code { get { return 115; } }
		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add( 0, rank );
				parameters.Add( 1, user_id );
				parameters.Add( 2, date );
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
				// Keys are read in order 0, 1, 2, so a failure at key 2 leaves rank and user_id
				// already overwritten.
				rank = (int)parameters[ 0 ];
				user_id = (int)parameters[ 1 ];
				date = (Int64)parameters[ 2 ];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	// イベントランキング受信
	public class ResRsEventRank : ResPacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public int[] list_rank{ get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public int[] list_score{ get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public int user_id{ get; set; }																				//自身のユーザーID
		[PacketParameter(Code = 3, IsOptional = false)]
		public int[] list_event_id{ get; set; }
		[PacketParameter(Code = 4, IsOptional = false)]
		public int[][] list_pt{ get; set; }

		public ResRsEventRank(){}
		public ResRsEventRank( Dictionary<byte, object> parameters ) : base( parameters ) {}
		
		public override byte Code { get { return 116; } }
		/// <summary>
		/// All five keys are written even when an array is null, since Dictionary.Add accepts null
		/// values.
		/// </summary>
		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add( 0, list_rank );
				parameters.Add( 1, list_score );
				parameters.Add( 2, user_id );
				parameters.Add( 3, list_event_id );
				parameters.Add( 4, list_pt );
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}

			return parameters;
		}

		/// <summary>
		/// Every key from 0 to 4 is required; the int and int[][] casts need exactly those runtime
		/// types, or the call returns false.
		/// </summary>
		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if (parameters == null) return false;
				list_rank = (int[])parameters[ 0 ];
				list_score = (int[])parameters[ 1 ];
				user_id = (int)parameters[ 2 ];
				list_event_id = (int[])parameters[ 3 ];
				list_pt = (int[][])parameters[ 4 ];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	// イベントランキング範囲
	public class ResRsEventRankingRange : ResPacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public int[] top_user{ get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public int[] top_score{ get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public string[] top_name{ get; set; }
		[PacketParameter(Code = 3, IsOptional = false)]
		public int close_start_rank{ get; set; }
		[PacketParameter(Code = 4, IsOptional = false)]
		public int[] close_user{ get; set; }
		[PacketParameter(Code = 5, IsOptional = false)]
		public int[] close_score{ get; set; }
		[PacketParameter(Code = 6, IsOptional = false)]
		public string[] close_name{ get; set; }
		[PacketParameter(Code = 7, IsOptional = false)]
		public int[] last_top_user{ get; set; }
		[PacketParameter(Code = 8, IsOptional = false)]
		public int[] last_top_score{ get; set; }
		[PacketParameter(Code = 9, IsOptional = false)]
		public string[] last_top_name{ get; set; }
		[PacketParameter(Code = 10, IsOptional = true)]
		public int[] top_level{ get; set; }
		[PacketParameter(Code = 11, IsOptional = true)]
		public int[] close_level{ get; set; }
		[PacketParameter(Code = 12, IsOptional = true)]
		public int[] last_top_level{ get; set; }
		[PacketParameter(Code = 13, IsOptional = true)]
		public int[] top_nickname{ get; set; }
		[PacketParameter(Code = 14, IsOptional = true)]
		public int[] close_nickname{ get; set; }
		[PacketParameter(Code = 15, IsOptional = true)]
		public int[] last_top_nickname{ get; set; }
		[PacketParameter(Code = 16, IsOptional = true)]
		public int[] top_faceicon{ get; set; }
		[PacketParameter(Code = 17, IsOptional = true)]
		public int[] close_faceicon{ get; set; }
		[PacketParameter(Code = 18, IsOptional = true)]
		public int[] last_top_faceicon{ get; set; }
		[PacketParameter(Code = 19, IsOptional = false)]
		public long end_date{ get; set; }

		public ResRsEventRankingRange(){}
		public ResRsEventRankingRange( Dictionary<byte, object> parameters ) : base( parameters ) {}
		
		public override byte Code { get { return 117; } }
		/// <summary>
		/// Required keys 0 to 9 and 19 are always written, even as null arrays, while optional keys
		/// 10 to 18 appear only when non-null. Example: with only top_level and top_faceicon set
		/// among the optional arrays, the dictionary holds keys 0 to 10, 16 and 19.
		/// </summary>
		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add( 0, top_user );
				parameters.Add( 1, top_score );
				parameters.Add( 2, top_name );
				parameters.Add( 3, close_start_rank );
				parameters.Add( 4, close_user );
				parameters.Add( 5, close_score );
				parameters.Add( 6, close_name );
				parameters.Add( 7, last_top_user );
				parameters.Add( 8, last_top_score );
				parameters.Add( 9, last_top_name );
				if (top_level != null) parameters.Add( 10, top_level );
				if (close_level != null) parameters.Add( 11, close_level );
				if (last_top_level != null) parameters.Add( 12, last_top_level );
				if (top_nickname != null) parameters.Add( 13, top_nickname );
				if (close_nickname != null) parameters.Add( 14, close_nickname );
				if (last_top_nickname != null) parameters.Add( 15, last_top_nickname );
				if (top_faceicon != null) parameters.Add( 16, top_faceicon );
				if (close_faceicon != null) parameters.Add( 17, close_faceicon );
				if (last_top_faceicon != null) parameters.Add( 18, last_top_faceicon );
				parameters.Add( 19, end_date );
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}

			return parameters;
		}

		/// <summary>
		/// Reads run through required keys 0 to 9, then optional keys 10 to 18, then key 19. So a
		/// dictionary lacking key 19 still updates every earlier property before false is returned.
		/// </summary>
		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if (parameters == null) return false;
				top_user = (int[])parameters[ 0 ];
				top_score = (int[])parameters[ 1 ];
				top_name = (string[])parameters[ 2 ];
				close_start_rank = (int)parameters[ 3 ];
				close_user = (int[])parameters[ 4 ];
				close_score = (int[])parameters[ 5 ];
				close_name = (string[])parameters[ 6 ];
				last_top_user = (int[])parameters[ 7 ];
				last_top_score = (int[])parameters[ 8 ];
				last_top_name = (string[])parameters[ 9 ];
				// Absent optional keys leave the property unchanged: null on a fresh instance, but
				// possibly an array from an earlier packet on a reused one.
				if (parameters.ContainsKey( 10 )) top_level = (int[])parameters[ 10 ];
				if (parameters.ContainsKey( 11 )) close_level = (int[])parameters[ 11 ];
				if (parameters.ContainsKey( 12 )) last_top_level = (int[])parameters[ 12 ];
				if (parameters.ContainsKey( 13 )) top_nickname = (int[])parameters[ 13 ];
				if (parameters.ContainsKey( 14 )) close_nickname = (int[])parameters[ 14 ];
				if (parameters.ContainsKey( 15 )) last_top_nickname = (int[])parameters[ 15 ];
				if (parameters.ContainsKey( 16 )) top_faceicon = (int[])parameters[ 16 ];
				if (parameters.ContainsKey( 17 )) close_faceicon = (int[])parameters[ 17 ];
				if (parameters.ContainsKey( 18 )) last_top_faceicon = (int[])parameters[ 18 ];
				// end_date needs a boxed long, which is what GetPacket writes for it.
				end_date = (long)parameters[ 19 ];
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
