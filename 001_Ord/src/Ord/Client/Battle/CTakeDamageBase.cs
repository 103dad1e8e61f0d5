/*
 * Collects pending damage against bodies and then applies it in one batch. ReserveHPDamage queues
 * each hit as a CBodyDamage, which fixes the element and hit direction when it is created. The
 * same call credits battle points or attack counters to the attacking unit and its party.
 * Subclasses override ReserveNormalAttack to fill the queue and the shared effect-name list.
 * ApplyAttackDamage then passes every entry to its target's AccumulateDamage and empties the
 * queue, and ClearNormalDamage can drop queued entries before they are applied.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render.Effect;
using Ord.Client.Menu;

namespace Ord.Client.Battle {
    /// <summary>
    /// One queued hit on a body; a null attacker means damage with no attacking caster, which the
    /// log records as self.
    /// </summary>
    public class CBodyDamage {								/// 処理対象ダメージ情報
        public CBody		m_hTarget;								/// ダメージ対象のボディ
        public CBaseCaster	m_hAttacker;							/// 攻撃者
        public string		m_sAttackerVehicleName;					/// 攻撃者のビークル名
        public double	m_fDamage;								/// ダメージ
        public bool			m_bIsSkill;								/// スキル使用フラグ
        public bool			m_bIsPoison;							/// 毒攻撃フラグ
        public eELEMENT		m_eElement;								/// 属性
        public Vector3d		m_vDir;									/// 攻撃の方向

        /// <summary>
        /// Derives the element and direction from the attacker; this is the only constructor that
        /// sets the poison flag, since the other one leaves it false.
        /// </summary>
        public CBodyDamage( CBody hTarget, CBaseCaster hAttacker, double fDamage, bool bIsSkill, bool bIsPoison ) {
            m_hTarget			= hTarget;
            m_hAttacker			= hAttacker;
            m_fDamage			= fDamage;
            m_bIsSkill			= bIsSkill;
            m_bIsPoison			= bIsPoison;
            if ( hAttacker == null ) {
                m_sAttackerVehicleName	= string.Empty;
                m_eElement				= eELEMENT.NONE;
                // With no attacker the hit is treated as coming from the target's front, so the
                // direction is the reverse of its forward vector.
                m_vDir                  = new Vector3d( -m_hTarget.m_tTransform.forward );
            } else {
                m_sAttackerVehicleName	= hAttacker.Vehicle().name;        
                m_eElement				= m_hAttacker.AttackElement( m_bIsSkill );
                // The direction points from attacker to target on the horizontal plane and is
                // normalized, so its length does not depend on distance.
                m_vDir                  = CMath.NormalizeXZ( m_hTarget.m_vPositiond - m_hAttacker.m_vPositiond );
            }
            if ( hAttacker == null ) {
                CMapMan.AddLog( string.Format( "BD DM {0} {1} {2:0.000} {3:0.000}",
                                                hTarget.gameObject.name,
                                                "self", fDamage, bIsSkill ) );
            } else {
                CMapMan.AddLog( string.Format( "BD DM {0} {1} {2:0.000} {3:0.000}",
                                                hTarget.gameObject.name,
                                                hAttacker.gameObject.name, fDamage, bIsSkill ) );
            }
        }

        /// <summary>
        /// Takes the element and direction from the caller instead of deriving them; the poison
        /// flag keeps its default of false, and nothing is logged.
        /// </summary>
        public CBodyDamage( CBody           hTarget,
                            CBaseCaster     hAttacker,
                            double          fDamage,
                            bool            bIsSkill,
                            eELEMENT        eElement,
                            Vector3d        vDir ) {
            m_hTarget			    = hTarget;
            m_hAttacker			    = hAttacker;
            if ( hAttacker != null ) {
                m_sAttackerVehicleName  = hAttacker.Vehicle().name;
            } else {
                m_sAttackerVehicleName	= string.Empty;
            }
            m_fDamage			    = fDamage;
            m_bIsSkill			    = bIsSkill;
            m_eElement              = eElement;
            m_vDir                  = vDir;
        }
    }

    public class CTakeDamageBase {
        /// <summary>
        /// Maps a normal-attack effect set name to an alternative set; subclasses swap to the
        /// mapped name when the local player takes part, and names missing from the table are used
        /// unchanged.
        /// </summary>
        protected static Dictionary<string,string>  s_dtNormalAttack        = new Dictionary<string, string>() {
            {"efc_set_0001",    "efc_set_1001"},
            {"efc_set_0002",    "efc_set_1002"},
            {"efc_set_0003",    "efc_set_1003"},
            {"efc_set_0004",    "efc_set_1004"},
            {"efc_set_0005",    "efc_set_1005"}};
        protected CBaseActor                        m_cTargetActor;
        /// <summary>
        /// Pending hits, filled by ReserveHPDamage and emptied by ApplyAttackDamage, AllClear or
        /// ClearNormalDamage.
        /// </summary>
        protected List<CBodyDamage>                 m_InjuredBodyList   = new List<CBodyDamage>();
        /// <summary>
        /// Effect set names gathered while reserving normal attacks, one per queued hit; subclasses
        /// play one of them picked at random.
        /// </summary>
        protected List<string>                      m_lsEffectSetName   = new List<string>();

        public CTakeDamageBase( CBaseActor cTarget ) {
            AllClear();
            m_cTargetActor		    = cTarget;
        }

        public virtual void AllClear() {
            m_InjuredBodyList.Clear();
            m_lsEffectSetName.Clear();
        }

        /// <summary>
        /// Discards queued hits that have not been applied yet; when the queue is already empty it
        /// does nothing, which also leaves the effect names in place.
        /// </summary>
        public virtual void ClearNormalDamage() {
            if ( 0 < m_InjuredBodyList.Count ) {
                // スキル以外はダメージ付与しない
                if ( CGameParam.Instance.Battle.NoKnockbackBySkill ) {
                    // Walks backwards so that removing an entry does not shift entries still to be
                    // visited.
                    for ( int i = m_InjuredBodyList.Count-1 ; i >= 0 ; i-- ) {
                        if ( m_InjuredBodyList[i].m_bIsSkill == false ) {
                            m_InjuredBodyList.Remove( m_InjuredBodyList[i] );
                        }
                    }
                } else {
                    m_InjuredBodyList.Clear();
                }
                m_lsEffectSetName.Clear();
            }
        }

        /// <summary>
        /// Does nothing here; subclasses compute the normal-attack hits and queue them through
        /// ReserveHPDamage.
        /// </summary>
        public virtual void ReserveNormalAttack( CBaseActor cAttackerActor ) {
        }

        public void ReserveHPDamage( CBaseCaster cAttacker, CBody cTarget, double fDamage, bool bIsSkill, bool bIsPoison ) {
            // The hit is queued on every call, including self-damage and null attackers; the
            // bookkeeping below runs only for a unit attacking something other than itself.
            m_InjuredBodyList.Add( new CBodyDamage( cTarget, cAttacker, fDamage, bIsSkill, bIsPoison ) );

            if ( cAttacker != null
            &&   cAttacker.IsUnit()
            &&   cAttacker != cTarget ) {
                CUnitBase cAttackerUnit     = cAttacker as CUnitBase;

                if ( bIsSkill ) {
                    // スキル使用回数をインクリメント
                    if ( cAttackerUnit.ParentParty() != null ) {
                        // Skill damage adds the damage amount to the party's skill storage points,
                        // and only the local player passes the skill range center as the position.
                        cAttackerUnit.ParentParty().AddBP( eBATTLEPOINT_NAME.SKILL_STORAGE, cAttackerUnit.IsLocalPlayer() ? cAttackerUnit.GetSkillRangeCenter() : Vector3d.zero, fDamage );
                    }
                } else {
                    // 通常攻撃増加
                    cAttackerUnit.IncrementNormalAttack();

                    // 攻撃させられた時はダメージ受けた扱いで
                    if ( cTarget != null && cTarget.IsUnit() ) {
                        CUnitBase cDamagedUnit  = cTarget as CUnitBase;
                        cDamagedUnit.IncrementNormalDamaged();
                    }
                }
                // ギミックに対する攻撃
                if ( cTarget != null && cTarget.IsGimmick( eMAP_GIMMICK.PROXY_ULTIMATE ) && cAttackerUnit.ParentParty() != null ) {
                    cAttackerUnit.ParentParty().AddBP( eBATTLEPOINT_NAME.ORB_BUSTER, cAttackerUnit.ParentParty(), fDamage );
                }
            }
        }

        /// <summary>
        /// Sums what each target's AccumulateDamage returns, so entries worth 3 and 0 with one
        /// non-poison hit give true, while an empty queue or poison-only hits give false.
        /// </summary>
        public bool ApplyAttackDamage() {
            double total_damage = 0d;
            bool isPoison = true;

            foreach ( CBodyDamage dmg in m_InjuredBodyList ) {
                total_damage += dmg.m_hTarget.AccumulateDamage( dmg );
                if ( isPoison && dmg.m_bIsPoison == false ) {
                    isPoison = false;
                }
            }
            // The queue is emptied even when the result is false, so each reserved hit is applied
            // once.
            m_InjuredBodyList.Clear();

            if ( 0d < total_damage && false == isPoison ) {
                //何もした無ければ反撃しない
                return true;
            }
            return false;
        }
    }
}
