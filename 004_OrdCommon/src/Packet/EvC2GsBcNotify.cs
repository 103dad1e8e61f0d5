using System;
using System.Collections.Generic;


namespace Ord.Common.Packet
{
	/// <summary>
	/// ブロードキャスト通信を行う
	/// </summary>
	public class EvC2GsBcNotify : Garnorex.Photon.Packet.PacketBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EvC2GsBcNotify()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public EvC2GsBcNotify(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			// Code 15 identifies this broadcast event to the receiver.
			get { return 15; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
        /// <returns></returns>
		public override Dictionary<byte, Object> GetPacket()
		{
			// The event carries no parameters, so an empty dictionary is always sent.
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
				// Only a null dictionary fails; any other dictionary is accepted whatever keys it
				// holds.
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
