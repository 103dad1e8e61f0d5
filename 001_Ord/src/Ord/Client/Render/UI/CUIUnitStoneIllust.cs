/*
 * Shows a unit's illustration inside a frame whose mask material and sprites depend on the unit
 * type and rarity. SetUnitIllust is the entry point: it swaps the illustration texture through the
 * UnitIllustName setter, then restyles the frame. Textures and mask materials come from asset
 * bundles, and each request passes a callback that stores the object once it arrives. The type and
 * rarity last applied are cached, so repeated calls with the same pair leave the frame untouched.
 */
using Ord.Common.Enum;
using System;
using UnityEngine;

namespace Ord.Client.Render.UI
{
    public  class CUIUnitStoneIllust : MonoBehaviour
    {


        [SerializeField]
        private UITexture m_UnitIllustTexture;
        /// <summary>
        /// Write-only property: it loads a texture by name only when no texture is set yet or the
        /// current texture's name differs, so setting the same name twice does not request it
        /// again.
        /// </summary>
        private string UnitIllustName
        {
          set
          {
            if (m_UnitIllustTexture.mainTexture != null)
            {
              if (m_UnitIllustTexture.mainTexture.name != value)
              {
                // The return value of GetABTexture is assigned right away, and GetABUnitIllust may
                // assign mainTexture again when the bundle callback fires.
                m_UnitIllustTexture.mainTexture =  CRenderDef.GetABTexture( value,GetABUnitIllust);
              }
        	// The log reads mainTexture.name after the swap, so it relies on mainTexture being
        	// non-null at this point.
        	if(CRenderSetting.Instance.OutLogUnitStoneName){
              string Log = "-----LoadTextureValue:"+value +"m_UnitIllustTexture.mainTexture:" + m_UnitIllustTexture.mainTexture.name;
              ConsoleInput.AddText(Log);
				}
            }
            else
            {
              // With no texture yet the name cannot be compared, so the load is always requested.
              m_UnitIllustTexture.mainTexture = CRenderDef.GetABTexture(value, GetABUnitIllust);
            }
          }
        }
        public Material m_AttackMaskMaterial;
        public Material m_RangeMaskMaterial    ;
        public Material m_SupportMaskMaterial ;

        private eUNIT_TYPE m_NowFrameType = eUNIT_TYPE.NONE;
        private eRARITY m_NowRarityType = eRARITY.NONE;
        [SerializeField] private UISprite m_Frame ;
        [SerializeField] private UISprite m_SkillGuageSprite ;
        void Start()
        {
        }

        void Update()
        {
        }


        /// <summary>
        /// Asset bundle callback for the illustration; a null object leaves the current texture in
        /// place, and any non-null object is cast straight to Texture2D.
        /// </summary>
        void GetABUnitIllust(UnityEngine.Object obj)
        {
        	if(CRenderSetting.Instance.OutLogUnitStoneName){
            string Log = "-----AssetBundleCallBack:::" + obj;
            ConsoleInput.AddText(Log);
			}
          if (obj != null)
          {
            m_UnitIllustTexture.mainTexture = (Texture2D)obj;
          }
        }

        public void SetUnitIllust(string illustName, eUNIT_TYPE eUnitType, eRARITY rarity)
        {
            // The texture is set before the frame so both change in the same call; the frame step
            // may return early and skip its own changes.
            UnitIllustName = illustName;
            SetUnitStoneFrame(eUnitType,rarity);
        }


        private void SetUnitStoneFrame(eUNIT_TYPE eUnitType, eRARITY rarity)
        {
            // Work is skipped when the pair matches the cached one; because both caches start at
            // NONE, a first call with NONE type and NONE rarity changes nothing.
            if (m_NowFrameType != eUnitType || m_NowRarityType != rarity)
            {
                string spriteName;
                string one_shot_frame;
                switch (eUnitType)
                {
                    case eUNIT_TYPE.ATTACKER:
                        if (m_AttackMaskMaterial != null)
                        {
                            m_UnitIllustTexture.material = m_AttackMaskMaterial;
                        }
                        else
                        {
                            // When the mask is not loaded yet, the download is requested and the
                            // method returns before the sprites and caches are updated, so the
                            // next call with the same pair runs the switch again and can pick up
                            // the material the callback stored.
                            m_AttackMaskMaterial =
                                CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Attack",
                                    GetMaskMaterial_Attack, 100f, true) as Material;
                            return;
                        }
                        spriteName = "Attack_Frame";
                        one_shot_frame = "Attack";
                        break;
                    case eUNIT_TYPE.RANGE:
                        if (m_RangeMaskMaterial != null)
                        {
                            m_UnitIllustTexture.material = m_RangeMaskMaterial;
                        }
                        else
                        {
                            m_RangeMaskMaterial =
                                CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Range",
                                    GetMaskMaterial_Range, 100f, true) as Material;
                            return;
                        }
                        spriteName = "Range_Frame";
                        one_shot_frame = "Range";
                        break;
                    case eUNIT_TYPE.SUPPORT:
                        if (m_SupportMaskMaterial != null)
                        {
                            m_UnitIllustTexture.material = m_SupportMaskMaterial;
                        }
                        else
                        {
                            m_SupportMaskMaterial =
                                CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Support",
                                    GetMaskMaterial_Support, 100f, true) as Material;
                            return;
                        }
                        spriteName = "Support_Frame";
                        one_shot_frame = "Support";
                        break;
                    // NONE uses the Attack sprite names but sets no mask material, so the texture
                    // keeps whatever material it had.
                    case eUNIT_TYPE.NONE:
                        spriteName = "Attack_Frame";
                        one_shot_frame = "Attack";
                        break;
                    default:
                        Debug.Log("ユニットフレームの指定が不正です。Attackerを適用します。");
                        spriteName = "Attack_Frame";
                        one_shot_frame = "Attack";
                        break;
                }

                // The rarity suffix is appended to the type's base name, for example ATTACKER with
                // RARE gives "Attack_Frame_R"; unknown rarities fall back to "_C".
                switch (rarity)
                {
                    case eRARITY.COMMON:
                        spriteName += "_C";
                        break;
                    case eRARITY.UNCOMMON:
                        spriteName += "_UC";
                        break;
                    case eRARITY.RARE:
                        spriteName += "_R";
                        break;
                    case eRARITY.SUPER_RARE:
                        spriteName += "_SR";
                        break;
                    default:
                        spriteName += "_C";
                        break;
                }
                m_Frame.spriteName = spriteName;
                // The skill gauge sprite uses the short type name, for example "Guage_tama_Range"
                // for RANGE.
                m_SkillGuageSprite.spriteName = "Guage_tama_" + one_shot_frame;
                // The caches are written only after both sprites are set, so an early return above
                // leaves them unchanged.
                m_NowFrameType = eUnitType;
                m_NowRarityType = rarity;
            }
        }

        /// <summary>
        /// Stores the downloaded attack mask for later SetUnitStoneFrame calls; it does not apply
        /// the material to the texture itself.
        /// </summary>
        void GetMaskMaterial_Attack(UnityEngine.Object obj)
        {
            if (obj != null)
            {
                m_AttackMaskMaterial = (Material)obj;
            }
        }
        void GetMaskMaterial_Range(UnityEngine.Object obj)
        {
            if (obj != null)
            {
                m_RangeMaskMaterial = (Material)obj;
            }
        }
        void GetMaskMaterial_Support(UnityEngine.Object obj)
        {
            if (obj != null)
            {
                m_SupportMaskMaterial = (Material)obj;
            }
        }
    }
}
