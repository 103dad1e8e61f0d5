/*
 * Drives one unit card in the deck-edit view. SetStatus must run before the first Update. On its
 * first call SetStatus caches child objects; on every call it computes cost, attack and HP with
 * potential bonuses, picks frame and digit sprites, shows a card-base placeholder and clears
 * m_bBeginCoroutine. Update then requests the illustration once: a texture returned at once is
 * applied directly, and GetTex, passed as the callback, stores a matching texture and sets status
 * visibility. A later Update swaps that texture in while the placeholder is still shown. The
 * statics s_oSelectUnit and s_dicUnitDepth are shared by every card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ord.Client;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.PlayerData;

namespace Ord.Client.Menu
{
/// <summary>
/// ユニット個別クラス
/// </summary>
public class CUnitStatusData : MonoBehaviour
{
    /// <summary>
    /// Shared by all cards. SelectShineDisp deactivates whatever object is recorded here before
    /// recording its own shine, so selecting a card turns off the previously selected card's shine.
    /// </summary>
    private static GameObject   s_oSelectUnit;                  // 選択されたオブジェクト

    /// <summary>
    /// SetStatus first fills this with a zero-filled placeholder, then overwrites it with the unit
    /// it is given.
    /// </summary>
    public COneUnitDataEx       m_UnitData;                     // ユニットデータ（武器スキン込み）
    public int                  m_Cost;
    /// <summary>
    /// Attack and HP hold the master values plus the potential bonuses summed in SetStatus, not the
    /// raw master values.
    /// </summary>
    public int                  m_Atk;
    public int                  m_Hp;
    public Vector3              m_FirstPosition;                // 初期ポジション

    private GameObject          m_oStatus;                      // ステータス
    private GameObject          m_oIllust;                      // イラスト
    private GameObject          m_oFrame;                       // フレーム
    public GameObject           m_oSelectShine;                 // 光るやつ
    private UISprite            m_spSelectShine;                // 光るやつ
    private GameObject          m_oFavorite;                    // 自分のお気に入りエフェクト
    public bool                 m_bFavorite;                    // フェイバリッド
    private UISprite            m_spFrame;
    private UISprite            m_spAttack1;                    // attack 1
    private UISprite            m_spAttack10;                   // attack 10
    private UISprite            m_spAttack100;                  // attack 100
    private UISprite            m_spHp1;                        // hp 1
    private UISprite            m_spHp10;                       // hp 10
    private UISprite            m_spHp100;                      // hp 100
    private UISprite            m_spCost1;                      // cost 1
    /// <summary>
    /// Costs of 10 or more use this pair (ones and tens); lower costs use m_spCost1 alone.
    /// </summary>
    private UISprite            m_spCost10_1;                   // cost 10_1
    private UISprite            m_spCost10_10;                  // cost 10_10

    private GameObject          m_oPotential;
    private GameObject          m_oGodLv;
    private UILabel             m_lGodLv;
    private Texture2D           m_GetTexture;
    private UITexture           m_IllustTexture;
    public string               m_IllustTexName;
    public string               m_IllustMaterialName;
    private string              m_IllustMaskName;
    public UILabel              m_lExPotential;
    public Color                m_colExPotential;
    private CUIEffectAssetBundle m_cEffectAssetBundle;

    /// <summary>
    /// Set by SetStatus when any potential of the unit has ID POTENO_LIMIT3.
    /// </summary>
    public bool                 m_b3rdPossible;
    private static int          POTENO_LIMIT3 = 26;
    /// <summary>
    /// While false, the next Update requests the illustration texture and then sets this true, so
    /// each assignment triggers only one request.
    /// </summary>
    public bool                 m_bBeginCoroutine;
    Transform                   m_MyTrans;

    /// <summary>
    /// Maps each illustration texture name to the number of distinct names registered before it.
    /// For example, names A, B, A map to 0, 1, 0. Entries are only ever added, never removed.
    /// </summary>
    public static  Dictionary<string, int > s_dicUnitDepth = new Dictionary<string, int>();

    
    void Start()
    {
        // SetStatus also assigns m_MyTrans, because it can run before Start.
        m_MyTrans = transform;
    }

    void OnEnable()
    {
        // A card re-enabled while still showing the shared card-base texture re-arms Update, so
        // the illustration is requested again.
        if ( m_IllustTexture != null && m_IllustTexture.mainTexture == CDeckEdit.s_texCardBase)
        {
            m_bBeginCoroutine = false;
        }
    }

    void Update()
    {
        if (m_bBeginCoroutine == false)
        {
            // Cleared before the request so a texture fetched for a previous unit cannot be
            // swapped in by the check below.
            m_GetTexture = null;
            // The illustration's bundle and asset are both named by m_IllustTexName, which
            // SetStatus sets from the skin's Id_card.
            Texture2D tex = CAssetBundleManager.Instance.DownloadAndGetAsset(m_IllustTexName, m_IllustTexName, GetTex, 100f) as Texture2D;
            if (tex != null)
            {
                m_IllustTexture.mainTexture = tex;
            }
            m_bBeginCoroutine = true;
        }
        // Applies the stored texture only while the placeholder is still shown, so an illustration
        // already in place is not replaced.
        if ( m_IllustTexture.mainTexture == CDeckEdit.s_texCardBase && m_GetTexture != null)
        {
           m_IllustTexture.mainTexture = m_GetTexture;
        }
        // Forces this card back to its unrotated orientation every frame.
        if (m_MyTrans.localRotation != Quaternion.identity)
        {
            m_MyTrans.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Callback for the illustration request. It ignores null objects and stores the texture only
    /// when its name still matches this card's current illustration. It always updates the status
    /// visibility.
    /// </summary>
    private void GetTex(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        if (m_IllustTexName == obj.name)
        {
            m_GetTexture = ( Texture2D )obj;
        }
        // For a card listed in s_dtOnTable, the spring movement is stopped and the status shows
        // only while the desk is zoomed. For example, a table card with s_bDeskZoom false has its
        // status hidden. Cards not on the table always show their status.
        if (CDeckEditDragDropItem.s_dtOnTable.ContainsKey(gameObject.name))
        {
            SpringPosition spring = GetComponent<SpringPosition>();
            if (spring != null)
            {
                spring.enabled = false;
            }
            if (CTableMoveLimit.s_bDeskZoom == false)
            {
                StatusDisp(false);
            }
            else
            {
                StatusDisp(true);
            }
        }
        else
        {
            StatusDisp(true);
        }

        if (CDeckEdit.m_bActionFlg)
        {
            // Disables the card's collider while CDeckEdit.m_bActionFlg is set.
            GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// ステータスを表示する
    /// </summary>
    public bool StatusDisp(bool flg)
    {
        if (flg)
        {
            if (m_oStatus.activeSelf == false)
            {
                m_oStatus.SetActive(true);
                m_oFavorite.SetActive(m_bFavorite);
                m_cEffectAssetBundle.DispEffect();
                return true;
            }
        }
        else
        {
            if (m_oStatus.activeSelf == true)
            {
                m_oStatus.SetActive(false);
                m_oFavorite.SetActive(false);
                m_cEffectAssetBundle.HideEffect();
            }
        }
        return false;
    }
    /// <summary>
    /// 外枠光らせ
    /// </summary>
    public void SelectShineDisp()
    {
        // Turns off the previously selected card's shine before recording this card's shine as the
        // selection.
        if (s_oSelectUnit != null)
        {
            s_oSelectUnit.SetActive(false);
        }
        s_oSelectUnit = m_oSelectShine;
        m_oSelectShine.SetActive(true);
        // One below the illustration's depth, so the shine draws behind the illustration.
        m_spSelectShine.depth = m_IllustTexture.depth - 1;
    }
    /// <summary>
    /// パネル上がり状態を解除する
    /// </summary>
    public static void NoShineDisp()
    {
        if (s_oSelectUnit != null)
        {
            s_oSelectUnit.SetActive(false);
            s_oSelectUnit = null;
        }
    }
    /// <summary>
    /// ユニットを表示する
    /// </summary>
    public void UnitDisp(bool flg)
    {
        // Compares against activeInHierarchy, so when an ancestor is inactive a call with false
        // returns without touching the illustration or frame.
        if (m_oIllust.activeInHierarchy == flg)
        {
            return;
        }
        m_oIllust.SetActive(flg);
        m_oFrame.SetActive(flg);
    }
    /// <summary>
    /// 自分はお気に入りに登録されたのか
    /// </summary>
    public void FavoriteDisp(bool flg)
    {
        // Also records the flag so a later StatusDisp(true) restores the same favorite state.
        m_oFavorite.SetActive(flg);
        m_bFavorite = flg;
    }
    
    /// <summary>
    /// テキスチャ名の深度
    /// </summary>
    public int GetTextureNameDepth()
    {
        // Registers the name on first use, using the same rule SetStatus applies. For example,
        // with two names already registered, a new name gets 2.
        if (s_dicUnitDepth.ContainsKey(m_IllustTexName) == false)
        {
            s_dicUnitDepth.Add(m_IllustTexName, s_dicUnitDepth.Count);
        }
        return s_dicUnitDepth[m_IllustTexName];
    }
    /// <summary>
    /// ステータスを表示
    /// </summary>
    public void SetStatus(COneUnitDataEx status)
    {
        // m_oStatus serves as the first-call marker: the child lookups below run once per card,
        // and later calls reuse the cached references.
        if (m_oStatus == null)
        {
            m_cEffectAssetBundle = GetComponent<CUIEffectAssetBundle>();
            m_MyTrans = transform;

            m_oFavorite     = m_MyTrans.FindChild("Rock").gameObject;
            m_oStatus       = m_MyTrans.FindChild("Status").gameObject;
            m_oIllust       = m_MyTrans.FindChild("Unit_Illust").gameObject;
            m_oFrame        = m_MyTrans.FindChild("Frame").gameObject;

            m_UnitData          = new COneUnitDataEx(0, 0, 0, 0, 0, 0, new short[6], 0, 0L, 0, 0, false);
            m_IllustTexture     = m_MyTrans.FindChild("Unit_Illust").GetComponent<UITexture>();

            // 画像の大きさの設定
            m_IllustTexture.width   = 85;
            m_IllustTexture.height  = 85;

            m_spFrame  = m_oFrame.GetComponent<UISprite>();

            Transform statusTrans   = m_oStatus.transform;

            m_spAttack1             = statusTrans.FindChild("Attack/num1").GetComponent<UISprite>();
            m_spAttack10            = statusTrans.FindChild("Attack/num10").GetComponent<UISprite>();
            m_spAttack100           = statusTrans.FindChild("Attack/num100").GetComponent<UISprite>();

            m_spCost1               = statusTrans.FindChild("Cost/Cost1").GetComponent<UISprite>();
            m_spCost10_1            = statusTrans.FindChild("Cost/Cost10_1").GetComponent<UISprite>();
            m_spCost10_10           = statusTrans.FindChild("Cost/Cost10_10").GetComponent<UISprite>();

            m_spHp1                 = statusTrans.FindChild("HP/num1").GetComponent<UISprite>();
            m_spHp10                = statusTrans.FindChild("HP/num10").GetComponent<UISprite>();
            m_spHp100               = statusTrans.FindChild("HP/num100").GetComponent<UISprite>();

            // The child named "Sprite" is the selection shine; it starts hidden.
            m_oSelectShine          = m_MyTrans.FindChild("Sprite").gameObject;

            m_oGodLv                = statusTrans.FindChild("GodLV").gameObject;
            m_lGodLv                = statusTrans.FindChild("GodLV/Label").GetComponent<UILabel>();

            m_oPotential            = statusTrans.FindChild("Potential").gameObject;
            m_lExPotential          = statusTrans.FindChild("Potential/Label").GetComponent<UILabel>();
            // Saves the label's original color so a unit without maximum EX potential can restore
            // it after an earlier unit turned it red.
            m_colExPotential          = m_lExPotential.color;

            m_spSelectShine         = m_oSelectShine.GetComponent<UISprite>();
            m_oSelectShine.SetActive(false);
        }

        // Re-arms Update so it requests the new unit's illustration.
        m_bBeginCoroutine       = false;

        m_UnitData              = status;

        // Every assignment hides the favorite effect; FavoriteDisp must be called again to show
        // it.
        m_oFavorite.SetActive(false);
        if (m_UnitData.Level != 0)
        {
            m_oGodLv.SetActive(true);
            m_lGodLv.text = "Lv" + m_UnitData.Level.ToString();
        }
        else
        {
            m_oGodLv.SetActive(false);
        }

        // Sums potentials whose Potential_name is 4 into attack and those whose Potential_name is
        // 6 into HP. For example, a master Attack of 40 with two such attack potentials of 5 and 3
        // gives m_Atk 48.
        int iPotentialAP = 0,iPotentialHP = 0;
        for (int i = 0; i < m_UnitData.Potential.Length; i++)
        {
            if (m_UnitData.Potential[ i].masterdata.Potential_name == 4)
            {
                iPotentialAP += ( int )m_UnitData.Potential[i].masterdata.Potential_number_ability;
            }
            if (m_UnitData.Potential[ i].masterdata.Potential_name == 6)
            {
                iPotentialHP += (int)m_UnitData.Potential[ i].masterdata.Potential_number_ability;
            }
        }
        m_Cost          = m_UnitData.masterdata.Cost;
        m_Atk           = m_UnitData.masterdata.Attack + iPotentialAP;
        m_Hp            = m_UnitData.masterdata.Hp + iPotentialHP;

        // The frame sprite name is the type prefix plus the rarity suffix. For example, RANGE with
        // RARE gives "Range_Frame_R". An unlisted rarity leaves only the prefix and logs a
        // message.
        string Frame    = string.Empty;

        switch (( eUNIT_TYPE )m_UnitData.masterdata.Type)
        {
            case eUNIT_TYPE.ATTACKER:     Frame += "Attack_Frame_";     break;
            case eUNIT_TYPE.RANGE:      Frame += "Range_Frame_";      break;
            case eUNIT_TYPE.SUPPORT:    Frame += "Support_Frame_";    break;
        }

        switch (( eRARITY )m_UnitData.masterdata.Rarity)
        {
            case eRARITY.COMMON:     Frame += "C";     break;
            case eRARITY.UNCOMMON:    Frame += "UC";    break;
            case eRARITY.RARE:     Frame += "R";     break;
            case eRARITY.SUPER_RARE:    Frame += "SR";    break;
            default:            Debug.Log("AnotherRare");  break;
        }

        m_spFrame.spriteName = Frame;

        int RemValue;
        m_spCost1.enabled = true;
        m_spCost10_1.enabled = true;
        m_spCost10_10.enabled = true;

        // For example, a cost of 12 shows "Cost_1" in the tens slot and "Cost_2" in the ones slot,
        // with the single-digit sprite hidden.
        if (m_Cost >= 10)
        {
            m_spCost1.enabled = false;
            RemValue             = m_Cost % 10;

            m_spCost10_1.spriteName = "Cost_" + RemValue.ToString();

            RemValue             = m_Cost / 10;
            m_spCost10_10.spriteName = "Cost_" + RemValue.ToString();
        }
        else
        {

            m_spCost10_1.enabled = false;
            m_spCost10_10.enabled = false;
            m_spCost1.spriteName = "Cost_" + m_Cost.ToString();
        }


        // Reset for each unit so the flag from a previous unit does not carry over.
        m_b3rdPossible = false;

        foreach (CPotentialData data in m_UnitData.Potential)
        {
            if (data.ID == POTENO_LIMIT3)
            {
                m_b3rdPossible = true;
            }
        }

        m_oPotential.SetActive(CUnitStoneUtil.IsHasExPotential(m_UnitData.Potential));

        // A unit with maximum EX potential gets a red label and outline; otherwise the saved
        // original color is restored to both.
        if (CUnitStoneUtil.IsHasMaxExPotential(m_UnitData.Potential))
        {
            m_lExPotential.color = Color.red;
            m_lExPotential.effectColor = Color.red;
        }
        else
        {
            m_lExPotential.color  = m_colExPotential;
            m_lExPotential.effectColor = m_colExPotential;
        }
        m_lExPotential.text = "EX" + CUnitStoneUtil.GetExPotentialNum(m_UnitData.Potential);

        // ユニットステータス＝攻撃力
        m_spAttack1.enabled = true;
        m_spAttack10.enabled = true;
        m_spAttack100.enabled = true;

        // Splits attack into digit sprites. For example, 345 gives "Num_Small_3", "Num_Small_4"
        // and "Num_Small_5". 47 hides the hundreds sprite, and 7 shows only the ones sprite.
        if (m_Atk >= 100)
        {
            RemValue             = m_Atk / 100;
            m_spAttack100.spriteName = "Num_Small_" + RemValue.ToString();

            RemValue             = (m_Atk % 100) / 10;
            m_spAttack10.spriteName = "Num_Small_" + RemValue.ToString();

            RemValue             = m_Atk % 10;
            m_spAttack1.spriteName = "Num_Small_" + RemValue.ToString();
        }
        else if (m_Atk >= 10)
        {
            m_spAttack100.enabled = false;
            RemValue             = m_Atk / 10;
            m_spAttack10.spriteName = "Num_Small_" + RemValue.ToString();

            RemValue             = m_Atk % 10;
            m_spAttack1.spriteName = "Num_Small_" + RemValue.ToString();
        }
        else
        {
            m_spAttack10.enabled = false;
            m_spAttack100.enabled = false;
            RemValue             = m_Atk % 10;
            m_spAttack1.spriteName = "Num_Small_" + RemValue.ToString();
        }

        m_spHp1.enabled = true;
        m_spHp10.enabled = true;
        m_spHp100.enabled = true;

        // ユニットステータス＝体力
        if (m_Hp >= 100)
        {
            RemValue            = m_Hp / 100;
            m_spHp100.spriteName = "Num_Small_" + RemValue.ToString();
           
            RemValue            = (m_Hp % 100) / 10;
            m_spHp10.spriteName = "Num_Small_" + RemValue.ToString();
            RemValue            = m_Hp % 10;
            m_spHp1.spriteName  = "Num_Small_" + RemValue.ToString();
        }
        else if (m_Hp >= 10)
        {
            m_spHp100.enabled = false;
            RemValue            = m_Hp / 10;
            m_spHp10.spriteName = "Num_Small_" + RemValue.ToString();
            RemValue            = m_Hp % 10;
            m_spHp1.spriteName  = "Num_Small_" + RemValue.ToString();
        }
        else
        {
            m_spHp10.enabled = false;
            m_spHp100.enabled = false;
            RemValue            = m_Hp % 10;
            m_spHp1.spriteName  = "Num_Small_" + RemValue.ToString();
        }

        m_IllustTexName     = m_UnitData.skindata.Id_card;
        m_IllustMaterialName = "IllustMask_"; // ユニットマスク

        switch (( eUNIT_TYPE )m_UnitData.masterdata.Type)
        {
            case eUNIT_TYPE.ATTACKER:     m_IllustMaterialName += "Attack"; break;
            case eUNIT_TYPE.RANGE:      m_IllustMaterialName += "Range";  break;
            case eUNIT_TYPE.SUPPORT:    m_IllustMaterialName += "Support"; break;
        }

        // Registers the illustration name in the shared depth map, as GetTextureNameDepth does.
        if (s_dicUnitDepth.ContainsKey(m_IllustTexName) == false)
        {
            s_dicUnitDepth.Add(m_IllustTexName, s_dicUnitDepth.Count);
        }

        // The mask material is chosen by unit type from the "framemask" bundle; GetMaskMaterial
        // applies it if it arrives later.
        m_IllustTexture.material = CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", m_IllustMaterialName, GetMaskMaterial, 100f) as Material;

        // ベースカード(パネル)を表示する
        m_IllustTexture.mainTexture = CAssetBundleManager.Instance.DownloadAndGetAsset("crd_base", "crd_base", GetCardBase, 100f) as Texture2D;

        // Re-shows the illustration and frame, re-enables the collider, and clears any previous
        // effect before adding an aura effect named after the skin's Card_effect with "_S"
        // appended.
        UnitDisp(true);
        GetComponent<Collider>().enabled = true;
        m_cEffectAssetBundle.HideEffect();
        if (status.Aura == true)
        {
            m_cEffectAssetBundle.SetEffect(status.skindata.Card_effect + "_S", false, 0);
        }
    }

    /// <summary>
    /// Reapplies the aura effect from the stored unit data, matching the end of SetStatus.
    /// </summary>
    public void CheckAura()
    {
        m_cEffectAssetBundle.HideEffect();
        if (m_UnitData.Aura)
        {
            m_cEffectAssetBundle.SetEffect(m_UnitData.skindata.Card_effect + "_S", false, 0);
        }
    }

    public void GetMaskMaterial(UnityEngine.Object obj)
    {
        m_IllustTexture.material = (Material)obj;
    }

    public void GetCardBase(UnityEngine.Object obj)
    {
        m_IllustTexture.mainTexture = (Texture2D)obj;
    }
}
}
