/*
 * Carries a required max count and an optional player-data dictionary, under a command byte chosen
 * at construction instead of a fixed one. It derives from PacketBase directly, where the other
 * packets shown derive from ResPacketBase. GetPacket omits player_data when it is null and
 * SetValue reads it only when its key is present.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Ord.Common;

namespace Ord.Common.Packet
{
    /// <summary>
    /// ユーザー情報の範囲を通知.
    /// </summary>
    public class ResPlayerDataRange : PacketBase
    {
        /// <summary>
        /// Value returned by Code; only the byte constructor sets it, so instances made with the
        /// other two constructors report 0.
        /// </summary>
        private byte m_code;
        /// <summary>
        /// Parameterを取得.
        /// </summary>
        /// <returns>packet</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> buf = new Dictionary<byte, object>();
            try
            {
                // max is written unconditionally as a boxed int and must be unboxed as int on
                // read.
                buf.Add((byte)Define.eTYPE_PLAYER_DATA_RANGE.MAX, max);
                // Leaving out a null player_data keeps this check and the receiver's ContainsKey
                // check in step.
                if (player_data != null)
                {
                    buf.Add((byte)Define.eTYPE_PLAYER_DATA_RANGE.PLAYER_INFO, player_data);
                }
            }
            catch (System.Exception e)
            {
                SetErrorMessage(false, e.ToString());
            }
            return buf;
        }

        /// <summary>
        /// Parameterを設定.
        /// </summary>
        /// <param name="parameters">packet</param>
        /// <returns>true:正常、false:異常</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null) return false;

                max = (int)parameters[(byte)Define.eTYPE_PLAYER_DATA_RANGE.MAX];
                // An absent PLAYER_INFO leaves player_data untouched, so earlier data survives on
                // a reused instance.
                if (parameters.ContainsKey((byte)Define.eTYPE_PLAYER_DATA_RANGE.PLAYER_INFO))
                {
                    player_data = (Dictionary<byte, object>)parameters[(byte)Define.eTYPE_PLAYER_DATA_RANGE.PLAYER_INFO];
                }
            }
            catch (System.Exception e)
            {
                SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// コマンド.
        /// </summary>
        public override byte Code
        {
            get
            {
                return m_code;
            }
        }

        /// <summary>
        /// 申請可能数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_DATA_RANGE.MAX, IsOptional = false)]
        public int max { get; set; }

        /// <summary>
        /// プレイヤ情報
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_DATA_RANGE.PLAYER_INFO, IsOptional = true)]
        public Dictionary<byte, object> player_data { get; set; }

        /// <summary>
        /// Sets the command byte that Code reports; for example, new ResPlayerDataRange(0x10) makes
        /// Code return 0x10, while max and player_data keep their defaults of 0 and null.
        /// </summary>
        public ResPlayerDataRange(byte code)
        {
            m_code = code;
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResPlayerDataRange()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResPlayerDataRange(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
