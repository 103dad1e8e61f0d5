/*
 * Places and toggles the world-space 2D overlays of a battle field: party HP bars, names, mana
 * values, emotion and gimmick icons, status icons, capture gauges, damage numbers, stamps, ace
 * crowns, the boss position icon and the lock-on arrows. Awake builds a fixed set of overlay
 * objects per party or character slot from prefabs, and GameStartSetting builds one gauge per map
 * gimmick; callers then drive them by slot index or gimmick key. Per-party overlays are placed at
 * the slot's world position from CRenderData and turned to the camera rotation. Most public calls
 * return early when rendering is off or the matching CRenderSetting switch is set, and cached
 * visibility flags avoid redundant SetActive calls.
 */
#define DEBUG_RENDER
					using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Ord.Common;
using Ord.Common.Packet;
using Ord.Common.Enum;
using Ord.Client.Render.UI;
using Ord.Client.Render.Data;
using Ord.Client.Render.Data.RenderClass;
using PathologicalGames;
using Ord.Client.Render.Effect;
using Ord.Client.Common;
using System;

namespace Ord.Client.Render.UI {
    public class CBattleField2DObjectsManager : MonoBehaviour {
        Transform m_Trans;

        public GameObject m_GimmickInfo;
        public GameObject m_PartyHpBar;
        public GameObject m_AbnormalStatusIcon;
        public GameObject m_goBattlePoint;
        Queue<GameObject> m_BattlePointReadyQueue;
        /// <summary>
        /// Half-width of the random x/z scatter applied to damage numbers; see
        /// CreateDamageValueParty.
        /// </summary>
        public float DamagePos = 1.0f;
        [SerializeField]
        private float m_BattlePointPopTime = 0.2f;
        private float m_BattlePointPopTimeNow;

        public GameObject m_goDamageValueLabel;
        Transform m_StampTrans;

        public GameObject m_tmpPartynameObject;
        public GameObject m_tmpPartyEmotionIconObject;
        public GameObject m_tmpSortieManaValue;
        public GameObject m_tmpGimmickIcon;

        /// <summary>
        /// Per-party arrays are indexed by party slot and sized to CRenderData.PartyData.Length in
        /// Awake; the status icon array is indexed by unit and sized to CharacterData.Length
        /// instead.
        /// </summary>
        lCPartyHpBar[] m_cPartyHpBar;
        lCPartyName[] m_cPartyName;
        /// <summary>
        /// Capture gauges keyed by the same gimmick number as CRenderData.MapGimmickData; it stays
        /// empty until GameStartSetting rebuilds it.
        /// </summary>
        Dictionary<int, lGimmickInfo> m_dicGimmickGuage;
        lCAbnormalStatusIcon[] m_cAbnormalStatusIcon;
        lCGimmickIcon[] m_cGimmickIcon;
        lCManaValue[] m_cManaValue;

        Transform m_WestAceCrownTrans; //エースクラウンの移動用のTransform
        Transform m_EastAceCrownTrans;
        Transform m_tBossPositionIcon;

        GameObject m_FieldObjectPool;
        lCPartyEmotionIcon[] m_cEmotionIcon;

        GameObject m_goPlayerAttackArrow;
        GameObject m_goEnemyAttackArrow;

        /// <summary>
        /// Master switch: false until the end of Awake and while NoRender is set; most public
        /// setters return early while it is false.
        /// </summary>
        bool m_isRender;
        /// <summary>
        /// Setting true while rendering, or false while not, flips m_isRender, toggles this
        /// GameObject and runs ResetData; repeating the current state does nothing. m_isRender is
        /// updated before ResetData runs, so when switching off, the ResetData steps that check it
        /// return early.
        /// </summary>
        public bool NoRender { set { if( m_isRender == value ) { m_isRender = !value;
                        this.gameObject.SetActive( m_isRender );
                        ResetData();
                    }
                }
            }

        /// <summary>
        /// Each No* setter only toggles a container object; the FindChild lookups run on every set
        /// and rely on the child names used under 2DObject.
        /// </summary>
        public bool NoStamp { set { m_StampTrans.gameObject.SetActive( !value ); } }
        public bool NoFieldStatusIcon { set { m_Trans.FindChild( "AbnormalStatusIcon" ).gameObject.SetActive( !value ); } }

        public bool NoPartyHpBar { set { m_Trans.FindChild( "PartyHpBar" ).gameObject.SetActive( !value ); } }
        public bool NoPartyName { set { m_Trans.FindChild( "PartyName" ).gameObject.SetActive( !value ); } }
        /// <summary>
        /// Both crowns are toggled together, regardless of which one belongs to the player.
        /// </summary>
        public bool NoAceCrown { set {
                m_EastAceCrownTrans.gameObject.SetActive( !value );
                m_WestAceCrownTrans.gameObject.SetActive( !value );
            }
        }
        public bool NoCaptureGuage { set { m_Trans.FindChild( "GimmickInfo" ).gameObject.SetActive( !value ); } }

        /// <summary>
        /// Reused scratch vector for the party name scale; only x and y are ever overwritten, so z
        /// stays 1.
        /// </summary>
        Vector3 m_PartyNameScale = Vector3.one;

        void Awake() {
            // All later lookups are relative to the child named 2DObject, whose named children
            // (PartyHpBar, PartyName, EmotionIcon and so on) hold the instantiated overlays.
            m_Trans = this.transform.FindChild( "2DObject" ).transform;

            m_FieldObjectPool = m_Trans.FindChild( "CommonFieldObjectPool" ).gameObject;

            // Each loop instantiates one inactive, index-named overlay per slot and wraps its
            // transform and components in a holder; the cached isRender starts false to match the
            // inactive object, so the first request to show it is not skipped.
            m_cPartyHpBar = new lCPartyHpBar[CRenderData.PartyData.Length];
            for ( int i = 0; i < CRenderData.PartyData.Length; i++ ) {
                GameObject l_PartyHpBar = Instantiate( m_PartyHpBar ) as GameObject;
                l_PartyHpBar.transform.parent = m_Trans.FindChild("PartyHpBar").transform;
                l_PartyHpBar.SetActive( false );
                l_PartyHpBar.name = "PartyHpBar_" + i.ToString();

                lCPartyHpBar l_cPartyHpBar = new lCPartyHpBar();
                l_cPartyHpBar.gameObj = l_PartyHpBar;
                l_cPartyHpBar.trans = l_PartyHpBar.transform;
                l_cPartyHpBar.cPartyHpBar = l_PartyHpBar.GetComponent<CPartyHpBar>();
                l_cPartyHpBar.isRender = false;
                // Cached values start at zero, NONE and NULL_TEAM, so a first SetPartyHPBar call
                // that passes exactly these values does not push them to CPartyHpBar.
                l_cPartyHpBar.hpValue = 0.0f;
                l_cPartyHpBar.belongParty = eBELONGPARTY.NONE;
                l_cPartyHpBar.teamID = eTEAMID.NULL_TEAM;
                l_cPartyHpBar.isBoss = false;
                m_cPartyHpBar[i] = l_cPartyHpBar;
            }

            m_cPartyName = new lCPartyName[CRenderData.PartyData.Length];
            for ( int i = 0; i < CRenderData.PartyData.Length; i++ ) {
                GameObject l_Partyname = Instantiate( m_tmpPartynameObject ) as GameObject;
                l_Partyname.transform.parent = m_Trans.FindChild("PartyName").transform;
                l_Partyname.SetActive( false );
                l_Partyname.name = "PartyName_" + i.ToString();

                lCPartyName l_cPartyName = new lCPartyName();
                l_cPartyName.gameObj = l_Partyname;
                l_cPartyName.trans = l_Partyname.transform;
                l_cPartyName.label = l_cPartyName.trans.FindChild( "Label" ).GetComponent<UILabel>();
                l_cPartyName.isRender = false;
                m_cPartyName[i] = l_cPartyName;
            }

            // Status icons are per character unit, not per party, so this array can differ in
            // length from the others.
            m_cAbnormalStatusIcon = new lCAbnormalStatusIcon[CRenderData.CharacterData.Length];
            for ( int i = 0; i < CRenderData.CharacterData.Length; i++ ) {
                GameObject l_BattleIcon = Instantiate( m_AbnormalStatusIcon ) as GameObject;
                l_BattleIcon.transform.parent = m_Trans.FindChild("AbnormalStatusIcon").transform;
                l_BattleIcon.SetActive( false );
                l_BattleIcon.name = "AbnormalStatusIcon" + i.ToString();

                lCAbnormalStatusIcon l_cBattleIcon = new lCAbnormalStatusIcon();
                l_cBattleIcon.gameObj = l_BattleIcon;
                l_cBattleIcon.trans = l_BattleIcon.transform;
                l_cBattleIcon.cAbnormalStatusIcon = l_BattleIcon.transform.FindChild( "StatusIcon" ).GetComponent<CAbnormalStatusIcon>();
                m_cAbnormalStatusIcon[i] = l_cBattleIcon;
            }
            // Gauges depend on map gimmick data, so only the empty dictionary is made here;
            // GameStartSetting fills it.
            m_dicGimmickGuage = new Dictionary<int, lGimmickInfo>();
            m_cEmotionIcon = new lCPartyEmotionIcon[CRenderData.PartyData.Length];
            for ( int i = 0; i < CRenderData.PartyData.Length; i++ ) {
                GameObject l_EmotionIcon = Instantiate( m_tmpPartyEmotionIconObject ) as GameObject;
                l_EmotionIcon.transform.parent = m_Trans.FindChild("EmotionIcon").transform;
                l_EmotionIcon.SetActive( false );
                l_EmotionIcon.name = "PartyEmotion_" + i.ToString();

                lCPartyEmotionIcon l_cEmotionIcon = new lCPartyEmotionIcon();
                l_cEmotionIcon.gameObj = l_EmotionIcon;
                l_cEmotionIcon.trans = l_EmotionIcon.transform;
                l_cEmotionIcon.spIcon = l_cEmotionIcon.trans.FindChild( "Icon" ).GetComponent<UISprite>();
                l_cEmotionIcon.isRender = false;
                l_cEmotionIcon.cSetPartyPos = l_cEmotionIcon.gameObj.GetComponent<CSetPartyPos>();
                m_cEmotionIcon[i] = l_cEmotionIcon;
            }

            m_cGimmickIcon = new lCGimmickIcon[CRenderData.PartyData.Length];
            for ( int i = 0; i < CRenderData.PartyData.Length; i++ ) {
                GameObject l_GimmickIcon = Instantiate( m_tmpGimmickIcon ) as GameObject;
                l_GimmickIcon.transform.parent = m_Trans.FindChild("GimmickIcon").transform;
                l_GimmickIcon.SetActive( false );
                l_GimmickIcon.name = "GimmickIcon" + i.ToString();

                lCGimmickIcon l_cGimmickIcon = new lCGimmickIcon();
                l_cGimmickIcon.gameObj = l_GimmickIcon;
                l_cGimmickIcon.trans = l_GimmickIcon.transform;
                l_cGimmickIcon.sprite = l_cGimmickIcon.trans.FindChild( "Sprite" ).GetComponent<UISprite>();
                l_cGimmickIcon.isRender = false;
                m_cGimmickIcon[i] = l_cGimmickIcon;
            }

            m_cManaValue = new lCManaValue[CRenderData.PartyData.Length];
            for ( int i = 0; i < CRenderData.PartyData.Length; i++ ) {
                GameObject obj = Instantiate( m_tmpSortieManaValue ) as GameObject;
                obj.transform.parent = m_Trans.FindChild("SortieManaValue").transform;
                obj.SetActive( false );
                obj.name = "SortieMana_" + i.ToString();

                lCManaValue l_cManaValue = new lCManaValue();
                l_cManaValue.gameObj = obj;
                l_cManaValue.trans = obj.transform;
                l_cManaValue.label = l_cManaValue.trans.FindChild( "Label" ).GetComponent<UILabel>();
                l_cManaValue.Atklabel = l_cManaValue.trans.FindChild( "AtkLabel" ).GetComponent<UILabel>();
                l_cManaValue.ManaLabelTrans = l_cManaValue.trans.FindChild( "Label" );
                l_cManaValue.isRender = false;
                m_cManaValue[i] = l_cManaValue;
            }

            m_StampTrans = m_Trans.FindChild( "Stamp" ).transform;

            m_WestAceCrownTrans    = m_Trans.FindChild( "AceCrown/FriendCrown" ).transform;
            m_EastAceCrownTrans    = m_Trans.FindChild( "AceCrown/EnemyCrown" ).transform;

            m_tBossPositionIcon    = m_Trans.FindChild( "PartyPosIcon/BossPosIcon" ).transform;

            m_BattlePointReadyQueue = new Queue<GameObject>();

            m_goPlayerAttackArrow = m_Trans.FindChild( "AttackArrow/MyPlayerPosition" ).gameObject;
            m_goEnemyAttackArrow = m_Trans.FindChild( "AttackArrow/EnemyPosition" ).gameObject;

            // ResetData runs while m_isRender is still false, so its SetGimmickIcon and
            // SetAceCrownRender calls return early here; the arrows are still hidden because
            // SetAttackTargetArrow has no guard.
            ResetData();
            m_isRender = true;
        }

        /// <summary>
        /// Hides the per-party HP bars, names and status icons, resets gauges and the boss icon,
        /// hides the arrows and clears the battle point queue; emotion icons and mana values are
        /// not touched here. The gameObj null checks skip slots whose object is gone.
        /// </summary>
        public void ResetData() {
            for ( int i = 0; i < CRenderData.PartyData.Length; i++ ) {
                SetGimmickIcon( i, "None", false );
            }

            // Gauges are reset and hidden but kept; only SetGimmickGuageNo destroys them.
            foreach ( lGimmickInfo l_Guage in m_dicGimmickGuage.Values ) {
                if ( l_Guage.gameObj != null ) {
                    l_Guage.cGimmickStatus.ResetData();
                    l_Guage.cGimmickGuage.isRender = false;
                }
            }

            foreach ( lCPartyHpBar each_hpbar in m_cPartyHpBar ) {
                if ( each_hpbar.gameObj != null ) {
                    each_hpbar.isRender = false;
                    each_hpbar.gameObj.SetActive( false );
                }
            }

            foreach ( lCPartyName each_name in m_cPartyName ) {
                if ( each_name.gameObj != null ) {
                    each_name.gameObj.SetActive( false );
                    each_name.isRender = false;
                }
            }

            foreach ( lCAbnormalStatusIcon each_icon in m_cAbnormalStatusIcon ) {
                if ( each_icon.gameObj != null ) {
                    each_icon.gameObj.SetActive( false );
                }
            }
            if( m_tBossPositionIcon != null ) {
                m_tBossPositionIcon.gameObject.SetActive( false );
            }

            SetAceCrownRender( false, false, eTEAMID.NULL_TEAM );

            SetAttackTargetArrow( false );

            m_BattlePointReadyQueue.Clear();
        }
        /// <summary>
        /// Each frame the boss icon follows fog visibility, then the attack arrows follow the first
        /// locked-on party, or are hidden when no party is locked on.
        /// </summary>
        void Update() {
            UpdateBossPosIcon();

            UpdateBattlePointQueue();

            bool holdPlayerTurn;
            int partyNo;
            GetLockOnPT( out holdPlayerTurn,  out partyNo );
            
            SetAttackTargetArrow( holdPlayerTurn, partyNo );
        }

        /// <summary>
        /// Linear scan for the first party whose m_isLockOn is set. Example: flags false, true,
        /// true give rockOn true and rockOnNo 1. With no flag set the scan runs past the end and
        /// returns false and 99; SetAttackTargetArrow never indexes with 99 because it returns
        /// before reading the target when isRender is false.
        /// </summary>
        public void GetLockOnPT( out bool rockOn, out int rockOnNo ) {
            int i = 0;
            while( !CRenderData.PartyData[i].m_isLockOn ) {
                i++;
                if( i >= CRenderData.PartyData.Length ) { 
                    rockOn = false;
                    rockOnNo = 99; 
                    return; }
            }

            rockOn = CRenderData.PartyData[i].m_isLockOn;
            rockOnNo = i;
        }


        /// <summary>
        /// Call once map gimmick data is loaded, since the gauges are built from the MapGimmickData
        /// keys present at that moment.
        /// </summary>
        public void GameStartSetting() {
            SetGimmickGuageNo();
        }

        void UpdateBattlePointQueue() {
        }
        /// <summary>
        /// Destroys any gauges from a previous build, then instantiates one per MapGimmickData key,
        /// named by key and registered under it; later gimmick calls ignore keys missing from
        /// either dictionary.
        /// </summary>
        void SetGimmickGuageNo() {
            if( m_dicGimmickGuage.Count > 0  ) {
                foreach( lGimmickInfo l_Guage in m_dicGimmickGuage.Values ) {
                    Destroy( l_Guage.gameObj );
                }
            }
            m_dicGimmickGuage.Clear();

            if( CRenderData.MapGimmickData.Count > 0 ) {
                foreach ( int key in CRenderData.MapGimmickData.Keys ) {
                    lGimmickInfo l_guage = new lGimmickInfo();
                    GameObject l_GimmickInfo = Instantiate( m_GimmickInfo ) as GameObject;
                    l_GimmickInfo.transform.parent = m_Trans.FindChild("GimmickInfo").transform;
                    l_GimmickInfo.name = "GimmickInfo_" + key.ToString();
                    l_guage.gameObj = l_GimmickInfo;
                    l_guage.cGimmickStatus = l_GimmickInfo.transform.FindChild( "Status" ).GetComponent<CGimmickStatus>();
                    l_guage.cGimmickGuage = l_GimmickInfo.transform.FindChild( "CaptureGuage" ).GetComponent<CCaptureGimmickGuage>();
                    
                    m_dicGimmickGuage.Add( key, l_guage );
                }
            }
            
        }

        /// <summary>
        /// Shortcut that pops the battle point telop at the player's party position.
        /// </summary>
        public void CreateBattlePointGet( eBATTLEPOINT_CATEGORY icon, int num ) {
            CreateBattlePointGet( CRenderData.PlayerPartyData.m_WorldPosition, icon, num );
        }

        /// <summary>
        /// Only forwards to the battle panel telop; nothing is spawned from this manager's pool.
        /// </summary>
        public void CreateBattlePointGet( Vector3 pos, eBATTLEPOINT_CATEGORY icon, int num ) {
            if( !m_isRender || CRenderSetting.Instance.NoFieldPointGet ) { return; }

            CRenderManager.UIBattlePanelManager.Telop.PlayGetBPTelop( pos, icon, num );
        }

        /// <summary>
        /// The name is repositioned, recolored by party category and rescaled on every call, even
        /// when hidden; only the active state is gated by the cached flag. scale sets x and y of
        /// the label, so 1.5 gives (1.5, 1.5, 1).
        /// </summary>
        public void SetPartyName( int partyNo, string partyName, bool isRender, float scale = 1.0f ) {
            if( !m_isRender || CRenderSetting.Instance.NoPartyName ) { return; }
            lCPartyName l_cPartyName = m_cPartyName[ partyNo ];
            l_cPartyName.trans.localRotation = CRenderData.CameraData.m_TransRotation;
            l_cPartyName.trans.localPosition = CRenderData.PartyData[partyNo].m_WorldPosition;

            if( l_cPartyName.isRender != isRender ) {
                l_cPartyName.gameObj.SetActive( isRender );
                l_cPartyName.isRender = isRender;
            }

            l_cPartyName.label.text = partyName;
            l_cPartyName.label.color = CRenderDef.GetPartyCategoryColor( CRenderData.PartyStatus[partyNo].m_ePartyCategory );
            m_PartyNameScale.x = m_PartyNameScale.y = scale;
            l_cPartyName.label.transform.localScale = m_PartyNameScale;
        }

        /// <summary>
        /// Toggles visibility only; position, text and color stay as last set by SetPartyName.
        /// </summary>
        public void SetPartyNameRender( int partyNo, bool isRender ) {
            if( !m_isRender || CRenderSetting.Instance.NoPartyName ) { return; }
            if( m_cPartyName[partyNo].isRender != isRender ) {
                m_cPartyName[partyNo].isRender = isRender;
                m_cPartyName[partyNo].gameObj.SetActive( isRender );
            }
        }
        
        /// <summary>
        /// Visibility changes are applied first so the update below sees the new state. While
        /// visible the bar follows the party every call; SetBelongData is pushed only when team,
        /// belonging or boss flag changed, and HpGuage with UnitNum only when value changed, so a
        /// new unitNum with an unchanged value is not sent. Target is refreshed on every call.
        /// </summary>
        public void SetPartyHPBar( int partyNo,float value, bool isRender,int unitNum = 4) {
            if( !m_isRender || CRenderSetting.Instance.NoHpGuage ) { return; }
            lCPartyHpBar l_cPartyHpBar = m_cPartyHpBar[ partyNo ];

            if( l_cPartyHpBar.isRender != isRender ) {
                l_cPartyHpBar.isRender = isRender;

                // The cached flag is updated even if the object is gone, so a later call with the
                // same state does not retry.
                if ( l_cPartyHpBar.gameObj != null ) {
                    l_cPartyHpBar.gameObj.SetActive( isRender );
                }
            }

            if( l_cPartyHpBar.isRender ) {
                l_cPartyHpBar.trans.localRotation = CRenderData.CameraData.m_TransRotation;

                CPartyData l_PartyData = CRenderData.PartyData[partyNo];
                CPartyStatusData l_PartyStatusData = CRenderData.PartyStatus[partyNo];
                l_cPartyHpBar.trans.localPosition = l_PartyData.m_WorldPosition;
                if( l_cPartyHpBar.belongParty != l_PartyStatusData.m_eBelongParty ||
                    l_cPartyHpBar.teamID != l_PartyStatusData.m_eTeam ||
                    l_cPartyHpBar.isBoss != l_PartyData.m_isBoss ) {

                    l_cPartyHpBar.isBoss = l_PartyData.m_isBoss;
                    l_cPartyHpBar.belongParty = l_PartyStatusData.m_eBelongParty;
                    l_cPartyHpBar.teamID = l_PartyStatusData.m_eTeam;
                    l_cPartyHpBar.cPartyHpBar.SetBelongData( l_cPartyHpBar.belongParty, l_cPartyHpBar.teamID, l_cPartyHpBar.isBoss );
                }
                if ( l_cPartyHpBar.hpValue != value ) {
                    l_cPartyHpBar.hpValue = value;
                    l_cPartyHpBar.cPartyHpBar.HpGuage = value;
                    l_cPartyHpBar.cPartyHpBar.UnitNum = unitNum;
                }

                l_cPartyHpBar.cPartyHpBar.Target = CRenderData.PartyData[partyNo].m_isSkillLockOn;
            }
        }
        /// <summary>
        /// Toggles visibility only; the bar keeps its last position and values until SetPartyHPBar
        /// runs again.
        /// </summary>
        public void SetPartyHPRender( int partyNo, bool isRender ) {
            if( !m_isRender || CRenderSetting.Instance.NoHpGuage ) { return; }
            if( m_cPartyHpBar[partyNo].isRender != isRender ) {
                m_cPartyHpBar[partyNo].isRender = isRender;
                m_cPartyHpBar[partyNo].gameObj.SetActive( isRender );
            }
        }

        /// <summary>
        /// Scatters the number on the ground plane: x and z each fall in the range from -DamagePos
        /// to DamagePos, y is not offset. With the default 1.0, a party at (10, 0, 5) gets its
        /// number somewhere in x 9 to 11 and z 4 to 6.
        /// </summary>
        public void CreateDamageValueParty( int partyNo, int value, eATTACK_CATEGORY attack, bool isSkill = false ) {
            if( !m_isRender || CRenderSetting.Instance.NoDamageValue ) { return; }
            Vector3 pos = new Vector3(
                UnityEngine.Random.Range( -DamagePos, DamagePos ),
                0.0f,
                UnityEngine.Random.Range( -DamagePos, DamagePos ) );
            CreateDamageValueLabel( CRenderData.PartyData[partyNo].m_WorldPosition + pos, value, attack, isSkill );

        }
        /// <summary>
        /// Gimmick numbers absent from MapGimmickData are ignored; otherwise the same scatter as
        /// for parties is used.
        /// </summary>
        public void CreateDamageValueGimmick( int gimmickNo, int value, eATTACK_CATEGORY attack, bool isSkill = false ) {
            if( !m_isRender || CRenderSetting.Instance.NoDamageValue ) { return; }
            if( !CRenderData.MapGimmickData.ContainsKey( gimmickNo ) ) { return; }
            Vector3 pos = new Vector3(
                UnityEngine.Random.Range( -DamagePos, DamagePos ),
                0.0f,
                UnityEngine.Random.Range( -DamagePos, DamagePos ) );
            CreateDamageValueLabel( CRenderData.MapGimmickData[gimmickNo].m_WorldPosition + pos, value, attack, isSkill );
        }

        /// <summary>
        /// The int overload only converts the value to text for the string overload.
        /// </summary>
        public void CreateDamageValueLabel( Vector3 pos, int value, eATTACK_CATEGORY attack,bool isSkill = false ) {
            CreateDamageValueLabel( pos, value.ToString(), attack, isSkill );
        }

        /// <summary>
        /// Takes a label from the shared field pool and registers it to return there on its own. It
        /// is parented to 2DObject so pos is local to that transform, while the rotation is set in
        /// world space to the camera rotation.
        /// </summary>
        public void CreateDamageValueLabel( Vector3 pos, string value, eATTACK_CATEGORY attack,bool isSkill = false ) {
            if( !m_isRender || CRenderSetting.Instance.NoDamageValue ) { return; }
            GameObject l_goDamageLabel = Spawn( m_goDamageValueLabel );
            DespawnRegistration( l_goDamageLabel );

            Transform l_trans = l_goDamageLabel.transform;
            l_trans.parent = m_Trans;
            l_trans.localPosition = pos;
            l_trans.rotation = CRenderData.CameraData.m_TransRotation;

            CDamageValueObject l_DamageValueObj = l_trans.GetComponent<CDamageValueObject>();
            l_DamageValueObj.SetLabelData( value, attack, isSkill );
        }

        /// <summary>
        /// isRender is stored on the gauge even when false. When true, the gauge moves to the
        /// gimmick's position unless m_bSealding is set, in which case it stays where it was last
        /// placed, then receives the west and east values, occupation range and player-holding
        /// flag.
        /// </summary>
        public void UpdateGimmickGuage( int gimmickNo, float occupationRange, bool isRender, float westValue, float eastValue = 1.0f ) {
            if( !m_isRender || CRenderSetting.Instance.NoCaptureGuage ) { return; }
            if( !m_dicGimmickGuage.ContainsKey( gimmickNo ) || !CRenderData.MapGimmickData.ContainsKey( gimmickNo ) ) { return; }

            m_dicGimmickGuage[gimmickNo].cGimmickGuage.isRender = isRender;
            if( isRender ) {
                if( !CRenderData.MapGimmickData[gimmickNo].m_bSealding ) {
                    m_dicGimmickGuage[gimmickNo].gameObj.transform.localPosition = CRenderData.MapGimmickData[gimmickNo].m_WorldPosition;
                }
                m_dicGimmickGuage[gimmickNo].cGimmickGuage.SetData( westValue, eastValue, occupationRange, CRenderData.MapGimmickData[gimmickNo].m_bPlayerHolding );
            }
        }

        /// <summary>
        /// The remaining time is shown in the colors of the gimmick's owning team, read from
        /// MapGimmickData rather than passed in.
        /// </summary>
        public void UpdateGimmickTime( int gimmickNo, float time, bool isRender ) {
            if( !m_isRender || CRenderSetting.Instance.NoCaptureGuage ) { return; }
            if( !m_dicGimmickGuage.ContainsKey( gimmickNo ) || !CRenderData.MapGimmickData.ContainsKey( gimmickNo ) ) { return; }

            m_dicGimmickGuage[gimmickNo].cGimmickStatus.SetTime( time, CRenderData.MapGimmickData[gimmickNo].m_eBelongTeam );
            m_dicGimmickGuage[gimmickNo].cGimmickStatus.isTimeRender = isRender;

        }

        /// <summary>
        /// The telop plays on the gimmick's status object, so it appears only for gimmicks that
        /// have a gauge.
        /// </summary>
        public void PlayGimmickBPTelop( int gimmickNo, eBATTLEPOINT_CATEGORY eIcon, int point,string title, eTEAMID team = eTEAMID.NULL_TEAM ) {
            if( !m_isRender || CRenderSetting.Instance.NoCaptureGuage ) { return; }
            if( !m_dicGimmickGuage.ContainsKey( gimmickNo ) || !CRenderData.MapGimmickData.ContainsKey( gimmickNo ) ) { return; }

            m_dicGimmickGuage[gimmickNo].cGimmickStatus.PlayBPTelop( eIcon, point, title, team );
        }

        /// <summary>
        /// Strength is drawn for the gimmick's owning team; with the defaults a call hides the
        /// strength display and sets strength 1.
        /// </summary>
        public void SetGimmickStrength( int gimmickNo,int strength = 1 ,bool isRender = false ) {
            if( !m_isRender || CRenderSetting.Instance.NoCaptureGuage ) { return; }
            if( !m_dicGimmickGuage.ContainsKey( gimmickNo ) || !CRenderData.MapGimmickData.ContainsKey( gimmickNo ) ) { return; }

            m_dicGimmickGuage[gimmickNo].cGimmickStatus.isStrengthRender = isRender;
            m_dicGimmickGuage[gimmickNo].cGimmickStatus.SetGimmickStrength( strength, CRenderData.MapGimmickData[gimmickNo].m_eBelongTeam );
        }

        /// <summary>
        /// The isRender argument is replaced by the fog status of partyNo, so visibility follows
        /// fog only; unitNo indexes the character-sized array while partyNo is used only for that
        /// fog lookup.
        /// </summary>
        public void UpdateStatusIcon( int unitNo, int partyNo, Vector3 pos, bool isRender ) {
            if( !m_isRender || CRenderSetting.Instance.NoFieldStatusIcon ) { return; }

            isRender = CRenderManager.GetFogStatus( partyNo );
            m_cAbnormalStatusIcon[unitNo].gameObj.SetActive( isRender );
            if( isRender ) {
                m_cAbnormalStatusIcon[unitNo].trans.localPosition = pos;
                m_cAbnormalStatusIcon[unitNo].trans.localRotation = CRenderData.CameraData.m_TransRotation;
            }
        }

        /// <summary>
        /// Adds the condition to the unit's icon component; visibility is left to UpdateStatusIcon.
        /// </summary>
        public void AddStatusIcon( int unitNo, eCONDITION_ICON icon ) {
            if( !m_isRender || CRenderSetting.Instance.NoFieldStatusIcon ) { return; }
            m_cAbnormalStatusIcon[unitNo].cAbnormalStatusIcon.AddStatusIcon( icon );
        }

        /// <summary>
        /// Stamp prefabs are looked up by name in FieldObjectPool: the enum value minus one,
        /// zero-padded to four digits, so an enum value of 3 gives UI_stamp_0002.
        /// </summary>
        public void CreateStampObject( eSTAMP_NAME stamp, Vector3 pos ) {
            if( !m_isRender || CRenderSetting.Instance.NoStamp ) { return; }
            int l_Stamp	= ( int )stamp;
            l_Stamp --;

            string l_StampName	= string.Format( "UI_stamp_{0:D4}" ,l_Stamp );
            GameObject l_goStampObject = Spawn( PoolManager.Pools["FieldObjectPool"].prefabs[l_StampName].gameObject );
            DespawnRegistration( l_goStampObject );

            Transform l_trans = l_goStampObject.transform;
            l_trans.parent = m_StampTrans;
            l_trans.localPosition = pos;
            l_trans.localRotation = Quaternion.identity;
            l_trans.localScale = Vector3.one;

            // Only the inner obj child faces the camera; the spawned root keeps identity rotation
            // and unit scale under the stamp container.
            l_trans.FindChild("obj").transform.localRotation = CRenderData.CameraData.m_TransRotation;
        }

        /// <summary>
        /// Runs without the render guard, so both crowns are moved even when hidden.
        /// SetAceCrownRender reads the east-side crown's position for its fog check, so calling
        /// this first keeps that check current.
        /// </summary>
        public void UpdateAceCrownParty( int westCrownPartyNo, int eastCrownPartyNo ) {
            m_WestAceCrownTrans.localRotation = CRenderData.CameraData.m_TransRotation;
            m_EastAceCrownTrans.localRotation = CRenderData.CameraData.m_TransRotation;
            m_WestAceCrownTrans.localPosition = CRenderData.PartyData[westCrownPartyNo].m_WorldPosition;
            m_EastAceCrownTrans.localPosition = CRenderData.PartyData[eastCrownPartyNo].m_WorldPosition;
        }

        /// <summary>
        /// isWestView and isEastView are mapped by the player's team from PlayerScoreData: on
        /// WEST_TEAM they drive FriendCrown and EnemyCrown directly, otherwise the two transforms
        /// are swapped. The west-side choice also sets the score board crown flag, and the east
        /// side is shown only if the fog check at its current position passes.
        /// </summary>
        public void SetAceCrownRender( bool isWestView, bool isEastView, eTEAMID playerTeam = eTEAMID.NULL_TEAM ) {
            if( !m_isRender || CRenderSetting.Instance.NoAceCrown ) { return; }
            // Both off: hide both without consulting team or fog; this is the path ResetData
            // takes.
            if( !isWestView && !isEastView ) {
                m_WestAceCrownTrans.gameObject.SetActive( isWestView );
                m_EastAceCrownTrans.gameObject.SetActive( isEastView );
            }
            else {
                Transform westTransform, eastTransform;
                if ( CRenderData.PlayerScoreData.m_eTeam == eTEAMID.WEST_TEAM ) {
                    westTransform = m_WestAceCrownTrans;
                    eastTransform = m_EastAceCrownTrans;
                }
                else {
                    westTransform = m_EastAceCrownTrans;
                    eastTransform = m_WestAceCrownTrans;
                }
                if ( westTransform != null && westTransform.gameObject != null ) {
                    westTransform.gameObject.SetActive( isWestView );
                    CRenderManager.UIBattlePanelManager.ScoreBoard.CrownRender = isWestView;
                }

                if ( isEastView ) {
                    isEastView = CRenderManager.FoW.FowArea.CheckFogStatus( eastTransform.localPosition );
                    if ( eastTransform != null && eastTransform.gameObject != null ) {
                        eastTransform.gameObject.SetActive( isEastView );
                    }
                }
                else {
                    if ( eastTransform != null && eastTransform.gameObject != null ) {
                        eastTransform.gameObject.SetActive( isEastView );
                    }
                }


            }
        }

        /// <summary>
        /// No render guard, so ResetData and Update can hide the arrows at any time. When shown,
        /// one arrow sits on the player's party and the other on targetPartyNo.
        /// </summary>
        public void SetAttackTargetArrow( bool isRender, int targetPartyNo = 0 ) {
            m_goPlayerAttackArrow.SetActive( isRender );
            m_goEnemyAttackArrow.SetActive( isRender );
            if( !isRender ) { return; }

            m_goPlayerAttackArrow.transform.localPosition = CRenderData.PlayerPartyData.m_WorldPosition;
            m_goEnemyAttackArrow.transform.localPosition = CRenderData.PartyData[targetPartyNo].m_WorldPosition;
        }

        /// <summary>
        /// Shows the icon only when a boss party exists and its position is visible through fog,
        /// re-placing it each frame; otherwise hides it.
        /// </summary>
        void UpdateBossPosIcon() {
            if ( m_tBossPositionIcon != null && m_tBossPositionIcon.gameObject != null ) {
                if ( CRenderData.BossPartyData != null ) {
                    if ( CRenderManager.GetFogStatusPos( CRenderData.BossPartyData.m_WorldPosition ) ) {
                        m_tBossPositionIcon.gameObject.SetActive( true );
                        m_tBossPositionIcon.localRotation = CRenderData.CameraData.m_TransRotation;
                        m_tBossPositionIcon.localPosition = CRenderData.BossPartyData.m_WorldPosition;
                    }
                    else {
                        m_tBossPositionIcon.gameObject.SetActive( false );
                    }
                }
                else {
                    m_tBossPositionIcon.gameObject.SetActive( false );
                }
            }
        }

        /// <summary>
        /// SetActive is called on every call because no cached flag is checked here. When shown,
        /// CSetPartyPos receives the party number and the sprite name comes from CRenderDef for the
        /// emotion.
        /// </summary>
        public void CreateEmotionIcon( int partyNo, eEMOTION icon, bool isRender ) {
            if( !m_isRender ) { return; }
            lCPartyEmotionIcon l_cEmotionIcon = m_cEmotionIcon[ partyNo ];
            l_cEmotionIcon.gameObj.SetActive( isRender );
            if( isRender ) {
                l_cEmotionIcon.trans.localRotation = CRenderData.CameraData.m_TransRotation;
                l_cEmotionIcon.trans.localPosition = CRenderData.PartyData[partyNo].m_WorldPosition;
                l_cEmotionIcon.cSetPartyPos.TargetPartyNo = partyNo;
                l_cEmotionIcon.spIcon.spriteName = CRenderDef.GetEmotionEnum2SpriteName( icon );
            }
        }

        /// <summary>
        /// 表示するギミックマーク
        /// </summary>
        public void SetGimmickIcon( int partyNo, string spriteName, bool isRender ) {
            // The sprite name is written even when hidden; ResetData uses this path with the name
            // None for every slot.
            if ( !m_isRender ) { return; }
            lCGimmickIcon l_cGimmick = m_cGimmickIcon[ partyNo ];
            if( l_cGimmick.isRender != isRender ) {
                l_cGimmick.gameObj.SetActive( isRender );
                l_cGimmick.isRender = isRender;
            }

            l_cGimmick.sprite.spriteName = spriteName;
            if( isRender ) {
                l_cGimmick.trans.localRotation = CRenderData.CameraData.m_TransRotation;
                l_cGimmick.trans.localPosition = CRenderData.PartyData[partyNo].m_WorldPosition;
            }
        }


        /// <summary>
        /// 戦略値・攻略値設定
        /// </summary>
        public void SetPartyManaValue( int partyNo, int value, int atkValue, bool isRender ) {
            // Gated by the party-name setting, not a separate one. Label offset: boss parties use
            // m_BossManaPos, the player's party m_PlayerManaPos, and every other party
            // m_OtherManaPos.
            if ( !m_isRender || CRenderSetting.Instance.NoPartyName ) { return; }
            lCManaValue l_cMana = m_cManaValue[ partyNo ];
            if( l_cMana.isRender != isRender ) {
                l_cMana.gameObj.SetActive( isRender );
                l_cMana.isRender = isRender;
            }

            if( isRender ) {
                l_cMana.trans.localRotation = CRenderData.CameraData.m_TransRotation;
                l_cMana.trans.localPosition = CRenderData.PartyData[partyNo].m_WorldPosition;
                if ( CRenderData.PartyData[partyNo].m_isBoss ) {
                    l_cMana.ManaLabelTrans.localPosition = CRenderParam.Instance.m_BossManaPos;
                }
                else {
                    switch ( CRenderData.PartyStatus[partyNo].m_eBelongParty ) {
                        case eBELONGPARTY.PLAYER: l_cMana.ManaLabelTrans.localPosition = CRenderParam.Instance.m_PlayerManaPos; break;
                        default: l_cMana.ManaLabelTrans.localPosition = CRenderParam.Instance.m_OtherManaPos; break;
                    }
                    
                }

                l_cMana.label.text = value.ToString();

                // The attack label shows only when DispAttackParam is on and atkValue is positive:
                // 0 or -5 hide it, while 12 shows the text 12.
                if ( CRenderSetting.Instance.DispAttackParam ) {
                    if ( atkValue <= 0 ) {
                        l_cMana.Atklabel.gameObject.SetActive( false );
                    }
                    else {
                        l_cMana.Atklabel.gameObject.SetActive( true );
                        l_cMana.Atklabel.text = atkValue.ToString();
                    }
                }
                else {
                    l_cMana.Atklabel.gameObject.SetActive( false );
                }

                l_cMana.label.color = CRenderDef.GetPartyCategoryColor( CRenderData.PartyStatus[partyNo].m_ePartyCategory );
            }
        }

        /// <summary>
        /// 戦略値・攻略値表示設定
        /// </summary>
        public void SetManaValueRender( int partyNo, bool isRender ) {
            // Toggles visibility only; text and position stay as last set by SetPartyManaValue.
            if ( !m_isRender || CRenderSetting.Instance.NoPartyName ) { return; }
            if ( m_cManaValue[ partyNo ].isRender != isRender ) {
                m_cManaValue[ partyNo ].isRender = isRender;
                m_cManaValue[ partyNo ].gameObj.SetActive( isRender );
            }
        }

        /// <summary>
        /// Spawned overlays come from the pool named FieldObjectPool via CPrefabLoader; pair each
        /// spawn with DespawnRegistration.
        /// </summary>
        public GameObject Spawn( GameObject spawnObj ) {
            return CPrefabLoader.Instance.Spawn( "FieldObjectPool", spawnObj );
        }

        /// <summary>
        /// The object must carry a CAutoPoolDespawner; pointing it at the common pool object and
        /// the name FieldObjectPool makes it return the instance to the same pool Spawn took it
        /// from.
        /// </summary>
        public void DespawnRegistration( GameObject despawnObj ) {
            CAutoPoolDespawner l_Despawner = despawnObj.GetComponent<CAutoPoolDespawner>();
            l_Despawner.m_TargetPoolObject = m_FieldObjectPool;	// プールの種類を決める
            l_Despawner.m_PoolName = "FieldObjectPool";			// プールの名前を決める
        }

        /// <summary>
        /// Common holder: the instance, its transform and a cached active flag that is compared
        /// before SetActive to skip redundant calls.
        /// </summary>
        private class l2DobjectBase {
            public GameObject gameObj;
            public Transform trans;
            public bool isRender;
        }

        /// <summary>
        /// Keeps the last values sent to CPartyHpBar so SetPartyHPBar re-sends them only when they
        /// change.
        /// </summary>
        private class lCPartyHpBar : l2DobjectBase {
            public CPartyHpBar cPartyHpBar;
            public float hpValue;
            public eBELONGPARTY belongParty;
            public eTEAMID teamID;
            public bool isBoss;
        }

        private class lCPartyName : l2DobjectBase {
            public UILabel label;
        }
        /// <summary>
        /// Holds the status display and capture gauge components of one gimmick's gauge object.
        /// </summary>
        private class lGimmickInfo : l2DobjectBase {
            public CGimmickStatus cGimmickStatus;
            public CCaptureGimmickGuage cGimmickGuage;
        }
        private class lCAbnormalStatusIcon : l2DobjectBase {
            public CAbnormalStatusIcon cAbnormalStatusIcon;
        }

        private class lCGimmickIcon : l2DobjectBase {
            public UISprite sprite;
        }

        /// <summary>
        /// ManaLabelTrans is the Label child's transform, moved per party type by
        /// SetPartyManaValue; Atklabel is shown or hidden independently.
        /// </summary>
        private class lCManaValue : l2DobjectBase {
            public UILabel label;
            public UILabel Atklabel;
            public Transform ManaLabelTrans;
        }


        /// <summary>
        /// Not derived from l2DobjectBase but has the same fields, plus the CSetPartyPos component
        /// that receives the party number.
        /// </summary>
        private class lCPartyEmotionIcon {
            public GameObject gameObj;
            public Transform  trans;
            public UISprite spIcon;
            public bool isRender;
            public CSetPartyPos cSetPartyPos;
        }
    }
}
