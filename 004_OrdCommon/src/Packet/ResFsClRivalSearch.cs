/*
 * Returns the outcome of a rival search as three required entries: a result enum, the found user's
 * id and that user's status enum. GetPacket boxes each under its eTYPE_RESPONSE_RIVAL_SEARCH key
 * and SetValue unboxes the same keys back; a missing or mistyped entry makes SetValue return
 * false.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    /// <summary>
    /// ライバル情報を検索結果を返す.
    /// </summary>
    public class ResFsClRivalSearch : ResPacketBase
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
                // Enums are boxed as their enum types here; the receiving unbox accepts the enum
                // or its underlying integer type, and nothing else.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.RESULT, result);
                // result_user_id is sent whatever result holds; GetPacket does not check that the
                // search succeeded.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.RESULT_USER_ID, result_user_id);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.STATUS, status);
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

                // If STATUS is missing, result and result_user_id are already replaced when the
                // exception is caught, and status keeps its previous value.
                result = (eRESULT_RIVAL)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.RESULT];
                // Int32 and int are the same type, so the stored value must be a boxed int.
                result_user_id = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.RESULT_USER_ID];
                status = (eRivalStatus)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.STATUS];
            }
            catch (System.Exception e)
            {
                // Failures are passed to SetErrorMessage and reported only through the false
                // return.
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
                return 0x6D;
            }
        }

        /// <summary>
        /// 要求結果.
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.RESULT, IsOptional = false)]
        public eRESULT_RIVAL result { get; set; }

        /// <summary>
        /// 検索結果ユーザーID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.RESULT_USER_ID, IsOptional = false)]
        public Int32 result_user_id { get; set; }

        /// <summary>
        /// ライバルの状態
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_SEARCH.STATUS, IsOptional = false)]
        public eRivalStatus status { get; set; }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResFsClRivalSearch()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResFsClRivalSearch(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
