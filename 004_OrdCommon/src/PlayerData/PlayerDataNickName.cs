/*
 * Sends only the inherited ary_mid array, under key 1, as packet Code 77, and treats that key as
 * optional in both directions.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    public class PlayerDataNickName : PlayerDataResultCommon
    {
        #region 定数
         
        #endregion
        #region メンバー変数

        #endregion
        #region パブリック メソッド
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
             try
            {
                // A null ary_mid is left out of the packet instead of being added as a null value,
                // so the result can be an empty dictionary.
                if ( ary_mid != null )
                {
                    parameters.Add((byte)1, this.ary_mid);
                }
            }
             catch (System.Exception e)
             {
                 this.SetErrorMessage(false, e.ToString());
             }


            return parameters;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null)
                    return false;

                // When key 1 is absent the call still succeeds, and ary_mid keeps its previous
                // value rather than being cleared.
                if ( parameters.ContainsKey((byte)1) )
                {
                    // When present, key 1 must hold an int[]; any other type is caught and returns
                    // false.
                    this.ary_mid = (int[])parameters[(byte)1];
                }
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }

        #region コンストラクタ
        public PlayerDataNickName()
            : base()
        {
        }
        public PlayerDataNickName(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
        #endregion

        #endregion

        public override byte Code { get { return 77; } }
    }
}
