/*
 * Moves a field status snapshot (a state, the time until start and two arrays) between properties
 * and a byte-keyed dictionary. All four entries are required: GetPacket writes each under its
 * eTYPE_FIELD_STATE key, including null arrays, and SetValue reads each key in the same order,
 * returning false on the first missing or mistyped entry.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Ord.Common;

namespace Ord.Common.Packet
{
    /// <summary>
    /// フィールド情報.
    /// </summary>
    public class ResFieldState : ResPacketBase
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
                buf.Add((byte)Define.eTYPE_FIELD_STATE.FIELD_STATE, state);
                buf.Add((byte)Define.eTYPE_FIELD_STATE.TIME_UNTIL_START, time_until_start);
                // Arrays are added by reference, so edits made to list_player_type or list_user
                // after this call are visible in the returned dictionary.
                buf.Add((byte)Define.eTYPE_FIELD_STATE.PLAYER_TYPE, list_player_type);
                buf.Add((byte)Define.eTYPE_FIELD_STATE.USER_LIST, list_user);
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

                // state must be boxed as FieldState or its underlying integer type; any other type
                // throws InvalidCastException, which is caught below.
                state = (FieldState)parameters[(byte)Define.eTYPE_FIELD_STATE.FIELD_STATE];
                // time_until_start is taken as it is; no range is enforced, so a negative value
                // passes through unchanged.
                time_until_start = (int)parameters[(byte)Define.eTYPE_FIELD_STATE.TIME_UNTIL_START];
                list_player_type = (byte[])parameters[(byte)Define.eTYPE_FIELD_STATE.PLAYER_TYPE];
                // If only USER_LIST is missing, state, time_until_start and list_player_type
                // already hold the new values while list_user keeps its old array, and SetValue
                // returns false.
                list_user = (int[])parameters[(byte)Define.eTYPE_FIELD_STATE.USER_LIST];
            }
            catch (System.Exception e)
            {
                // The exception text is passed with false as the first argument, the same call
                // that every conversion failure in these packets makes.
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
                return 0x07;
            }
        }

        /// <summary>
        /// フィールド状態
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_STATE.FIELD_STATE, IsOptional = false)]
        public FieldState state { get; set; }

        /// <summary>
        /// 戦場開始までの残り時間
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_STATE.TIME_UNTIL_START, IsOptional = false)]
        public int time_until_start { get; set; }

        /// <summary>
        /// ユーザーのパーティー番号
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_STATE.PLAYER_TYPE, IsOptional = false)]
        public byte[] list_player_type { get; set; }

        /// <summary>
        /// ユーザーのユーザーID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_STATE.USER_LIST, IsOptional = false)]
        public int[] list_user { get; set; }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResFieldState()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResFieldState(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
