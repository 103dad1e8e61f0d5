/*
 * Carries a result code and three counts (follows, followers and blacklist entries) as four
 * required int entries. GetPacket boxes each under its eTYPE_RESPONSE_RIVAL_COUNT key, and
 * SetValue unboxes the same keys back as int, so any entry sent as another numeric type makes
 * SetValue fail.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    /// <summary>
    /// ライバル情報の数を返す.
    /// </summary>
    public class ResFsClRivalCount : ResPacketBase
    {
        /// <summary>
        /// Parameterを取得.
        /// </summary>
        /// <returns>packet</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> buf = new Dictionary<byte, object>();
            try
            {
                // result is written alongside the counts whatever value it holds; GetPacket does
                // not inspect it.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.RESULT, result);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_FOLLOW, cnt_follow);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_FOLLOWER, cnt_follower);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_BLACKLIST, cnt_blacklist);
            }
            catch (System.Exception e)
            {
                // A duplicate key among the four enum values would stop here, leaving buf with
                // only the entries added before it.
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

                // Each cast is an unbox to exactly int: a boxed long or short holding, for
                // example, 3 throws InvalidCastException instead of converting.
                result = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.RESULT];
                // Reads proceed in key order, so if CNT_FOLLOWER is missing, result and cnt_follow
                // are already updated while cnt_follower and cnt_blacklist keep their previous
                // values.
                cnt_follow = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_FOLLOW];
                cnt_follower = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_FOLLOWER];
                cnt_blacklist = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_BLACKLIST];
            }
            catch (System.Exception e)
            {
                // The caught exception is passed to SetErrorMessage and converted to false; the
                // method does not rethrow.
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
                // Fixed command byte for this response.
                return 0x6C;
            }
        }

        /// <summary>
        /// 要求結果.
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.RESULT, IsOptional = false)]
        public int result { get; set; }

        /// <summary>
        /// フォロー数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_FOLLOW, IsOptional = false)]
        public int cnt_follow { get; set; }

        /// <summary>
        /// フォロワー数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_FOLLOWER, IsOptional = false)]
        public int cnt_follower { get; set; }

        /// <summary>
        /// ブラックリスト数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_COUNT.CNT_BLACKLIST, IsOptional = false)]
        public int cnt_blacklist { get; set; }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResFsClRivalCount()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResFsClRivalCount(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
