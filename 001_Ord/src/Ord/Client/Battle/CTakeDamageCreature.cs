/*
 * Computes a party's normal attack against a creature: each crew member able to attack queues one
 * hit on the creature through the base class, and one of their hit effects plays at a random point
 * between the two.
 */
using System;
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;
using Ord.Client.Menu;

namespace Ord.Client.Battle {
    public class CTakeDamageCreature : CTakeDamageBase {
        public CTakeDamageCreature( CBaseActor cTarget ) : base( cTarget ) {			
        }

        public override void ReserveNormalAttack( CBaseActor cAttackerActor ) {
            // The attacker is taken as a party agent, and its crew supply the individual hits.
            CalcP2C( cAttackerActor as CPartyAgent );
        }

        void CalcP2C( CPartyAgent cAttackerActor ) {
            CCreature   cTarget     = m_cTargetActor as CCreature;
            if ( cTarget == null ) {
                return;
            }

            m_lsEffectSetName.Clear();
            for ( int i = 0; i < cAttackerActor.CrewNum(); i++ ) {
                CUnitBase cAttacker     = cAttackerActor.Crew(i) as CUnitBase;
                // Members that are not fighting or whose attack power is sealed deal no hit and
                // add no effect.
                if ( cAttacker.IsFighting() == false || true == cAttacker.IsStatusSealed( eUNIT_STATUS.ATTACK_POWER ) ) {
                    continue;
                }

                if ( cTarget.IsFighting() == false ) {
                    // 倒されてたらSkip
                    continue;
                }

                double   tempAtk        = cAttacker.GetStrength( cTarget );
                double   defence        = cTarget.GetNormalDefence() + cAttacker.GetGuardPierce();
				if ( defence < 0d ) {
					defence = 0d;
				}
                // Defence is raised to zero before the subtraction and the result is floored at
                // zero, so strength 50, defence 20 and pierce -5 give defence 15 and damage 35.
                double   damage         = tempAtk - defence;
                if ( damage < 0d ) {
                    damage = 0d;
                }
                ReserveHPDamage( cAttacker, cTarget, damage, false, false );

                m_lsEffectSetName.Add( cAttacker.m_cUnitSkinData.Id_normal_atk_effect );
            }
            // エフェクトは限られた数のうち1つを発動
            if ( 0 < m_lsEffectSetName.Count ) {
                string effectname = m_lsEffectSetName[CMath.RandRange( 0, m_lsEffectSetName.Count )];
                if ( cAttackerActor != null && cAttackerActor.IsRelationLocalPlayer()
                &&   s_dtNormalAttack.ContainsKey( effectname ) ) {
                    effectname  = s_dtNormalAttack[effectname];
                }
                // Offsets the effect from the creature toward the party by a random 0 to 0.4 of
                // the distance between them.
                Vector3d    ofs     = ( cAttackerActor.m_vPositiond - cTarget.m_vPositiond ) * (double)UnityEngine.Random.Range( 0.0f, 0.4f );
                CUnitEffect.Birth( CRenderManager.GetSkillEffectSet( effectname ), eEFFECTSET.HIT, cAttackerActor, cTarget, ofs );
            }
        }
    }
}
