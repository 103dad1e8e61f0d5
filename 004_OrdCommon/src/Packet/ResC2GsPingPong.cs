using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	/// <summary>
	/// 応答パケットクラス
	/// </summary>
	public class ResC2GsPingPong : ResPacketBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResC2GsPingPong()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public ResC2GsPingPong(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得
		/// </summary>
		public override byte Code
		{
			// Code 25 identifies this ping-pong response to the receiver.
			get { return 25; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
		/// <returns></returns>
		public override Dictionary<byte, object> GetPacket()
		{
			// This response has no fields, so the dictionary is always empty.
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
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
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
		#endregion
	}
}
