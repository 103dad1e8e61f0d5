/*
 * Exchanges no data of its own: GetPacket always returns a new empty dictionary, and SetValue
 * returns false for a null dictionary and true for any other, reading no keys.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDtC2UserDetail : ResPacketBase
    {
        //ユーザーの詳細情報の取得 レスポンスコード 先頭：Ａ1
        //ResDtDsUserListのラッピングクラス

        /// <summary>
        /// サーバリソース送信
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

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
                // Only the null check runs, so any non-null dictionary, even an empty one, gives
                // true and changes no state.
                if (parameters == null)
                {
                    return false;
                }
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
            // Type code 37, between the user list code 36 and the room list code 38.
            get { return 37; }
        }

        public ResDtC2UserDetail()
        {
        }

        public ResDtC2UserDetail(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
