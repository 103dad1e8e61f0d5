/*
 * Defines the rival-list and rival-update responses, codes 105 and 107, which map typed properties
 * to and from byte-keyed dictionaries. GetPacket writes every property under its key, and SetValue
 * reads every key back. Neither packet has an optional field, so a dictionary missing any key
 * makes SetValue return false.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	// リバル一覧
	public class ResFsClRivalList : ResPacketBase
	{
		public override byte Code { get { return 105; } }
		
		[PacketParameter( Code = 0, IsOptional = false )]
		public int result{ get; set; }

		[PacketParameter( Code = 1, IsOptional = false )]
		public int[] list_user_id{ get; set; }

		[PacketParameter( Code = 2, IsOptional = false )]
		public int[] list_relation{ get; set; }

		[PacketParameter( Code = 3, IsOptional = false )]
		public string[] list_name{ get; set; }

		[PacketParameter( Code = 4, IsOptional = false )]
		public int[] list_nickname{ get; set; }

		[PacketParameter( Code = 5, IsOptional = false )]
		public int[] list_godlevel{ get; set; }

		[PacketParameter( Code = 6, IsOptional = false )]
		public int[] list_face{ get; set; }

		[PacketParameter( Code = 7, IsOptional = false )]
		public string[] list_message{ get; set; }

		[PacketParameter( Code = 9, IsOptional = false )]
		public int status{ get; set; }

		[PacketParameter( Code = 10, IsOptional = false )]
		public byte[] list_is_online{ get; set; }

		[PacketParameter( Code = 11, IsOptional = false )]
		public int[] list_elapsed_time{ get; set; }

		[PacketParameter( Code = 12, IsOptional = false )]
		public string[] list_player_id{ get; set; }
        
        [PacketParameter( Code = 13, IsOptional = false )]
        public int[] list_face_aura { get; set; }

		public ResFsClRivalList(){}
		public ResFsClRivalList( Dictionary<byte, object> parameters ) : base( parameters ) {}

		/// <summary>
		/// Every key is written even when its array is null, since Dictionary.Add takes null
		/// values. Key 8 is not used, so the keys run 0 to 7 and then 9 to 13.
		/// </summary>
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add( 0, result );
				parameters.Add( 1, list_user_id );
				parameters.Add( 2, list_relation );
				parameters.Add( 3, list_name );
				parameters.Add( 4, list_nickname );
				parameters.Add( 5, list_godlevel );
				parameters.Add( 6, list_face );
				parameters.Add( 7, list_message );
				parameters.Add( 9, status );
				parameters.Add( 10, list_is_online );
				parameters.Add( 11, list_elapsed_time );
				parameters.Add( 12, list_player_id );
                parameters.Add( 13, list_face_aura );
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		/// <summary>
		/// All thirteen keys must be present, each with its exact boxed type. Reading stops at the
		/// first missing or mistyped key, so earlier properties are left updated and later ones
		/// unchanged before false is returned.
		/// </summary>
		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if (parameters == null) return false;
				result = (int)parameters[ 0 ];
				list_user_id = (int[])parameters[ 1 ];
				list_relation = (int[])parameters[ 2 ];
				list_name = (string[])parameters[ 3 ];
				list_nickname = (int[])parameters[ 4 ];
				list_godlevel = (int[])parameters[ 5 ];
				list_face = (int[])parameters[ 6 ];
				list_message = (string[])parameters[ 7 ];
				status = (int)parameters[ 9 ];
				list_is_online = (byte[])parameters[ 10 ];
				list_elapsed_time = (int[])parameters[ 11 ];
				list_player_id = (string[])parameters[ 12 ];
                list_face_aura = (int[])parameters[ 13 ];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	// ライバル更新結果
	public class ResFsClRivalUpdate : ResPacketBase
	{
		public override byte Code { get { return 107; } }

		[PacketParameter( Code = 0, IsOptional = false )]
		public eRESULT_RIVAL result{ get; set; }

		public ResFsClRivalUpdate(){}
		public ResFsClRivalUpdate( Dictionary<byte, object> parameters ) : base( parameters ) {}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				// result is boxed as the enum type itself rather than as its integer value.
				parameters.Add( 0, result );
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
				// The boxed value must be an eRESULT_RIVAL or a boxed value of that enum's
				// underlying integer type. Any other boxed type fails the unbox, and SetValue
				// returns false.
				result = (eRESULT_RIVAL)parameters[ 0 ];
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
