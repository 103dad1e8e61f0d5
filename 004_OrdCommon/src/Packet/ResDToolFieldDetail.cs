/*
 * Carries a field detail response as a byte-keyed dictionary. GetPacket boxes each of the 18
 * properties under keys 0 to 17, and SetValue reads the same keys back with casts to the property
 * types. The key numbers written by hand in both methods must stay in step with each other and
 * with the Code values in the PacketParameter attributes. The scalar properties describe the
 * field, keys 5 to 12 and key 17 hold arrays, and exceptions in either method are passed to
 * SetErrorMessage with the exception text.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDToolFieldDetail : ResPacketBase
    {
        //フィールドの情報取得 レスポンスコード 先頭：Ａ7
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int field_no { get; set; }                 // フィールド番号
        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public FieldState field_state { get; set; }       // フィールド状態
        [PacketParameter(Code = (byte)2, IsOptional = false)]
        public int field_count { get; set; }              // フィールドの上限人数
        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public int field_speed { get; set; }              // フィールド進行速度
        [PacketParameter(Code = (byte)4, IsOptional = false)]
        public int field_seed { get; set; }               // 乱数
        /// <summary>
        /// Keys 5 to 12 hold arrays, and no length is compared anywhere in this class, so
        /// list_user, list_x, list_y, list_angle and the rest reach the receiver with whatever
        /// lengths the sender gave them.
        /// </summary>
        [PacketParameter(Code = (byte)5, IsOptional = false)]
        public int[] list_user { get; set; }              // ユーザーID配列
        /// <summary>
        /// short holds -32768 to 32767, so coordinates and angles must fit that range before they
        /// are put into list_x, list_y and list_angle.
        /// </summary>
        [PacketParameter(Code = (byte)6, IsOptional = false)]
        public short[] list_x { get; set; }               // X座標
        [PacketParameter(Code = (byte)7, IsOptional = false)]
        public short[] list_y { get; set; }               // Y座標
        [PacketParameter(Code = (byte)8, IsOptional = false)]
        public short[] list_angle { get; set; }           // 向き
        [PacketParameter(Code = (byte)9, IsOptional = false)]
        public int[] list_tap { get; set; }               // タップ先ID
        [PacketParameter(Code = (byte)10, IsOptional = false)]
        public int[] list_anteroom { get; set; }          // 前室ID
        [PacketParameter(Code = (byte)11, IsOptional = false)]
        public int[] list_reserved { get; set; }          // 使用予約フィールドID
        [PacketParameter(Code = (byte)12, IsOptional = false)]
        public int[] list_assign { get; set; }            // 使用中フィールドID
        [PacketParameter(Code = (byte)13, IsOptional = false)]
        public byte west_gauge { get; set; }              // Aチームのゲージ負荷率
        /// <summary>
        /// west_gauge and east_gauge are bytes, so each is 0 to 255, and a boxed int sent under key
        /// 13 or 14 fails the (byte) unboxing in SetValue.
        /// </summary>
        [PacketParameter(Code = (byte)14, IsOptional = false)]
        public byte east_gauge { get; set; }              // Bチームのゲージ負荷率
        [PacketParameter(Code = (byte)15, IsOptional = false)]
        public int gauge_fc { get; set; }                 // ゲージ負荷の状態遷移FrameCount
        [PacketParameter(Code = (byte)16, IsOptional = false)]
        public int map_id { get; set; }                   // フィールドで使用するマップID
        [PacketParameter(Code = (byte)17, IsOptional = false)]
        public byte[] list_player_type { get; set; }

        /// <summary>
        /// サーバリソース送信
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // Each call builds a new dictionary, but arrays are stored by reference, so changing
            // an element of list_x after GetPacket also changes what the dictionary holds.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                // Add throws on a repeated key, so each key from 0 to 17 may appear only once; the
                // dictionary cares about the key numbers, not the order of these calls.
                parameters.Add((byte)0, field_no);
                // field_state goes in boxed as FieldState, and SetValue unboxes it with the same
                // type.
                parameters.Add((byte)1, field_state);
                parameters.Add((byte)2, field_count);
                parameters.Add((byte)3, field_speed);
                parameters.Add((byte)4, field_seed);
                // An array property that was never set is null and is added as a null value, and
                // the receiver gets null back for it without an exception.
                parameters.Add((byte)5, list_user);
                parameters.Add((byte)6, list_x);
                parameters.Add((byte)7, list_y);
                parameters.Add((byte)8, list_angle);
                parameters.Add((byte)9, list_tap);
                parameters.Add((byte)10, list_anteroom);
                parameters.Add((byte)11, list_reserved);
                parameters.Add((byte)12, list_assign);
                parameters.Add((byte)13, west_gauge);
                parameters.Add((byte)14, east_gauge);
                parameters.Add((byte)15, gauge_fc);
                parameters.Add((byte)16, map_id);
                parameters.Add((byte)17, list_player_type);
            }
            catch (System.Exception ex)
            {
                // After an exception the partly filled dictionary is still returned, holding only
                // the keys added before the failure.
                SetErrorMessage(false, ex.ToString());
            }

            return parameters;
        }

        /// <summary>
        /// サーバリソース受信
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // A null dictionary returns false without calling SetErrorMessage, unlike the
                // failures caught below.
                if (parameters == null)
                {
                    return false;
                }

                // The indexer throws KeyNotFoundException for a missing key, and each cast needs
                // the exact boxed type, so a boxed long or short under key 0 fails the (int)
                // unboxing.
                field_no = (int)parameters[0];    // フィールド番号
                field_state = (FieldState)parameters[1];    // フィールド状態
                field_count = (int)parameters[2];    // フィールドの上限人数
                field_speed = (int)parameters[3];    // フィールド進行速度
                field_seed = (int)parameters[4];    // 乱数
                // Casting null to an array type succeeds, so a null under key 5 leaves list_user
                // null, while a null under a value-type key such as 0 throws.
                list_user = (int[])parameters[5];    // ユーザーID
                list_x = (short[])parameters[6];    // x座標
                list_y = (short[])parameters[7];    // y座標
                list_angle = (short[])parameters[8];    // 向き
                list_tap = (int[])parameters[9];    // 踏んだゴールポータル
                list_anteroom = (int[])parameters[10]; // 前室ID
                list_reserved = (int[])parameters[11]; // 使用予約しているFieldID
                list_assign = (int[])parameters[12]; // 移動先のフィールドID
                west_gauge = (byte)parameters[13];   // Aチームのゲージ負荷率
                east_gauge = (byte)parameters[14];    // Bチームのゲージ負荷率
                gauge_fc = (int)parameters[15];   // ゲージ負荷の状態遷移FrameCount
                map_id = (int)parameters[16];    // フィールドで使用するマップID
                list_player_type = (byte[])parameters[17];
            }
            catch (System.Exception ex)
            {
                SetErrorMessage(false, ex.ToString());
                // Properties set before the failing key keep their new values; for example, if key
                // 6 is missing, field_no through list_user are already overwritten while list_x
                // and later keep their old ones.
                return false;
            }

            return true;
        }

        public override byte Code
        {
            // Fixed type code 43, which differs from the codes 36 to 41, 91 and 123 of the other
            // response classes here.
            get { return 43; }
        }

        public ResDToolFieldDetail()
        {
        }

        /// <summary>
        /// Forwards the received dictionary to the ResPacketBase constructor, while the
        /// parameterless constructor leaves every property at its default.
        /// </summary>
        public ResDToolFieldDetail(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
