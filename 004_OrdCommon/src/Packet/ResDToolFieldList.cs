/*
 * Packs a field listing into seven arrays, one per attribute, and unpacks it again. GetPacket puts
 * each array under its own eTYPE_FIELD_LIST key and SetValue reads every one of those keys back,
 * so both sides must agree on the element type of each array. Every key is required: none is
 * skipped on null, and any missing or mistyped entry makes SetValue fail.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Ord.Common;

namespace Ord.Common.Packet
{
    /// <summary>
    /// 戦場Tool用のフィールドリスト.
    /// </summary>
    public class ResDToolFieldList : ResPacketBase
    {
        /// <summary>
        /// Parameterを取得.
        /// </summary>
        /// <returns>packet</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on each call, but it holds the same array instances as the
            // properties, so changing an element afterwards changes what the packet carries.
            Dictionary<byte, object> buf = new Dictionary<byte, object>();
            try
            {
                // Null arrays are stored as null values rather than skipped; if two of these enum
                // members shared a byte value, Add would throw and the catch would return only the
                // entries added so far.
                buf.Add((byte)Define.eTYPE_FIELD_LIST.FIELD_NO, list_field_no);
                buf.Add((byte)Define.eTYPE_FIELD_LIST.FIELD_STATE, list_field_state);
                buf.Add((byte)Define.eTYPE_FIELD_LIST.ANTEROOM_USER, list_anteroom_user);
                buf.Add((byte)Define.eTYPE_FIELD_LIST.FIELD_USER, list_field_user);
                buf.Add((byte)Define.eTYPE_FIELD_LIST.GAME_COUNT, list_game_count);
                buf.Add((byte)Define.eTYPE_FIELD_LIST.EAST_WIN, list_east_win);
                buf.Add((byte)Define.eTYPE_FIELD_LIST.WEST_WIN, list_west_win);
            }
            catch (System.Exception e)
            {
                // Errors are reported, not thrown, so only the error state set by SetErrorMessage
                // shows that the returned dictionary is partial.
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

                // Assignments run in order, so if, say, the FIELD_USER entry is missing,
                // list_field_no, list_field_state and list_anteroom_user already hold the new
                // arrays, the last three keep their old values, and SetValue returns false.
                list_field_no = (int[])parameters[(byte)Define.eTYPE_FIELD_LIST.FIELD_NO];
                // The stored object must be an array whose runtime type converts to FieldState[];
                // otherwise InvalidCastException is caught below.
                list_field_state = (FieldState[])parameters[(byte)Define.eTYPE_FIELD_LIST.FIELD_STATE];
                // Counts arrive as byte[], so each element ranges from 0 to 255.
                list_anteroom_user = (byte[])parameters[(byte)Define.eTYPE_FIELD_LIST.ANTEROOM_USER];
                list_field_user = (byte[])parameters[(byte)Define.eTYPE_FIELD_LIST.FIELD_USER];
                list_game_count  = (int[])parameters[(byte)Define.eTYPE_FIELD_LIST.GAME_COUNT];
                list_east_win = (int[])parameters[(byte)Define.eTYPE_FIELD_LIST.EAST_WIN];
                list_west_win = (int[])parameters[(byte)Define.eTYPE_FIELD_LIST.WEST_WIN];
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
                // Fixed command byte for this packet class; GetPacket and SetValue do not read it.
                return 0x2A;
            }
        }

        /// <summary>
        /// フィールド番号
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_LIST.FIELD_NO, IsOptional = false)]
        public int[] list_field_no { get; set; }

        /// <summary>
        /// フィールド状態
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_LIST.FIELD_STATE, IsOptional = false)]
        public FieldState[] list_field_state { get; set; }

        /// <summary>
        /// 待合室ユーザー数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_LIST.ANTEROOM_USER, IsOptional = false)]
        public byte[] list_anteroom_user { get; set; }
        
        /// <summary>
        /// フィールドユーザー数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_LIST.FIELD_USER, IsOptional = false)]
        public byte[] list_field_user { get; set; }

        /// <summary>
        /// 試合数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_LIST.GAME_COUNT, IsOptional = false)]
        public int[] list_game_count { get; set; }

        /// <summary>
        /// 東陣営勝利数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_LIST.EAST_WIN, IsOptional = false)]
        public int[] list_east_win { get; set; }

        /// <summary>
        /// 西陣営勝利数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_LIST.WEST_WIN, IsOptional = false)]
        public int[] list_west_win { get; set; }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResDToolFieldList()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResDToolFieldList(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
