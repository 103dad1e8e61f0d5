/*
 * Uses the same room-list layout as ResDtC2MatchFree under keys 0 to 8 and adds list_PointMap
 * under key 9. GetPacket boxes the ten properties into a new dictionary, and SetValue casts them
 * back key by key. Because SetValue reads key 9 through the indexer, a dictionary built by
 * ResDtC2MatchFree's GetPacket throws KeyNotFoundException here, and SetValue returns false.
 * room_count is not compared with the array lengths in either direction.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDtC2MatchPoint : ResPacketBase
    {
        //ポイント変動試合部屋リスト取得 レスポンスコード 先頭：Ａ3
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
        /// A null list_PointMap is added as null and read back as null without error.
        /// </summary>
        [PacketParameter(Code = (byte)9, IsOptional = false)]
        public int[] list_PointMap { get; set; }             // ポイントマップID

        /// <summary>
        /// サーバリソース送信
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // Arrays go in by reference, so changing one after GetPacket also changes what the
            // dictionary holds.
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
                // Key 9 is the only key beyond the ResDtC2MatchFree layout; a further key needs a
                // matching Add here, a read in SetValue and a PacketParameter code, all with the
                // same number.
                parameters.Add((byte)9, list_PointMap);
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
                // A null dictionary returns false without reaching SetErrorMessage.
                if (parameters == null)
                {
                    return false;
                }

                room_count = (int)parameters[0];
                list_RoomId = (int[])parameters[1];
                list_RoomState = (byte[])parameters[2];
                list_MatchCategory = (byte[])parameters[3];
                list_GameCount = (int[])parameters[4];
                list_bIsAvailable = (bool[])parameters[5];
                list_szHost = (string[])parameters[6];
                list_UserCount = (byte[])parameters[7];
                list_UserList = (string[])parameters[8];
                // If the sender left out key 9, keys 0 to 8 are already written when this line
                // throws, so after false is returned the object holds a mix of new and old values.
                list_PointMap = (int[])parameters[9];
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
            // Type code 39.
            get { return 39; }
        }

        public ResDtC2MatchPoint()
        {
        }

        public ResDtC2MatchPoint(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
