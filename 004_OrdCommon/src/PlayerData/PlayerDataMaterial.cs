/*
 * Holds three material amounts and three consumption amounts as ints, sent as packet Code 56.
 * GetPacket puts them under keys 0 to 5 in the order of their attribute codes, and SetValue reads
 * the same keys back. A key change must therefore be made in the attribute, GetPacket and SetValue
 * together.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    public class PlayerDataMaterial : PacketBase
    {
        #region 定数
        
        #endregion
        #region メンバー変数

        #endregion
        #region プロパティ
        /// <summary>
        /// 攻撃素材
        /// </summary>
        [PacketParameterAttribute(Code = 0, IsOptional = false)]
        public int attakerMaterial { get; set; }
        /// <summary>
        /// 回復素材
        /// </summary>
        [PacketParameterAttribute(Code = 1, IsOptional = false)]
        public int rangeMaterial { get; set; }
        /// <summary>
        /// サポート素材
        /// </summary>
        [PacketParameterAttribute(Code = 2, IsOptional = false)]
        public int supportMaterial { get; set; }
        /// <summary>
        /// 攻撃素材消費量
        /// </summary>
        [PacketParameterAttribute(Code = 3, IsOptional = false)]
        public int consumptionOfAttakerMaterial { get; set; }
        /// <summary>
        /// 回復素材消費量
        /// </summary>
        [PacketParameterAttribute(Code = 4, IsOptional = false)]
        public int consumptionOfRangeMaterial { get; set; }
        /// <summary>
        /// サポート素材消費量
        /// </summary>
        [PacketParameterAttribute(Code = 5, IsOptional = false)]
        public int consumptionOfSupportMaterial { get; set; }
        #endregion
        #region パブリック メソッド

        /// <summary>
        /// All six values are boxed ints, and the dictionary is new on every call, so it shares
        /// nothing with this object.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                parameters.Add((byte)0, this.attakerMaterial);
                parameters.Add((byte)1, this.rangeMaterial);
                parameters.Add((byte)2, this.supportMaterial);
                parameters.Add((byte)3, this.consumptionOfAttakerMaterial);
                parameters.Add((byte)4, this.consumptionOfRangeMaterial);
                parameters.Add((byte)5, this.consumptionOfSupportMaterial);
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

                // Each key must hold a boxed int; a failure midway leaves the earlier properties
                // replaced and returns false. No property limits its value, so negative amounts,
                // or consumption above the matching amount, are stored as given.
                this.attakerMaterial = (int)parameters[(byte)0];
                this.rangeMaterial = (int)parameters[(byte)1];
                this.supportMaterial = (int)parameters[(byte)2];
                this.consumptionOfAttakerMaterial = (int)parameters[(byte)3];
                this.consumptionOfRangeMaterial = (int)parameters[(byte)4];
                this.consumptionOfSupportMaterial = (int)parameters[(byte)5];
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
                return false;
            }

            return true;
        }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// Every value starts at zero until set.
        /// </summary>
        public PlayerDataMaterial()
            : base()
        {

        }
        public PlayerDataMaterial(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }
        #endregion

        #region プロパティ

        public override byte Code { get { return 56; } }

        #endregion
    }
}
