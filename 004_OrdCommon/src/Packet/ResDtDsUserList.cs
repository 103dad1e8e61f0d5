/*
 * Carries the same user list as ResDtC2UserList under keys 0 to 10 and adds list_name under key 11
 * and list_battle_status under key 12. GetPacket boxes all thirteen properties into a new
 * dictionary. SetValue casts them back one key at a time, passes any exception to SetErrorMessage
 * and returns false. Neither method compares user_count with the array lengths, so the sender must
 * keep the count and the twelve arrays in step.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDtDsUserList : ResPacketBase
    {
        //オンラインユーザーリスト取得情報 レスポンスコード 先頭：７Ｂ
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int user_count { get; set; }                   // 件数
        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public int[] list_user_id { get; set; }               // ユーザID
        [PacketParameter(Code = (byte)2, IsOptional = false)]
        public long[] list_date_create { get; set; }          // 作成日時
        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public long[] list_date_update { get; set; }          // 最終ログイン
        [PacketParameter(Code = (byte)4, IsOptional = false)]
        public int[] list_region_no { get; set; }             // 絵師の国籍
        [PacketParameter(Code = (byte)5, IsOptional = false)]
        public string[] list_session_key { get; set; }        // セッション鍵
        [PacketParameter(Code = (byte)6, IsOptional = false)]
        public int[] list_point_godgame { get; set; }         // 神ゲー芸術ポイント
        [PacketParameter(Code = (byte)7, IsOptional = false)]
        public int[] list_point_arena { get; set; }           // 神殿芸術ポイント
        [PacketParameter(Code = (byte)8, IsOptional = false)]
        public int[] list_point_event { get; set; }           // 百鬼芸術ポイント
        [PacketParameter(Code = (byte)9, IsOptional = false)]
        public int[] list_point_black { get; set; }           // 奇譚芸術ポイント
        [PacketParameter(Code = (byte)10, IsOptional = false)]
        public int[] list_point_godrank { get; set; }         // 神ランク芸術ポイント
        /// <summary>
        /// list_name is string[], so a single name can be null and pass through unchanged.
        /// </summary>
        [PacketParameter(Code = (byte)11, IsOptional = false)]
        public string[] list_name { get; set; }               // 絵師名
        /// <summary>
        /// list_battle_status must be sent as bool[]; a byte[] or int[] of flags fails the cast in
        /// SetValue.
        /// </summary>
        [PacketParameter(Code = (byte)12, IsOptional = false)]
        public bool[] list_battle_status { get; set; }        // プレイ中フラグ

        /// <summary>
        /// サーバリソース送信
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // Each call builds a new dictionary, but the arrays inside are the same objects as the
            // properties, so later edits to them show in the dictionary.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                parameters.Add((byte)0, user_count);
                parameters.Add((byte)1, list_user_id);
                parameters.Add((byte)2, list_date_create);
                parameters.Add((byte)3, list_date_update);
                parameters.Add((byte)4, list_region_no);
                parameters.Add((byte)5, list_session_key);
                parameters.Add((byte)6, list_point_godgame);
                parameters.Add((byte)7, list_point_arena);
                parameters.Add((byte)8, list_point_event);
                parameters.Add((byte)9, list_point_black);
                parameters.Add((byte)10, list_point_godrank);
                // Keys 11 and 12 are the ones ResDtC2UserList lacks; that class's SetValue reads
                // only keys 0 to 10, so it ignores them in a dictionary built here.
                parameters.Add((byte)11, list_name);
                parameters.Add((byte)12, list_battle_status);
            }
            catch (System.Exception ex)
            {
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
                // A null dictionary returns false without calling SetErrorMessage.
                if (parameters == null)
                {
                    return false;
                }

                // Each line throws on a missing key or on a value boxed as another type; the catch
                // then returns false, and the earlier properties stay replaced.
                user_count = (int)parameters[0];
                list_user_id = (int[])parameters[1];
                list_date_create = (long[])parameters[2];
                list_date_update = (long[])parameters[3];
                list_region_no = (int[])parameters[4];
                list_session_key = (string[])parameters[5];
                list_point_godgame = (int[])parameters[6];
                list_point_arena = (int[])parameters[7];
                list_point_event = (int[])parameters[8];
                list_point_black = (int[])parameters[9];
                list_point_godrank = (int[])parameters[10];
                // Example: a dictionary built by ResDtC2UserList has only keys 0 to 10, so this
                // line throws KeyNotFoundException after the first eleven properties are set, and
                // SetValue returns false.
                list_name = (string[])parameters[11];
                list_battle_status = (bool[])parameters[12];
            }
            catch (System.Exception ex)
            {
                SetErrorMessage(false, ex.ToString());
                return false;
            }

            return true;
        }

        public override byte Code
        {
            // Type code 123, apart from the codes 36 to 43 used by the other list and detail
            // responses here.
            get { return 123; }
        }

        public ResDtDsUserList()
        {
        }

        public ResDtDsUserList(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
