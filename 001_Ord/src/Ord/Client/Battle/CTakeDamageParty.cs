/*
 * Computes normal attacks between two parties. For each attacking crew member, the defending
 * party's fighting units are sorted into cover-up, forward, middle and rear tiers. Each of the
 * attacker's hits takes a unit from the first tier that is not empty, so guarding units draw fire
 * first. A hit either spends a barrier charge on the defender or is queued through the base class,
 * and per-seat damage totals are kept for a battle log event sent at the end. The tier lists and
 * the index list are scratch state reused across calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;
using Ord.Client.Render.Effect;
using Ord.Client.Menu;

namespace Ord.Client.Battle {
    public class CTakeDamageParty : CTakeDamageBase {
        /// <summary>
        /// Target tiers rebuilt for each attacking unit; DecideTargetUnit removes units from them
        /// as they are hit.
        /// </summary>
        List<CUnitBase>                     m_TargetUnitCoverUpList = new List<CUnitBase>();
        List<CUnitBase>                     m_TargetUnitForwardList = new List<CUnitBase>();
        List<CUnitBase>                     m_TargetUnitMiddleList  = new List<CUnitBase>();
        List<CUnitBase>                     m_TargetUnitRearList    = new List<CUnitBase>();
        /// <summary>
        /// Scratch list of indices in a tier whose unit type matches the attacker's priority type.
        /// </summary>
        List<int>                           m_PoteTypeList          = new List<int>();

        public CTakeDamageParty( CBaseActor cTarget ) : base( cTarget ) {
        }

        public override void AllClear() {
            base.AllClear();
            
            m_TargetUnitCoverUpList.Clear();
            m_TargetUnitForwardList.Clear();
            m_TargetUnitMiddleList.Clear();
            m_TargetUnitRearList.Clear();
            m_PoteTypeList.Clear();
        }

        public override void ReserveNormalAttack( CBaseActor cAttackerActor ) {
            // Only party-versus-party attacks are computed; any other pairing queues nothing.
            if ( cAttackerActor != null && m_cTargetActor != null
            &&   cAttackerActor.IsParty() && m_cTargetActor.IsParty() ) {
                CalcP2P( cAttackerActor as CPartyAgent );
            }
        }

        void CalcP2P( CPartyAgent cAttackerParty ) {
            // Damage per defender seat, sent in the battle log event; it is indexed by
            // m_iUnitSeat, so seats are taken to be 0 to 3.
            int[]                   hp      = new int[4];
            bool                    usedGuard = false;

            m_lsEffectSetName.Clear();
            for ( int i = 0; i < cAttackerParty.CrewNum(); i++ ) {
                CUnitBase cAttacker     = cAttackerParty.Crew(i) as CUnitBase;
                if ( cAttacker.IsFighting() == false || true == cAttacker.IsStatusSealed( eUNIT_STATUS.ATTACK_POWER ) ) {
                    continue;
                }

                // The tiers are rebuilt for every attacker, so each attacker can hit a unit that
                // an earlier attacker already hit.
                m_TargetUnitCoverUpList.Clear();
                m_TargetUnitForwardList.Clear();
                m_TargetUnitMiddleList.Clear();
                m_TargetUnitRearList.Clear();
                for ( int n = 0; n < m_cTargetActor.CrewNum(); n++ ) {
                    CUnitBase   cTarget     = m_cTargetActor.Crew(n) as CUnitBase;
                    if ( cTarget.IsFighting() == false ) {
                        continue;
                    }

                    // A unit with cover-up goes to the first tier even if it also has targeting;
                    // targeting units go forward when their attack position is negative and to the
                    // rear otherwise.
                    if ( cTarget.m_cPotencial.HaveCategory( ePOTENCIAL_CATEGORY.COVERUP ) ) {
                        // カバーアップ持ち
                        m_TargetUnitCoverUpList.Add( cTarget );
                    } else if ( cTarget.m_cPotencial.HaveCategory( ePOTENCIAL_CATEGORY.TARGETING ) ) {
                        // 位置取り持ち
                        if ( cTarget.m_cPotencial.AttackPosition() < 0 ) {
                            m_TargetUnitForwardList.Add( cTarget );                            
                        } else {
                            m_TargetUnitRearList.Add( cTarget );
                        }
                    } else {
                        m_TargetUnitMiddleList.Add( cTarget );
                    }
                }

                // Each hit removes its defender from the tier, so one attacker hits a unit at most
                // once; hits beyond the number of targets find every tier empty and do nothing.
                for ( int n = 0; n < cAttacker.NumberOfNormalAttack(); n++ ) {
                    // 攻撃先決定
                    CUnitBase   cDefender = null;
                    if ( 0 < m_TargetUnitCoverUpList.Count ) {
                        cDefender = DecideTargetUnit( ref m_TargetUnitCoverUpList, cAttacker );
                    } else if ( 0 < m_TargetUnitForwardList.Count ) {
                        cDefender = DecideTargetUnit( ref m_TargetUnitForwardList, cAttacker );
                    } else if ( 0 < m_TargetUnitMiddleList.Count ) {
                        cDefender = DecideTargetUnit( ref m_TargetUnitMiddleList, cAttacker );
                    } else if ( 0 < m_TargetUnitRearList.Count ) {
                        cDefender = DecideTargetUnit( ref m_TargetUnitRearList, cAttacker );
                    }

                    if ( cDefender != null ) {
                        CMapMan.AddLog( string.Format( "NA {0} {1}",
                                                    cDefender.gameObject.name,
                                                    CMath.RandUsedCount() ) );
                        double   tempAtk        = cAttacker.GetStrength( cDefender );
                        double   defence        = cDefender.GetNormalDefence() + cAttacker.GetGuardPierce();
                        if ( defence < 0d ) {
                            defence = 0d;
                        }
                        double   damage         = tempAtk - defence;
                        if ( damage < 0d ) {
                            damage = 0d;
                        }
                        // Only a positive hit spends a barrier: a defender with a factor of 1 or
                        // more loses 1 and takes no damage, while a zero-damage hit is still
                        // queued.
                        if ( 0d < damage && 1d <= cDefender.m_cSkillTotal.GetStatusFactor( eUNIT_STATUS.AVOID_NORMAL_ATTACK ) ) {
                            // バリア状態の場合は１ダメージでも発生でレジスト扱い
                            cDefender.m_cSkillTotal.UseStatusFactor( eUNIT_STATUS.AVOID_NORMAL_ATTACK, 1d );
                            usedGuard                = true;
                        } else {
                            ReserveHPDamage( cAttacker, cDefender, damage, false, false );
                            m_lsEffectSetName.Add( cAttacker.m_cUnitSkinData.Id_normal_atk_effect );
                        
                            // Fractions are truncated, so a hit of 12.7 damage adds 12 to the seat
                            // total.
                            hp[cDefender.m_iUnitSeat] += (int)damage;
                        }
                    }
                }              
            }

            // The guard effect plays once, however many hits were blocked.
            if ( true == usedGuard ) {
                // バリア状態での防いだ意志表示
                CUnitEffect.Birth( CRenderManager.GetSkillEffectSet( "efc_set_0009" ), eEFFECTSET.HIT, cAttackerParty, m_cTargetActor, Vector3d.zero );
            }

            // エフェクトは限られた数のうち1つを発動
            if ( 0 < m_lsEffectSetName.Count ) {
                string      effectname      = m_lsEffectSetName[CMath.RandRange( 0, m_lsEffectSetName.Count )];
                // 追加エフェクト
                if ( ( cAttackerParty != null && cAttackerParty.IsRelationLocalPlayer() )
                ||   ( m_cTargetActor != null && m_cTargetActor.IsRelationLocalPlayer() ) ) {
                    if ( s_dtNormalAttack.ContainsKey( effectname ) ) {
                        effectname  = s_dtNormalAttack[effectname];
                    }
                }
                CSkillEffectSet sk_eft      = CRenderManager.GetSkillEffectSet( effectname );
                if ( sk_eft != null ) {
                    // ヒットエフェクトなのでエフェクト側でヒット位置を算出するようにVector3d.zero
                    CUnitEffect.Birth( sk_eft, eEFFECTSET.HIT, cAttackerParty, m_cTargetActor, Vector3d.zero );
                }
            }
            
            if ( m_cTargetActor.IsParty() ) {
                CPartyAgent party = m_cTargetActor as CPartyAgent;
                // 民家にパーティ同士の攻撃を送る
                CCLConnect.BattleLog.AddEvent( new EBAttack( (byte)cAttackerParty.m_iPartyID, (byte)party.m_iPartyID, (short)hp[0], (short)hp[1], (short)hp[2], (short)hp[3] ) );
            }
        }

        /// <summary>
        /// Picks a random index, or, when the attacker has a priority type, a random index among
        /// the matching units: with tier [A type X, B type Y, C type X] and priority X, only A or C
        /// can be chosen. The chosen unit is removed from the tier before it is returned.
        /// </summary>
        CUnitBase DecideTargetUnit( ref List<CUnitBase> lsTargetUnits, CUnitBase cAttackUnit ) {
            int     target          = CMath.RandRange( 0, lsTargetUnits.Count );
			if ( cAttackUnit.m_cPotencial.GetPriorityType() != eUNIT_TYPE.NONE ) {
	            m_PoteTypeList.Clear();
	            int count = 0;
	            foreach ( CUnitBase cUnit in lsTargetUnits ) {
	                if ( cAttackUnit.m_cPotencial.GetPriorityType() == (eUNIT_TYPE)cUnit.m_cUnitMasterData.Type ) {
	                    m_PoteTypeList.Add( count );
	                }
	                count++;
	            }
	            if ( 0 < m_PoteTypeList.Count ) {
	                target = m_PoteTypeList[CMath.RandRange( 0, m_PoteTypeList.Count )];
	            }
			}
            CUnitBase cTarget       = lsTargetUnits[target];
            lsTargetUnits.RemoveAt( target );
            return cTarget;
        }
    }
}
