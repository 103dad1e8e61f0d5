/*
 * Holds a ranked-match room list in the same nine-key layout as ResDtC2MatchFree, plus list_rank
 * under key 9 and list_point_map under key 10. GetPacket puts all eleven properties into a new
 * dictionary. SetValue casts them back key by key, hands any exception to SetErrorMessage and
 * returns false. list_point_map is a jagged array, so each inner array can have its own length;
 * only the outer array is cast, and the inner arrays stay the same objects.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDtC2MatchRank : ResPacketBase
    {
        //ランクマッチ部屋リスト取得 レスポンスコード 先頭：Ａ4
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int room_count { get; set; }                  // 件数
        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public int[] list_RoomId { get; set; }               // ルームID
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
        [PacketParameter(Code = (byte)7, IsOptional = false)]
        public byte[] list_UserCount { get; set; }     // ユーザー数
        [PacketParameter(Code = (byte)8, IsOptional = false)]
        public string[] list_UserList { get; set; }          // 中に居る人のリスト
        /// <summary>
        /// list_rank is byte[], so each rank value is 0 to 255.
        /// </summary>
        [PacketParameter(Code = (byte)9, IsOptional = false)]
        public byte[] list_rank { get; set; }                // 神ランク
        /// <summary>
        /// Example: for two rooms with three and one map IDs, the sender sets new int[][] { new[]
        /// {1, 2, 3}, new[] {4} }, and the receiver reads list_point_map[1][0] as 4.
        /// </summary>
        [PacketParameter(Code = (byte)10, IsOptional = false)]
        public int[][] list_point_map { get; set; }          // ポイントマップ配列

        /// <summary>
        /// サーバリソース送信
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                parameters.Add((byte)0, room_count);
                parameters.Add((byte)1, list_RoomId);
                parameters.Add((byte)2, list_RoomState);
                parameters.Add((byte)3, list_MatchCategory);
                parameters.Add((byte)4, list_GameCount);
                parameters.Add((byte)5, list_bIsAvailable);
                parameters.Add((byte)6, list_szHost);
                parameters.Add((byte)7, list_UserCount);
                parameters.Add((byte)8, list_UserList);
                parameters.Add((byte)9, list_rank);
                // The whole jagged array goes under key 10 as one reference, and its inner arrays
                // are not copied.
                parameters.Add((byte)10, list_point_map);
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

                // Reading stops at the first missing or wrongly typed key, and properties before
                // it are already set.
                room_count = (int)parameters[0];
                list_RoomId = (int[])parameters[1];
                list_RoomState = (byte[])parameters[2];
                list_MatchCategory = (byte[])parameters[3];
                list_GameCount = (int[])parameters[4];
                list_bIsAvailable = (bool[])parameters[5];
                list_szHost = (string[])parameters[6];
                list_UserCount = (byte[])parameters[7];
                list_UserList = (string[])parameters[8];
                list_rank = (byte[])parameters[9];
                // The value under key 10 must be an int[][] object; an int[,] or an object[]
                // holding int arrays fails this cast and makes SetValue return false.
                list_point_map = (int[][])parameters[10];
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
            // Type code 40.
            get { return 40; }
        }

        public ResDtC2MatchRank()
        {
        }

        public ResDtC2MatchRank(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
