/*
 * Carries two strings, an ID and a name, between a typed object and a byte-keyed dictionary.
 * GetPacket writes them under keys 0 and 1, which match their PacketParameter codes, and SetValue
 * reads them back by casting.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;


namespace Ord.Common.Packet
{
	public class ReqC2ClCreateAccount : PacketBase
	{
		/// <summary>
		/// コード
		/// </summary>
		public override byte Code
		{
			get { return 22; }
		}


		/// <summary>
		/// ユーザー情報管理サーバー側で採番されたID
		/// </summary>
		[PacketParameter(Code = 0, IsOptional = false)]
		public String garnorex_id { get; set; }
		/// <summary>
		/// ゲームで使用するpn
		/// </summary>
		[PacketParameter(Code = 1, IsOptional = false)]
		public String name { get; set; }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqC2ClCreateAccount() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqC2ClCreateAccount(Dictionary<Byte, Object> parameters) : base(parameters)
		{
		}


		/// <summary>
		/// パケットに格納する
		/// </summary>
		/// <returns>格納したパケット</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();

			try
			{
				// A null string is stored as a null value, and Add cannot collide here because the
				// dictionary is new.
				parameters.Add((Byte)0, garnorex_id);
				parameters.Add((Byte)1, name);
			}
			catch (Exception ex)
			{
				SetErrorMessage(false, ex.ToString());
			}

			return parameters;
		}

		/// <summary>
		/// パケットから値をセットする
		/// </summary>
		/// <param name="parameters">セットするパケット</param>
		/// <returns>「成功: true」「失敗: false」</returns>
		public override Boolean SetValue(Dictionary<Byte, Object> parameters)
		{
			try
			{
				if (parameters == null)
				{
					return false;
				}

				// A missing key or a non-string value throws and is caught below, returning false;
				// if only key 1 fails, garnorex_id keeps the value just read.
				garnorex_id = (String)parameters[0];
				name = (String)parameters[1];
			}
			catch (Exception ex)
			{
				SetErrorMessage(false, ex.ToString());
				return false;
			}

			return true;
		}
	}
}
