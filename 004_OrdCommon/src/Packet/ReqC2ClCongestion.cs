using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;


namespace Ord.Common.Packet
{
	/// <summary>
	/// Request sent as operation code 21 with no parameters; GetPacket always returns an empty map.
	/// </summary>
	public class ReqC2ClCongestion : PacketBase
	{
		/// <summary>
		/// コード
		/// </summary>
		public override byte Code
		{
			get { return 21; }
		}


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqC2ClCongestion() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqC2ClCongestion(Dictionary<Byte, Object> parameters) : base(parameters)
		{
		}


		/// <summary>
		/// パケットに格納する
		/// </summary>
		/// <returns>格納したパケット</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();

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
				// A null map is the only failure case; any extra keys present are ignored.
				if (parameters == null)
				{
					return false;
				}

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
