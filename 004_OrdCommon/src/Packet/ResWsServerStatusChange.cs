/*
 * Carries a server status change as two ints: type_id under key 0 and reserved under key 1.
 * GetPacket writes both and SetValue reads them back. Reading needs both keys with int-boxed
 * values, or it returns false.
 */
using System;
using System.Collections.Generic;


namespace Ord.Common.Packet
{
	/// <summary>
	/// サーバー状態変更の通知
	/// </summary>
	public class ResWsServerStatusChange : ResPacketBase
	{
		/// <summary>
		/// ServerStatusType
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = false)]
		public int type_id { get; set; }

		/// <summary> 予約 </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = false)]
		public int reserved { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResWsServerStatusChange()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public ResWsServerStatusChange(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			get { return 200; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
        /// <returns></returns>
		public override Dictionary<byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
			try
			{
				// reserved is always written along with type_id, because SetValue requires key 1
				// as well as key 0.
				parameters.Add((byte)0, this.type_id);
				parameters.Add((byte)1, this.reserved);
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

				// type_id is assigned before reserved is read, so a missing key 1 leaves the new
				// type_id in place while SetValue returns false.
				this.type_id = (int)parameters[(byte)0];
				this.reserved = (int)parameters[(byte)1];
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
