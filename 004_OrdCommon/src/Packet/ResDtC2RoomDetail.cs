/*
 * Describes one room with single values rather than arrays. GetPacket stores the room id, state,
 * category, player count, availability flag, host, name and user list under keys 0 to 7, and
 * SetValue casts them back in the same order. State and category are single bytes, matching the
 * byte arrays list_RoomState and list_MatchCategory in the room list responses. Exceptions in
 * either method are passed to SetErrorMessage, and SetValue then returns false.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDtC2RoomDetail : ResPacketBase
    {
        //部屋の詳細情報の取得 レスポンスコード 先頭：Ａ5
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public int m_nRoomId { get; set; }                   // 部屋ID
        [PacketParameter(Code = (byte)1, IsOptional = false)]
        public byte m_emRoomState { get; set; }              // 部屋のステート : EMRoomState(Defines.cs)
        [PacketParameter(Code = (byte)2, IsOptional = false)]
        public byte m_emMatchCategory { get; set; }          // マッチカテゴリ : EnumMatchCategory(Defines.cs)
        [PacketParameter(Code = (byte)3, IsOptional = false)]
        public int m_nGameCount { get; set; }                // 入場人数
        [PacketParameter(Code = (byte)4, IsOptional = false)]
        public bool m_bIsAvailable { get; set; }             // 何か有効ルールのある部屋か
        /// <summary>
        /// m_szHost and m_szName are reference types, so unset strings travel as null and come back
        /// as null without an exception.
        /// </summary>
        [PacketParameter(Code = (byte)5, IsOptional = false)]
        public string m_szHost { get; set; }                 // ゲームホスト
        [PacketParameter(Code = (byte)6, IsOptional = false)]
        public string m_szName { get; set; }                 // 部屋名
        /// <summary>
        /// An empty list_user and a null list_user both pass through the two methods unchanged.
        /// </summary>
        [PacketParameter(Code = (byte)7, IsOptional = false)]
        public int[] list_user { get; set; }       // ユーザーリスト

        /// <summary>
        /// サーバリソース送信
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // Each call builds a new dictionary, and list_user is stored by reference, not copied.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                parameters.Add((byte)0, m_nRoomId);
                parameters.Add((byte)1, m_emRoomState);
                parameters.Add((byte)2, m_emMatchCategory);
                parameters.Add((byte)3, m_nGameCount);
                parameters.Add((byte)4, m_bIsAvailable);
                parameters.Add((byte)5, m_szHost);
                parameters.Add((byte)6, m_szName);
                parameters.Add((byte)7, list_user);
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

                // Unboxing needs the exact type: a boxed byte under key 0 fails this (int) cast,
                // and a boxed int under key 1 fails the (byte) cast below.
                m_nRoomId = (int)parameters[0];                 // 部屋ID
                m_emRoomState = (byte)parameters[1];             // 部屋のステート : EMRoomState(Defines.cs)
                m_emMatchCategory = (byte)parameters[2];            // マッチカテゴリ : EnumMatchCategory(Defines.cs)
                m_nGameCount = (int)parameters[3];               // 入場人数
                // A null under key 4 throws when unboxed to bool, so SetValue returns false with
                // keys 0 to 3 already applied.
                m_bIsAvailable = (bool)parameters[4];            // 何か有効ルールのある部屋か
                m_szHost = (string)parameters[5];                // ゲームホスト
                m_szName = (string)parameters[6];                // 部屋名
                list_user = (int[])parameters[7];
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
            // Type code 41.
            get { return 41; }
        }

        public ResDtC2RoomDetail()
        {
        }

        public ResDtC2RoomDetail(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
