using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	/// <summary>
	/// 応答パケットクラス
	/// </summary>
	public class ResPingPong : ResPacketBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResPingPong()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public ResPingPong(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得
		/// </summary>
		public override byte Code
		{
			// Code 0 identifies this response, so no other packet of the same kind may use 0.
			get { return 0; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
		/// <returns></returns>
		public override Dictionary<byte, object> GetPacket()
		{
			// No fields are sent, so the dictionary is always empty.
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
