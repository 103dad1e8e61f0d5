/*
 * Carries an optional array of reward ids under a command byte supplied at construction. GetPacket
 * includes REWARD_ID only when list_reward is non-null, and SetValue reads it only when the key
 * exists, so a packet without rewards is an empty dictionary.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;
using Ord.Common;

namespace Ord.Common.Packet
{
    /// <summary>
    /// 戦場結果報告用.
    /// </summary>
    public class ResReward : ResPacketBase
    {
        /// <summary>
        /// Backing value for Code; only the byte constructor assigns it, so the other constructors
        /// leave it at 0.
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
                // A null list is left out rather than sent, while an empty int[] is still sent as
                // a zero-length array.
                if (list_reward != null)
                {
                    buf.Add((byte)Define.eTYPE_REWARD.REWARD_ID, list_reward);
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
                // Without the key, list_reward keeps whatever it held before; with it, the value
                // must be an int[] or the cast throws and SetValue returns false.
                if (parameters.ContainsKey((byte)Define.eTYPE_REWARD.REWARD_ID))
                {
                    list_reward = (int[])parameters[(byte)Define.eTYPE_REWARD.REWARD_ID];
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
        /// 報酬ID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_REWARD.REWARD_ID, IsOptional = true)]
        public int[] list_reward { get; set; }

        /// <summary>
        /// Stores the command byte, which Code then returns unchanged: 0x20 passed in gives 0x20
        /// out.
        /// </summary>
        public ResReward(byte code)
        {
            m_code = code;
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResReward()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResReward(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }

}
