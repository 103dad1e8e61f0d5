/*
 * Carries the result of an upgrade request as a one-entry dictionary: GetPacket puts result under
 * key 0, and SetValue reads it back with an eRESULT_UPGARADE cast and reports any exception
 * through SetErrorMessage.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResDsUpgradeMaterialTank : ResPacketBase
    {
        //タンクアイテム強化応答 レスポンスコード 先頭：Ｂ5
        [PacketParameter(Code = (byte)0, IsOptional = false)]
        public eRESULT_UPGARADE result { get; set; }     // 結果

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                parameters.Add((byte)0, result);
            }
            catch (System.Exception ex)
            {
                SetErrorMessage(false, ex.ToString());
            }

            return parameters;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null)
                {
                    return false;
                }

                // A missing key 0, or a value boxed as another type, throws here, so SetValue
                // returns false and result keeps its old value.
                result = (eRESULT_UPGARADE)parameters[0];	// 結果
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
            // Type code 91 identifies this response.
            get { return 91; }
        }

        public ResDsUpgradeMaterialTank()
        {
        }

        public ResDsUpgradeMaterialTank(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
    }
}
