/*
 * Renders one stone in the troop panel. SetStatus looks up each child reference on first need,
 * then fills the cost label, EX potential, god level and frame sprite. It requests the type's mask
 * material and the skin illustration, falling back to the shared card-base texture. Callbacks from
 * the asset manager fill in late results: a late illustration always replaces the texture, while a
 * late card base is applied only while the texture is still empty. Pressing the stone opens the
 * unit details for the stored unit.
 */
using System;
using UnityEngine;
using Ord.Common.Enum;
using Ord.Client.PlayerData;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI.SharePanel
{
public class CTroopsUnitDispStone : MonoBehaviour
{
    Transform                   m_Trans;
    UILabel                     m_lCost;
    UITexture                   m_texIllust;
    UISprite                    m_spFrame;
    COneUnitData                m_status;

    GameObject                  m_oGodLv;
    UILabel                     m_lGodlv;
    GameObject                  m_oPotential;
    CUIEffectAssetBundle        m_cEffectAssetBundle;
    Color                       m_colExPotential;

    /// <summary>
    /// Reacts only to the press-down, opening the details at this stone's local position with the
    /// ALLUNIT type and NOMOVE movement.
    /// </summary>
    void OnPress(bool isPress)
    {
        if (isPress)
        {
            CUIUnitDetails.Instance.SetUnitDetails(m_status, m_Trans.localPosition, CUIUnitDetails.eDETAILSTYPE.ALLUNIT, CUnitDetailsFlic.eMOVETYPE.NOMOVE,false);
        }
    }

    public void SetStatus(COneUnitData status)
    {
        if (m_Trans == null)
        {
            // Each reference is looked up only when still null, so repeated SetStatus calls reuse
            // the cached children.
            m_Trans = transform;
        }
        if (m_lCost == null)
        {
            m_lCost = m_Trans.FindChild("Unit_CostLabel").GetComponent<UILabel>();
        }
        if (m_texIllust == null)
        {
            m_texIllust = m_Trans.FindChild("Unit_Illust").GetComponent<UITexture>();
        }
        if (m_spFrame == null)
        {
            m_spFrame = m_Trans.FindChild("Unit_Frame").GetComponent<UISprite>();
        }

        if (m_oGodLv == null)
        {
            m_oGodLv = m_Trans.FindChild("GodLV").gameObject;
        }
        if (m_lGodlv == null)
        {
            m_lGodlv = m_Trans.FindChild("GodLV/Label").GetComponent<UILabel>();
        }
        if (m_oPotential == null)
        {
            m_oPotential = m_Trans.FindChild("Potential").gameObject;
            // Saves the label's original color so units without maximum EX potential can get it
            // back after a red one.
            m_colExPotential = m_Trans.FindChild("Potential/Label").GetComponent<UILabel>().color;
        }

        if (m_cEffectAssetBundle == null)
        {
            m_cEffectAssetBundle = GetComponent<CUIEffectAssetBundle>();
        }

        m_status = status;

        m_lCost.text                = m_status.masterdata.Cost.ToString();

        
        m_oPotential.SetActive(CUnitStoneUtil.IsHasExPotential(status.Potential));

        // The potential label is looked up on every call rather than cached; maximum EX potential
        // turns it red.
        if (CUnitStoneUtil.IsHasMaxExPotential(status.Potential))
        {
            m_Trans.FindChild("Potential/Label").GetComponent<UILabel>().color = Color.red;
        }
        else
        {
            m_Trans.FindChild("Potential/Label").GetComponent<UILabel>().color = m_colExPotential;
        }

        m_Trans.FindChild("Potential/Label").GetComponent<UILabel>().text = "EX" + CUnitStoneUtil.GetExPotentialNum(status.Potential);
        


        // Level 0 hides the god-level badge; any other level shows "Lv" followed by the number.
        if (m_status.Level != 0)
        {
            m_oGodLv.SetActive(true);
            m_lGodlv.text = "Lv" + m_status.Level.ToString();
        }
        else
        {
            m_oGodLv.SetActive(false);
        }

        string Frame= string.Empty;
        switch (( eUNIT_TYPE )m_status.masterdata.Type)
        {
            case eUNIT_TYPE.ATTACKER:     Frame += "Attack_Frame_";     break;
            case eUNIT_TYPE.RANGE:      Frame += "Range_Frame_";      break;
            case eUNIT_TYPE.SUPPORT:    Frame += "Support_Frame_";    break;
        }

        switch (( eRARITY )m_status.masterdata.Rarity)
        {
            case eRARITY.COMMON:      Frame += "C";     break;
            case eRARITY.UNCOMMON:     Frame += "UC";    break;
            case eRARITY.RARE:      Frame += "R";     break;
            case eRARITY.SUPER_RARE:     Frame += "SR";    break;
            // An unlisted rarity falls back to the "SR" suffix, so the frame name always has a
            // suffix.
            default:            Debug.Log("AnotherRare"); Frame += "SR"; break;
        }

        m_spFrame.spriteName = Frame;
        string Illust = "IllustMask_";
        switch (( eUNIT_TYPE )m_status.masterdata.Type)
        {
            case eUNIT_TYPE.ATTACKER:     Illust += "Attack"; break;
            case eUNIT_TYPE.RANGE:      Illust += "Range";  break;
            case eUNIT_TYPE.SUPPORT:    Illust += "Support";break;
        }

        // The texture is cleared first so GetCrdBase can tell whether an illustration has already
        // been applied.
        m_texIllust.mainTexture = null;

        m_texIllust.material = CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", Illust, GetIllustMaterial, 100f) as Material;
        // An illustration returned at once is used directly; otherwise the card base is shown, and
        // GetTex can replace it when the illustration arrives.
        Texture2D GetTexture = CAssetBundleManager.Instance.DownloadAndGetAsset(m_status.skindata.Id_card, m_status.skindata.Id_card, GetTex, 100f) as Texture2D;
        if (GetTexture != null)
        {
            m_texIllust.mainTexture = GetTexture;
        }
        else
        {
            m_texIllust.mainTexture = CAssetBundleManager.Instance.DownloadAndGetAsset("crd_base", "crd_base", GetCrdBase, 100f) as Texture2D;
        }

        m_cEffectAssetBundle.HideEffect();
        if (status.Aura)
        {
            m_cEffectAssetBundle.SetEffect(status.skindata.Card_effect + "_S", false, 50);
        }
    }

    /// <summary>
    /// Overwrites unconditionally, so a late illustration replaces the card-base texture.
    /// </summary>
    public void GetTex(UnityEngine.Object obj)
    {
        m_texIllust.mainTexture = (Texture2D)obj;
    }

    public void GetIllustMaterial(UnityEngine.Object obj)
    {
        m_texIllust.material = (Material)obj;
    }
    public void GetCrdBase(UnityEngine.Object obj)
    {
        // Applies the card base only while no texture is set, so it never covers an illustration
        // that arrived first.
        if (m_texIllust.mainTexture == null)
        {
            m_texIllust.mainTexture = (Texture2D)obj;
        }
    }
}
}
