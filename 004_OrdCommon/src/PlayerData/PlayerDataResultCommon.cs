using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// mid指定の取得結果の共通部
	/// </summary>
    [Serializable()]
	public class PlayerDataResultCommon : global::Garnorex.Photon.Packet.PacketBase
	{
		/// <summary>
		/// 取得できなかったmidの名前
		/// </summary>
		public string mid_name { get; set; }
		
		/// <summary>
		/// 取得できなかったmid
		/// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = true)]
		public int[] ary_mid { get; set; }

		/// <summary>
		/// ユーザーデータの生成日時 ary_midで指定した順のDatetime
		/// </summary>
		public DateTime[] ary_create_date { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerDataResultCommon()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public PlayerDataResultCommon(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			// Code 71 identifies this shared result to the receiver; subclasses override it with
			// their own codes.
			get { return 71; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
        /// <returns></returns>
		public override Dictionary<byte, Object> GetPacket()
		{
			// Only ary_mid goes on the wire; mid_name and ary_create_date are never sent or read
			// here.
			Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
			try
			{
				// Key 1 is optional, so a null array leaves the key out instead of sending null.
				if (this.ary_mid != null)
				{	// mid 取得対象
					parameters.Add((byte)1, this.ary_mid);
				}
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}
		/// <summary>
		/// パケット(ハッシュアレイ)をパースして値を設定する
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public override bool SetValue(System.Collections.Generic.Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null)
					return false;

				// A missing key 1 leaves ary_mid as it was and still returns true.
				if (parameters.ContainsKey((byte)1))
					// mid 取得対象
					this.ary_mid = (int[])parameters[(byte)1];
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
		#endregion
	}
}
