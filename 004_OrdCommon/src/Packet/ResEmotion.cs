using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	/// <summary>
	/// 応答パケットクラス
	/// </summary>
	public class ResEmotion : ResPacketBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResEmotion()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public ResEmotion(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得
		/// </summary>
		public override byte Code
		{
			// Code 12 identifies this response to the receiver.
			get { return 12; }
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
