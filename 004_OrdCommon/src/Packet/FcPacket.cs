/*
 * Defines four response packets, with codes 1, 2, 13 and 11, that convert between typed properties
 * and byte-keyed dictionaries. GetPacket builds a dictionary from the properties, and SetValue
 * fills the properties back from one. Three of the packets carry no payload: they send an empty
 * dictionary and accept any non-null one. The position-update packet carries two required short
 * counters plus optional arrays. Those arrays are written only when non-null and read only when
 * their key is present, so a round trip through both methods restores every set property.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResUnitUpdate : ResPacketBase
	{
		public override byte Code { get { return 1; } }

		public ResUnitUpdate(){}
		public ResUnitUpdate(Dictionary<byte, object> parameters) : base(parameters) {}

		/// <summary>
		/// Returns a new empty dictionary on every call, so this packet carries no parameters.
		/// </summary>
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			return parameters;
		}

		/// <summary>
		/// Accepts any non-null dictionary without reading a key; only a null dictionary gives
		/// false.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) return false;
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	// 最新位置更新
	public class ResNewestUpdate : ResPacketBase
	{
		public const int MaxCntNum = 100;
		
		public override byte Code { get { return 2; } }

		// 名簿番号取得
		[PacketParameter(Code = 0, IsOptional = false)]
		public short					newest_cnt			{get;set;}
		[PacketParameter(Code = 1, IsOptional = false)]
		public short					start_cnt				{get;set;}
		[PacketParameter(Code = 3, IsOptional = true)]
		public short[]					user_change_cnt		{get;set;}
		
		// 名簿のユーザIDを抜粋
		[PacketParameter(Code = 4, IsOptional = true)]
		public int[][]					list_user			{ get; set; }
		// 名簿ユーザの座標を抜粋
		[PacketParameter(Code = 5, IsOptional = true)]
		public short[][]				list_x				{ get; set; }
		[PacketParameter(Code = 6, IsOptional = true)]
		public short[][]				list_y				{ get; set; }
		// 名簿ユーザの方向を抜粋
		[PacketParameter(Code = 7, IsOptional = true)]
		public short[][]				list_angle			{ get; set; }
		// 名簿ユーザの入力状態を抜粋
		[PacketParameter(Code = 8, IsOptional = true)]
		public int[][]					list_tap			{ get; set; }
		// 名簿ユーザのプレイヤータイプを抜粋
		[PacketParameter(Code = 9, IsOptional = true)]
		public byte[][]					list_player_type	{ get; set; }
		// 名簿ユーザの時差フレームを抜粋
		[PacketParameter(Code = 10, IsOptional = true)]
		public int[][]					list_lag_compensation	{ get; set; }
		// 武器の発射フレームを抜粋
		[PacketParameter(Code = 11, IsOptional = true)]
		public short[]					weapon_fc	{ get; set; }
		// 武器の照準情報を抜粋
		[PacketParameter(Code = 12, IsOptional = true)]
		public Dictionary<byte, object>[][]		weapon_data	{ get; set; }
		
		public ResNewestUpdate(){}
		public ResNewestUpdate(Dictionary<byte, object> parameters) : base(parameters){}

		/// <summary>
		/// Keys 0 and 1 are always written; keys 3 to 12 are written only for non-null properties,
		/// and key 2 is not used. Example: with only list_x and list_y set, the result holds keys
		/// 0, 1, 5 and 6.
		/// </summary>
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, newest_cnt	);
				parameters.Add(1, start_cnt	);
				if(user_change_cnt != null)
					parameters.Add(3, user_change_cnt	);
				if (list_user != null)
					parameters.Add(4, list_user);
				if(list_x != null)
					parameters.Add(5,list_x	);
				if(list_y != null)
					parameters.Add(6,list_y	);
				if(list_angle != null)					
					parameters.Add(7,	list_angle	); 
				if(list_tap != null)
					parameters.Add(8,list_tap		);
				if(list_player_type != null)
					parameters.Add(9, list_player_type);
				if(list_lag_compensation != null)
					parameters.Add(10, list_lag_compensation);
				if (weapon_fc != null)
					parameters.Add(11, weapon_fc);
				if (weapon_data != null)
					parameters.Add(12, weapon_data);
			}
			catch (Exception e)
			{
				// The dictionary built up to the failing Add is still returned after the exception
				// text is passed on.
				SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		/// <summary>
		/// Keys 0 and 1 must be present and must hold boxed shorts exactly. A missing key throws
		/// KeyNotFoundException and a boxed int throws InvalidCastException; the catch below turns
		/// both into false.
		/// </summary>
		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if (parameters == null) return false;
				newest_cnt = (short)parameters[ 0 ];
				start_cnt = (short)parameters[ 1 ];
				// Absent optional keys leave the property as it was: null on a fresh instance, but
				// possibly an array from an earlier packet on a reused one.
				if (parameters.ContainsKey(3))
					user_change_cnt = (short[])parameters[ 3 ];
				if (parameters.ContainsKey(4))
					list_user = (int[][])parameters[ 4 ];
				if (parameters.ContainsKey(5))
					list_x = (short[][])parameters[ 5 ];
				if (parameters.ContainsKey(6))
					list_y = (short[][])parameters[ 6 ];
				if (parameters.ContainsKey(7))
					list_angle = (short[][])parameters[ 7 ];
				if (parameters.ContainsKey(8))
					list_tap = (int[][])parameters[ 8 ];
				if(parameters.ContainsKey(9))
					list_player_type = (byte[][])parameters[ 9 ];
				if(parameters.ContainsKey(10))
					list_lag_compensation = (int[][])parameters[ 10 ];
				if (parameters.ContainsKey(11))
					weapon_fc = (short[])parameters[11];
				if (parameters.ContainsKey(12))
					weapon_data = (Dictionary<byte, object>[][])parameters[12];
			}
			catch (Exception e)
			{
				// Properties assigned before the failing key keep their new values, so a false
				// result can leave the object partly updated.
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	public class ResSelectTroop : ResPacketBase
	{
		public override byte Code { get { return 13; } }

		public ResSelectTroop(){}
		public ResSelectTroop(Dictionary<byte, object> parameters) : base(parameters) {}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) return false;
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	public class ResStamp : ResPacketBase
	{
		public override byte Code { get { return 11; } }

		public ResStamp() { }
		public ResStamp(Dictionary<byte, object> parameters) : base(parameters) { }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) return false;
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
