using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// 協力者ポイント
	/// </summary>
    [Serializable()]
	public class PlayerDataFbSupportPoint : global::Garnorex.Photon.Packet.PacketBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerDataFbSupportPoint()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public PlayerDataFbSupportPoint(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			// Code 84 identifies the supporter point data to the receiver.
			get { return 84; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
        /// <returns></returns>
		public override Dictionary<byte, Object> GetPacket()
		{
			// This packet has no fields, so the dictionary is always empty.
			Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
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
				// A null dictionary is the only input that makes SetValue return false.
				if (parameters == null)
					return false;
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
