/*
 * Carries an integer user ID and a password string through a byte-keyed dictionary under keys 0
 * and 1, which match the PacketParameter codes. GetPacket fills a new dictionary, and SetValue
 * casts the entries back in the same order.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;


namespace Ord.Common.Packet
{
	public class ReqC2ClGroupCancel : PacketBase
	{
		/// <summary>
		/// コード
		/// </summary>
		public override byte Code
		{
			get { return 17; }
		}


		/// <summary>
		/// プレイヤーID
		/// INT_MAX一括削除
		/// GROUPID_PASS_ALL一括削除
		/// </summary>
		[PacketParameter(Code = 0, IsOptional = false)]
		public Int32 user_id { get; set; }
		/// <summary>
		/// キャンセル時のパスワード
		/// base64file変換したパス
		/// </summary>
		[PacketParameter(Code = 1, IsOptional = false)]
		public String group_pass { get; set; }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqC2ClGroupCancel() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqC2ClGroupCancel(Dictionary<Byte, Object> parameters) : base(parameters)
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
				// user_id is boxed as Int32, so a dictionary built here unboxes cleanly in
				// SetValue; group_pass may be null.
				parameters.Add((Byte)0, user_id);
				parameters.Add((Byte)1, group_pass);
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

				// A missing key or a wrong boxed type is logged through SetErrorMessage and gives
				// false; user_id stays updated if only key 1 fails.
				user_id = (Int32)parameters[0];
				group_pass = (String)parameters[1];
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
