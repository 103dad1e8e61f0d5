/*
 * Keeps twelve int counters and converts them to and from a dictionary keyed 0 to 11: five cnt_cb_
 * counters, cnt_syncsortie, and six cnt_ap_ counters. GetPacket always writes all twelve, and
 * SetValue reads all twelve in the same order. A dictionary from one instance's GetPacket, passed
 * to another instance's SetValue, therefore copies every counter. Missing keys, non-int values or
 * a null dictionary make SetValue return false.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
    /// <summary>
    /// PlayerDataBattlePoint
    /// </summary>
	public class PlayerDataBattlePoint : global::Garnorex.Photon.Packet.PacketBase
	{
        /// <summary>
        /// バトルポイントのコイン交換回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = false)]
        public int cnt_cb_exchange { get; set; }

        /// <summary>
        /// バトルポイントのコイン獲得回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = false)]
        public int cnt_cb_gain { get; set; }

        /// <summary>
        /// バトルポイントのコイン戦獲得回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 2, IsOptional = false)]
        public int cnt_cb_battle { get; set; }

        /// <summary>
        /// バトルポイントのコイン戦獲得後に協力プレイをした回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 3, IsOptional = false)]
        public int cnt_cb_syncsortie { get; set; }

        /// <summary>
        /// バトルポイントのコイン戦以外のサーバー接続回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 4, IsOptional = false)]
        public int cnt_cb_another { get; set; }

        /// <summary>
        /// 協力プレイをした回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 5, IsOptional = false)]
        public int cnt_syncsortie { get; set; }

        /// <summary>
        /// AP(偽)のAP交換回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 6, IsOptional = false)]
        public int cnt_ap_exchange { get; set; }

        /// <summary>
        /// AP(偽)のベスト描画後の回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 7, IsOptional = false)]
        public int cnt_ap_bestorder { get; set; }

        /// <summary>
        /// AP(偽)のAP(偽)獲得回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 8, IsOptional = false)]
        public int cnt_ap_gain { get; set; }

        /// <summary>
        /// AP(偽)のうち戦闘獲得後の回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 9, IsOptional = false)]
        public int cnt_ap_battle { get; set; }

        /// <summary>
        /// AP(偽)のAPランキング閲覧後の回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 10, IsOptional = false)]
        public int cnt_ap_rankin { get; set; }

        /// <summary>
        /// AP(偽)がそれ以外の回数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 11, IsOptional = false)]
        public int cnt_ap_another { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerDataBattlePoint()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public PlayerDataBattlePoint(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			get { return 50; }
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
			{	// カウント 取得数
				// Key order follows the PacketParameter codes: the cnt_cb_ counters take keys 0 to
				// 4, cnt_syncsortie takes 5, and the cnt_ap_ counters take 6 to 11.
				parameters.Add((byte)0, this.cnt_cb_exchange);
                parameters.Add((byte)1, this.cnt_cb_gain);
                parameters.Add((byte)2, this.cnt_cb_battle);
                parameters.Add((byte)3, this.cnt_cb_syncsortie);
                parameters.Add((byte)4, this.cnt_cb_another);
                parameters.Add((byte)5, this.cnt_syncsortie);
                parameters.Add((byte)6, this.cnt_ap_exchange);
                parameters.Add((byte)7, this.cnt_ap_bestorder);
                parameters.Add((byte)8, this.cnt_ap_gain);
                parameters.Add((byte)9, this.cnt_ap_battle);
                parameters.Add((byte)10, this.cnt_ap_rankin);
                // Key 11 is the last one. Adding a counter means adding a new key here and a
                // matching read in SetValue.
                parameters.Add((byte)11, this.cnt_ap_another);
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
			}
			// An exception here leaves only the keys added before it. The message goes through
			// SetErrorMessage, and the return value does not tell the caller anything went wrong.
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
				// A null dictionary returns false immediately without recording a message, unlike
				// the failures caught below.
				if (parameters == null)
					return false;
                // カウント 取得数
                this.cnt_cb_exchange = (int)parameters[(byte)0];
                // Each cast unboxes, so a counter sent as a long or a short instead of an int
                // throws InvalidCastException and ends up in the catch.
                this.cnt_cb_gain = (int)parameters[(byte)1];
                this.cnt_cb_battle = (int)parameters[(byte)2];
                this.cnt_cb_syncsortie = (int)parameters[(byte)3];
                this.cnt_cb_another = (int)parameters[(byte)4];
                this.cnt_syncsortie = (int)parameters[(byte)5];
                // Assignments run in key order. If key 6 is missing, the five cnt_cb_ counters and
                // cnt_syncsortie already hold the new values, cnt_ap_exchange through
                // cnt_ap_another keep the old ones, and false is returned.
                this.cnt_ap_exchange = (int)parameters[(byte)6];
                this.cnt_ap_bestorder = (int)parameters[(byte)7];
                this.cnt_ap_gain = (int)parameters[(byte)8];
                this.cnt_ap_battle = (int)parameters[(byte)9];
                this.cnt_ap_rankin = (int)parameters[(byte)10];
                // A null under any key also fails, because a null object cannot be unboxed to int.
                this.cnt_ap_another = (int)parameters[(byte)11];
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			// Reaching this point means all twelve counters were replaced.
			return true;
		}
		#endregion
	}
}
