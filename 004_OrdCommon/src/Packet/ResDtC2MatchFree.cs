/*
 * Sends a list of rooms as a count plus eight arrays in a byte-keyed dictionary. GetPacket stores
 * room_count under key 0 and the arrays under keys 1 to 8, and SetValue casts each key back to its
 * property type. Neither method compares room_count with the array lengths, so they reach the
 * receiver just as the sender set them. Any exception is handed to SetErrorMessage, and SetValue
 * then returns false.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDtC2MatchFree : ResPacketBase
    {
        //協力モード部屋リスト取得 レスポンスコード 先頭：Ａ2
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int room_count { get; set; }                  // 件数
        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public int[] list_RoomId { get; set; }               // ルームID
        /// <summary>
        /// Room state and match category are sent as raw bytes, not as enum types, so values
        /// outside the enums are not rejected by this class.
        /// </summary>
        [PacketParameter(Code = (byte)2, IsOptional = false)]
        public byte[] list_RoomState { get; set; }           // 部屋のステート : EMRoomState(Defines.cs)
        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public byte[] list_MatchCategory { get; set; }       // マッチカテゴリ : EnumMatchCategory(Defines.cs)
        [PacketParameter(Code = (byte)4, IsOptional = false)]
        public int[] list_GameCount { get; set; }             // 入場人数
        [PacketParameter(Code = (byte)5, IsOptional = false)]
        public bool[] list_bIsAvailable { get; set; }        // 何か有効ルールのある部屋か
        [PacketParameter(Code = (byte)6, IsOptional = false)]
        public string[] list_szHost { get; set; }            // ゲームホスト
        /// <summary>
        /// list_UserCount is byte[], so each count is 0 to 255, while list_GameCount is int[].
        /// </summary>
        [PacketParameter(Code = (byte)7, IsOptional = false)]
        public byte[] list_UserCount { get; set; }     // ユーザー数
        [PacketParameter(Code = (byte)8, IsOptional = false)]
        public string[] list_UserList { get; set; }          // 中に居る人のリスト

        /// <summary>
        /// サーバリソース送信
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                // Keys 0 to 8 must match both SetValue and the PacketParameter codes, and a
                // repeated key would make Add throw.
                parameters.Add((byte)0, room_count);
                parameters.Add((byte)1, list_RoomId);
                parameters.Add((byte)2, list_RoomState);
                parameters.Add((byte)3, list_MatchCategory);
                parameters.Add((byte)4, list_GameCount);
                parameters.Add((byte)5, list_bIsAvailable);
                parameters.Add((byte)6, list_szHost);
                parameters.Add((byte)7, list_UserCount);
                parameters.Add((byte)8, list_UserList);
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
                if (parameters == null)
                {
                    return false;
                }

                // A missing key throws KeyNotFoundException and a wrongly boxed value throws
                // InvalidCastException; both land in the catch, and properties assigned before
                // that keep their new values.
                room_count = (int)parameters[0];
                list_RoomId = (int[])parameters[1];
                list_RoomState = (byte[])parameters[2];
                list_MatchCategory = (byte[])parameters[3];
                list_GameCount = (int[])parameters[4];
                list_bIsAvailable = (bool[])parameters[5];
                list_szHost = (string[])parameters[6];
                list_UserCount = (byte[])parameters[7];
                list_UserList = (string[])parameters[8];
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
            // Type code 38; ResDtC2MatchPoint and ResDtC2MatchRank use 39 and 40 for this same
            // layout with extra keys.
            get { return 38; }
        }

        public ResDtC2MatchFree()
        {
        }

        public ResDtC2MatchFree(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
