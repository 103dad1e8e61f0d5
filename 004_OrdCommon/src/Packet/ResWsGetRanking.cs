/*
 * Wraps one ranking string under key 0. GetPacket puts it into a new dictionary, and SetValue
 * reads it back, returning false for a null dictionary or a missing key.
 */
using System;
using System.Collections.Generic;


namespace Ord.Common.Packet
{
	/// <summary>
	/// ランキング更新の通知
	/// </summary>
	public class ResWsGetRanking : ResPacketBase
	{
		/// <summary>
		/// ランキング(csv)
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = false)]
		public string ranking { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResWsGetRanking()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public ResWsGetRanking(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			get { return 201; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
		/// <returns></returns>
		public override Dictionary<byte, object> GetPacket()
		{
            Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
            try
			{
				// ranking
				parameters.Add((byte)0, this.ranking);
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
			}
			// If an exception occurs, the dictionary is still returned, possibly without key 0,
			// and the error is only reported through SetErrorMessage.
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

				// A null value under key 0 is accepted and leaves ranking null. A missing key
				// throws KeyNotFoundException, which the catch turns into false after recording
				// the message.
				this.ranking = (string)parameters[(byte)0];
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
