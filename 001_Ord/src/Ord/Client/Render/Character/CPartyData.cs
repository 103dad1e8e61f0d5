/*
 * Keeps one party's marker object on the battlefield in step with render data sent from elsewhere.
 * UpdatePartyData copies position, heading, light strength, view flag and lock-on state from a
 * data object. It also recolours the centre-point sprite when the party's side changes. While
 * CRenderManager reports battle mode, Update fades a shared alpha value in or out, and LateUpdate
 * sends the party's position and light intensity to the fog-of-war light for player and friend
 * parties. ResetData restores the defaults that Awake sets, so a pooled object can be reused.
 */
using UnityEngine;
using System;
using Ord.Common;
using Ord.Client.Render.Data.RenderClass;

namespace Ord.Client.Render.Character
{
    public class CPartyData : MonoBehaviour
    {
        Transform m_Trans;

        int m_PartyNo = 0;

        Vector3 m_PartyWorldPosition = Vector3.zero;
        Vector3 m_PartyRotation = Vector3.zero;
        bool m_isView = false;

        float m_PartyDegAngle = 0f;

        float m_LightIntensity = 1f;
        float m_PartyAlpha = 0f;
        float m_PartyAlphaSpeed = 0.2f;

        bool m_isLockOn = false;

        eBELONGPARTY m_eBelongParty = eBELONGPARTY.UNKNOWN;
        Color m_FloorColor = CRenderDef.UnitSpriteDefaultColor;

        [SerializeField]
        tk2dSprite m_spPartyCircle;

        [SerializeField]
        tk2dSprite m_spUnitArea;

        [SerializeField]
        Color m_PlayerAreaColor;

        [SerializeField]
        Color m_FriendAreaColor;

        [SerializeField]
        Color m_EnemyAreaColor;

        [SerializeField]
        tk2dSprite m_spPartyPoint;

        /// <summary>
        /// Four slots are allocated in Awake.
        /// </summary>
        bool[] m_RankInfo;

        float m_UpdateColorTime = 0.3f;

        public Transform Trans
        {
            get { return this.m_Trans; }
        }

        public int	PartyNo
        {
            get { return this.m_PartyNo; }
            set { this.m_PartyNo = value; }
        }

        public float PartyAlpha
        {
            get { return this.m_PartyAlpha; }
        }

        public eBELONGPARTY BelongParty
        {
            get { return this.m_eBelongParty; }
        }
        public Color FloorColor
        {
            get { return this.m_FloorColor; }
        }

        public bool LockOn
        {
            get { return this.m_isLockOn; }
        }

        public bool NoRenderPartyCircle
        {
            set
            {
            }
        }

        public bool NoRenderUnitArea
        {
            set
            {
            }
        }

        // Use this for initialization
        void Awake()
        {
            // A random value between 0.2 and 1.0 is drawn once per instance.
            this.m_UpdateColorTime = UnityEngine.Random.Range(0.2f, 1.0f);
            this.m_RankInfo = new bool[4];
            this.ResetData();
        }

        public void ResetData()
        {
            // The cached transform is refreshed here, so Trans is null until Awake has run.
            this.m_Trans = transform;

            this.m_isView = false;
            this.m_PartyWorldPosition = Vector3.zero;
            this.m_PartyRotation = Vector3.zero;
            this.m_PartyDegAngle = 0f;

            this.m_LightIntensity = 1f;
            this.m_PartyAlpha = 0f;
            this.m_PartyAlphaSpeed = 0.2f;

            this.m_eBelongParty = eBELONGPARTY.UNKNOWN;
            this.m_FloorColor = CRenderDef.UnitSpriteDefaultColor;

            this.m_isLockOn = false;
        }

        // Use this for initialization
        void  Start()
        {
	
        }
	
        // Update is called once per frame
        void  Update()
        {
            if (!CRenderManager.isBattleMode)
            {
                // 戦闘モード以外は更新止める
                return;
            }

            this.UpdateAlphaParam();

        }
	
        void LateUpdate()
        {
            if (!CRenderManager.isBattleMode)
            {
                // 戦闘モード以外は更新止める
                return;
            }
            // Only player and friend parties light the fog, keyed by party number. Enemy parties
            // add no light.
            if (CRenderManager.FoW != null)
            {
                switch (this.m_eBelongParty)
                {
                case eBELONGPARTY.PLAYER:
                case eBELONGPARTY.FRIEND:
                    CRenderManager.FoW.SetLightingFogPosition( this.m_PartyNo, this.m_PartyWorldPosition, this.m_LightIntensity);

                    break;

                case eBELONGPARTY.ENEMY:

                    break;
                }

            }
        }
	
        public void UpdatePartyData( Ord.Client.Render.Data.RenderClass.CPartyData data, bool[] unitRank = null)
        {
            // position, light and angle are overwritten on every call, whatever the view flag
            // says.
            this.m_PartyWorldPosition = data.m_WorldPosition;

            this.m_LightIntensity = data.m_PartyLightIntensity;
            this.m_PartyDegAngle = data.m_DegAngle;

            // 所属変更
            if (this.m_eBelongParty != data.m_eBelongParty)
            {
                this.m_eBelongParty = data.m_eBelongParty;

                if (CRenderManager.FoW != null)
                {
                    if (CRenderManager.FoW.FowLight.isCheckUseNo(this.m_PartyNo))
                    {
                        CRenderManager.FoW.FowLight.DeletePositionData(this.m_PartyNo);
                    }
                }
                // The point colour follows the team, not the party's side. A team value other than
                // WEST or EAST keeps the previous colour.
                switch (data.m_eBelongTeam)
                {
                case eTEAMID.WEST_TEAM:		// 味方
                    // 戦場モード同チーム
                    this.m_spPartyPoint.color = this.m_FriendAreaColor;
                    break;

                case eTEAMID.EAST_TEAM:		// 敵
                    // 戦場モード違うチーム
                    this.m_spPartyPoint.color = this.m_EnemyAreaColor;
                    break;
                }
            }

            this.m_isView = data.m_isView;
            // This method only ever activates the object. Deactivation waits for UpdateAlphaParam
            // to finish fading out, so the marker fades before it disappears.
            if (this.m_isView)
            {
                this.gameObject.SetActive(this.m_isView);
            }

            this.SetLockOn(data.m_isLockOn);


            this.m_Trans.localPosition = this.m_PartyWorldPosition;
            // Only yaw is applied. The x and z of m_PartyRotation stay at zero.
            this.m_PartyRotation.y = this.m_PartyDegAngle;
            this.m_Trans.localEulerAngles = this.m_PartyRotation;

            // The centre-point sprite is shown or hidden on every update to follow the global
            // render setting.
            this.m_spPartyPoint.gameObject.SetActive(CRenderSetting.Instance.DispPartyCenterPos);
        }

        /// <summary>
        /// Alpha moves by 0.2 per battle-mode frame. Fading in, the value can pass 1 and is clamped
        /// on the next frame. Fading out, the object is only deactivated once alpha drops below 0,
        /// so a full fade from 1 takes about six frames.
        /// </summary>
        void UpdateAlphaParam()
        {
            if (this.m_isView)
            {
                if (this.m_PartyAlpha >= 1f)
                {
                    this.m_PartyAlpha = 1f;
                }
                else
                {
                    this.m_PartyAlpha += this.m_PartyAlphaSpeed;
                }
            }
            else
            {
                if (this.m_PartyAlpha < 0f)
                {
                    this.m_PartyAlpha = 0f;
                    this.gameObject.SetActive(this.m_isView);
                }
                else
                {
                    this.m_PartyAlpha -= this.m_PartyAlphaSpeed;
                }
            }
        }

        void SetLockOn(bool isLockOn)
        {
            if (this.m_isLockOn == isLockOn)
            {
                return;
            }
            this.m_isLockOn = isLockOn;
        }
    }
}
