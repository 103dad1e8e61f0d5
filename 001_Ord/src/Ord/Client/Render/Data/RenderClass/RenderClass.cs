/*
 * Defines the plain data records that CRenderData pools, all built on RenderDataBase, whose
 * constructor calls the virtual Init so a record is in its reset state as soon as it exists. Each
 * override calls base.Init first and then sets its own fields, so one Init call resets the whole
 * inheritance chain. For example, CCharacterData resets its angle through UnitBase and its
 * position, party, team and render flag through Object3DBase. Records with a world position derive
 * from Object3DBase, records with a facing angle derive from UnitBase, and the UI and game-wide
 * records derive directly from RenderDataBase.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Render.Data.RenderClass
{
    /// <summary>
    /// Because the constructor calls Init, the derived override runs before the derived constructor
    /// body, so an override must cope with a half-built object, as CPartyData.Init does by
    /// allocating its array when it is still null.
    /// </summary>
    public class RenderDataBase
    {
        public RenderDataBase()
        {
            Init();
        }
        /// <summary>
        /// Does nothing; it is the root of the chain, and every override calls it first.
        /// </summary>
        public virtual void Init()
        {
        }
    }
    public class Object3DBase : RenderDataBase
    {
        public int m_No;
        public Vector3 m_WorldPosition;
        public eBELONGPARTY m_eBelongParty;
        public eTEAMID m_eBelongTeam;

        public bool m_isRender;

        public Object3DBase() : base() { }
        /// <summary>
        /// m_No is left out of the reset, so a number assigned after construction keeps its value
        /// through later Init calls.
        /// </summary>
        public override void Init()
        {
            base.Init();
            m_WorldPosition = Vector3.zero;
            m_eBelongParty = eBELONGPARTY.UNKNOWN;
            m_eBelongTeam = eTEAMID.MAX;

            m_isRender = true;
        }
        /// <summary>
        /// Copies the GameObject's current position as a Vector3 value, so later movement of that
        /// object is not seen here until this is called again. m_eBelongParty is not set by this
        /// method and keeps its value. A null go throws NullReferenceException when transform is
        /// read.
        /// </summary>
        public virtual void SetObjectData(int no, GameObject go, eTEAMID teamId)
        {
            m_No = no;
            m_WorldPosition = go.transform.position;
            m_eBelongTeam = teamId;
        }
    }
    public class UnitBase : Object3DBase
    {
        public float m_DegAngle;

        public UnitBase() : base() { }
        public override void Init()
        {
            base.Init();
            m_DegAngle = 0.0f;
        }
    }

    public class CCharacterData : UnitBase
    {
        public int m_BelongPartyNo;             // 属するパーティのNo（0番と1番）
        public int m_RankNo;                    // ランク番号（レア度）
        public float m_HPNow;                   // 現在のHP
        public bool m_isSelect;                 // 左上のアイコン選択状態
        public bool m_isSortie;                 // スキルボタン押した時に、出撃中か
        public string m_ModelName;              // モデル名
        public eUNITANIMATION m_ePlayAnimation; // 再生するアニメーション
        public float m_PlayAnimationSpeed;      // アニメーション速度
        public bool m_RareUnit;                 // レアユニットか
        public eUNIT_TYPE m_eUnitType;          // ユニットタイプ（たいぷ）
        public float m_AttackAngle;             // 攻撃時の回転角度
        public string m_AttackEffectSetName;    // 攻撃時に出すエフェクトの名前
        public CCharacterData(): base() { }
        public override void Init()
        {
            base.Init();
            // 99 is outside the 0 to 29 index range of CRenderData.PartyData, so a reset character
            // does not index any party.
            m_BelongPartyNo = 99;
            m_RankNo = 0;
            m_HPNow = 1.0f;
            m_isSortie = false;
            m_ModelName = string.Empty;
            m_ePlayAnimation = eUNITANIMATION.UNKNOWN;
            m_PlayAnimationSpeed = 1.0f;
            m_RareUnit = false;
            m_eUnitType = eUNIT_TYPE.ATTACKER;
            m_AttackAngle = 0f;
            m_AttackEffectSetName = "None";
        }
    }
    /// <summary>
    /// Backs one of the four slots in CRenderData.StoneData; Init leaves each slot with a full HP
    /// gauge, an empty SP gauge, visible, unselected and not sortied.
    /// </summary>
    public class CUIStoneData : RenderDataBase
    {
        #region publicg member
        public float m_HPNow;               // 現在のHP（ゲージ表示に使いたいので、0~1で表す）
        public float m_SPNow;               // 現在のSP（ゲージ表示に使いたいので、0~1で表す）
        public float m_SkillCoolTime;       // スキルが使用可能になるまでの時間
        public string m_IllustName;          // 画像のファイル名
        public eRARITY m_eRarity;           // レアリティ
        public int m_PlayCost;              // プレイコスト
        public bool m_isSkillReady;         // スキルが使えるかどうか
        public bool m_isSelect;             // 選択状態かどうか
        public bool m_isRender;             // 表示状態にするかどうか
        public bool m_isSortie;             // 出撃中かどうか
        public bool m_isSortieReady;        // 出撃準備中（選択中）かどうか
        public eUNIT_TYPE m_UnitType;       // ユニットタイプ
        public string m_SkillName;          // 0,1,2,3でスキルを選ぶ場合、インデックスを入れる
        public int m_UnitHP;                // 表示用のHP
        public int m_UnitAtk;               // 表示用の攻撃力
        public int m_UnitLv;               // ユニットのレベル
        #endregion

        public CUIStoneData() : base()
        {
        }
        public override void Init()
        {
            base.Init();
            m_HPNow = 1.0f;
            m_SPNow = 0f;
            m_IllustName = string.Empty;
            m_eRarity = eRARITY.COMMON;
            m_PlayCost = 0;
            m_isSkillReady = false;
            m_isSelect = false;
            m_isRender = true;
            m_isSortie = false;
            m_isSortieReady = false;
            m_UnitType = eUNIT_TYPE.ATTACKER;
            m_SkillName = string.Empty;
            m_UnitHP = 0;
            m_UnitAtk = 0;
            m_UnitLv = 0;
        }
    }
    public class CPartyData : UnitBase
    {
        public float m_PartyLightIntensity; // パーティの光度
        public bool m_isView;                   // 画面に全体が映ってるかどうか
        public int[] m_BelongUnitNo;          // 属するキャラクターの番号
        public bool m_isLockOn;                 // ロックオンされているかどうか（みんなに影響を与える）
        public bool m_isSkillLockOn;                 // ロックオンされているかどうか（ゴリゴリ用）
        public bool m_isBoss;                   // ボスかどうか

        public CPartyData() : base() { }
        public override void Init()
        {
            base.Init();
            m_PartyLightIntensity = 1.0f;
            m_isView = false;
            m_isLockOn = false;
            m_isSkillLockOn = false;
            m_isBoss = false;

            // The array is created only on the first Init, which is reached from the
            // RenderDataBase constructor, and is reused afterwards. References to m_BelongUnitNo
            // therefore stay valid across resets while its four slots are overwritten with -99.
            if (m_BelongUnitNo == null)
            {
                m_BelongUnitNo = new int[4];
            }
            m_BelongUnitNo[0] = m_BelongUnitNo[1] = m_BelongUnitNo[2] = m_BelongUnitNo[3] = -99;
        }
    }

    public class CDestinationData : Object3DBase
    {
        public Vector3[] m_From2ToPos;
        public float m_Length;

        public CDestinationData() : base() { }
        public override void Init()
        {
            base.Init();
            m_Length = 1.0f;
        }
    }
    public class CMapGimmickData : UnitBase
    {
        public eMAP_GIMMICK m_eGimmickType;     // どのタイプか
        public eTEAMID m_HoldingTeam;           // 保持しているチーム
        public int m_OccupationCount;           // 占拠してるユニット数
        public bool m_Occupied;                 // 占拠状態か
        public bool m_bPlayerHolding;           // 自分が保持してるかどうか
        public bool m_bSealding;                // 調査してるかどうか

        public CMapGimmickData() : base() { }
        public override void Init()
        {
            base.Init();
            // Unlike the other Object3DBase records, this resets m_No to -1, so a gimmick's number
            // does not survive Init; CRenderData.ResetAllData calls this just before it clears the
            // gimmick dictionary.
            m_No = -1;
            m_eGimmickType = eMAP_GIMMICK.TOWER;
            m_HoldingTeam = eTEAMID.MAX;
            m_OccupationCount = 0;
            m_Occupied = false;
            m_bPlayerHolding = false;
            m_bSealding = false;
        }
    }

    /// <summary>
    /// CRenderData pools eleven of these under keys 0 to 10. Each Init sets m_isUse to false and
    /// drops m_cTowerController, so a reset record holds no controller reference.
    /// </summary>
    public class CTowerData : Object3DBase
    {
        public bool m_isUse;                // データを使用してよいかどうか
        public bool m_isHold;               // 誰かが持っているかどうか
        public eBELONGPARTY m_HoldingParty; // 誰が保有しているか
        public eTEAMID m_HoldingTeam;       // 誰が保有しているか
        public CTowerController m_cTowerController;
        public float m_BlueValue;           // 青になっている量
        
        public CTowerData() : base() { }
        public override void Init()
        {
            base.Init();
            m_isUse = false;
            m_isHold = false;
            m_HoldingParty = eBELONGPARTY.NONE;
            m_HoldingTeam = eTEAMID.MAX;
            m_cTowerController = null;
            m_BlueValue = 0.5f;
        }
    }

    public class CPortalData : RenderDataBase
    {
        public CPortalController m_BluePortalController;
        public CPortalController m_RedPortalController;
        public Vector3 m_BluePosition;
        public Vector3 m_RedPosition;

        /// <summary>
        /// Reports false while the blue controller is null, which is the state Init leaves it in,
        /// and otherwise passes on that controller's own Render value.
        /// </summary>
        public bool BluePortalRender
        {
            get
            {
                if (m_BluePortalController != null)
                {
                    return m_BluePortalController.Render;
                }
                return false;
            }
        }
        /// <summary>
        /// Uses the same rule as BluePortalRender, applied to the red controller.
        /// </summary>
        public bool RedPortalRender
        {
            get
            {
                if (m_RedPortalController != null)
                {
                    return m_RedPortalController.Render;
                }
                return false;
            }
        }
        public CPortalData() : base() { }
        public override void Init()
        {
            base.Init();
            m_BluePortalController = null;
            m_RedPortalController = null;
            m_BluePosition = Vector3.zero;
            m_RedPosition = Vector3.zero;
        }
    }

    public class CCameraData : RenderDataBase
    {
        public Quaternion m_TransRotation;
        public Vector3 m_CameraEv;
        public Vector3 m_CameraCv;
        public float m_HAngle;
        public float m_WAngle;
        public Vector3 m_MoveCameraIn;
        public Vector3 m_MoveCameraOut;

        public CCameraData() : base() { }
        public override void Init()
        {
            base.Init();
            m_TransRotation = Quaternion.identity;
            m_CameraEv = Vector3.zero;
            m_CameraCv = Vector3.zero;
            m_HAngle = 0.0f;
            m_WAngle = 0.0f;
            m_MoveCameraIn = Vector3.zero;
            m_MoveCameraOut = Vector3.zero;
        }
    }

    public class CCostData : RenderDataBase
    {
        public int m_CostNum;
        public float m_CostNowTime;

        public CCostData() : base() { }
        public override void Init()
        {
            base.Init();
            m_CostNum = 0;
            m_CostNowTime = 0.0f;
        }
    }

    public class CVictoryGuageData : RenderDataBase
    {
        public float m_BlueNow;
        public float m_RedNow;
        public int m_BluePoint;
        public int m_RedPoint;
        public float m_BossHP;
        public string m_BossIconName;
        public int m_LeftTargetNum;
        public int m_MaxTargetNum;
        public string m_ConditionText;

        public CVictoryGuageData() : base() { }
        public override void Init()
        {
            base.Init();
            m_BlueNow = 0.0f;
            m_RedNow = 0.0f;
            m_BluePoint = 0;
            m_RedPoint = 0;
            m_BossHP = 1.0f;
            m_BossIconName = string.Empty;
            m_LeftTargetNum = 1;
            m_MaxTargetNum = 1;
            m_ConditionText = string.Empty;
        }
    }

    public class CGameParamater : RenderDataBase
    {
        public float m_GameTimeNow;
        public int m_GameTimeCount;
        public bool m_isChainOK;

        public CGameParamater() : base() { }
        public override void Init()
        {
            base.Init();
            m_GameTimeNow = 1.0f;
            m_GameTimeCount = 0;
            m_isChainOK = false;
        }
    }
    /// <summary>
    /// CRenderData keeps one record per party slot, indexed the same way as PartyData; after Init a
    /// slot holds a user id of -1 and "None" for its names and icon.
    /// </summary>
    public class CPartyStatusData : RenderDataBase
    {
        public int m_PartyId;           // プレイヤー固有のID
        public int m_UserId;            // プレイヤーのユーザーID
        public string m_UserName;       // プレイヤーの名前
        public string m_SecondName;     // 第２言語（たとえば英語）で表示するプレイヤー名
        public string m_IconName;       // プレイヤーのアイコン名
        public int m_GodLevel;          // 祠のレベル
        public int m_BattlePt;          // 戦闘スコア
        public int m_CapturePt;         // 拠点点領スコア
        public int m_SkillPt;           // スキル使用スコア
        public int m_OtherPt;           // その他スコア
        public int m_TotalPoint;        // 合計スコア
        public int m_LastBPGetTime;     // 最後に獲得したバトルポイントの時間

        public eBELONGPARTY m_eBelongParty; // パーティの属性
        public eTEAMID m_eTeam;             // チーム
        public ePARTYCATEGORY m_ePartyCategory;

        public bool m_IconAura;

        public CPartyStatusData() : base() { }
        public override void Init()
        {
            base.Init();
            m_UserId = -1;
            m_UserName = "None";
            m_SecondName = "None";
            m_IconName = "None";
            m_GodLevel = 1;
            m_BattlePt = 0;
            m_CapturePt = 0;
            m_SkillPt = 0;
            m_OtherPt = 0;
            m_TotalPoint = 0;
            m_LastBPGetTime = 0;
            m_IconAura = false;

            m_eBelongParty = eBELONGPARTY.UNKNOWN;
            m_eTeam = eTEAMID.NULL_TEAM;
            m_ePartyCategory = ePARTYCATEGORY.NONE;
        }

        /// <summary>
        /// Overwrites all four score parts and recomputes m_TotalPoint from them, so the total
        /// matches the parts set in this call; for example, SetPointData(10, 20, 5, 0) stores 35.
        /// Writing a part field directly does not update the total.
        /// </summary>
        public void SetPointData(int battlePt, int capturePt, int skillPt, int otherPt)
        {
            m_BattlePt = battlePt;
            m_CapturePt = capturePt;
            m_SkillPt = skillPt;
            m_OtherPt = otherPt;
            m_TotalPoint = m_BattlePt + m_CapturePt + m_SkillPt + m_OtherPt;
        }
    }
    /// <summary>
    /// The single record behind CRenderData.SkillExplanationData; Init hides it by clearing
    /// m_isView and blanks every text field except the sprite name, which becomes "None".
    /// </summary>
    public class CSkillExplanationData : RenderDataBase
    {
        public string m_Name;
        public string m_Type;
        public string m_Invocation;
        public string m_Explanation;
        public string m_SkillIconSpriteName;
        public bool m_isView;

        public CSkillExplanationData() : base()
        {
        }
        public override void Init()
        {
            base.Init();
            m_Name = string.Empty;
            m_Type = string.Empty;
            m_Invocation = string.Empty;
            m_Explanation = string.Empty;
            m_SkillIconSpriteName = "None";
            m_isView = false;
        }
    }
}
