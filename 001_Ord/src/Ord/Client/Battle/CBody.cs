/*
 * Represents a combatant's body in client battles. It holds HP, a per-fight list of received
 * damage, the accumulated damage total, and a CTotalSkillStick that applies skill effects. PreCalc
 * resets all of these and must run before any call that uses the skill total. AccumulateDamage
 * records hits, ChangeHP moves HP within its bounds, and the skill-query overrides add status
 * factors to the base caster values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Component;
using Ord.Client.Menu;

namespace Ord.Client.Battle
{

	public class CBody : CBaseCaster
	{
		public double m_fHP;				// HP
		public double m_fMaxHP;				// 最大HP
		
		/// <summary>
		/// Running total of recorded damage this fight; outside quests it is capped at the battle
		/// MaxDamage parameter unless m_bDisableDamageMax is set.
		/// </summary>
		protected double m_fAccumDamage;
		/// <summary>
		/// Set once a hit with no attacker is recorded; it lifts the cap until ClearAccumDamage
		/// runs.
		/// </summary>
		protected bool m_bDisableDamageMax;

		public CTotalSkillStick m_cSkillTotal;
		/// <summary>
		/// Damage records in arrival order, so the last entry is the most recent hit.
		/// </summary>
		public List<CBodyDamage> m_lsInjured = new List<CBodyDamage>();

		public CBody()
		{
		}

		/// <summary>
		/// Returns the attacker of the most recent hit, or null when no hit is recorded or that hit
		/// had no attacker.
		/// </summary>
		public CBaseCaster LastAttackerBody()
		{
			int iCnt = m_lsInjured.Count;
			if ( 0 == iCnt )
				return null;

			if ( null != m_lsInjured[iCnt-1].m_hAttacker )
				return m_lsInjured[iCnt-1].m_hAttacker;

			return null;
		}

		public CBodyDamage LastDamage()
		{
			if ( 0 == m_lsInjured.Count )
			{
				Debug.Log( "LastDamage() == null!" );
				return null;
			}
			return m_lsInjured[m_lsInjured.Count - 1];
		}

		/* 前計算 */
		public override void PreCalc()
		{
			base.PreCalc();

			// Max HP is read first so HP can start full; subclasses supply it through GetMaxHP,
			// while the base version keeps the current value.
			m_fMaxHP = GetMaxHP();
			m_fHP    = m_fMaxHP;
			ClearAccumDamage();
			m_lsInjured.Clear();

			// A fresh skill total drops every effect from an earlier fight; calls that use
			// m_cSkillTotal need this to have run.
			m_cSkillTotal = new CTotalSkillStick();
		}
		public void ClearAccumDamage()
		{
			m_fAccumDamage = 0;
			m_bDisableDamageMax = false;
		}

		public virtual double GetMaxHP() { return m_fMaxHP; }

		public override void FixedUpdate()
		{
			if ( IsStayFixedUpdate() )
				return;
				
			base.FixedUpdate();

			// The null check covers frames before PreCalc has created the skill total.
			if ( null != m_cSkillTotal )
				m_cSkillTotal.UpdateSkillTimeout();
		}

		/* 是否能夠封印 */
		public bool IsStatusSealed( eUNIT_STATUS eStat )
		{
			return m_cSkillTotal.GetStatusSealed( eStat );
		}
		public virtual bool HaveStatusSealedResist( eUNIT_STATUS eStat )
		{
			return false;
		}


		/* 累計傷害 */
		public virtual double AccumulateDamage( CBodyDamage cDamage )
		{
			// Hits taken outside a fight are neither recorded nor counted.
			if ( false == IsFighting() )
				return 0;

			bool bZeroAttack = false;
			if ( null != cDamage.m_hAttacker && cDamage.m_hAttacker.IsUnit() )
			{
				CUnitBase cUnit = cDamage.m_hAttacker as CUnitBase;

				// Compares the attacker's current parent party name with the vehicle name stored
				// in the damage record; a missing party or a different name drops the hit.
				if (cUnit.ParentParty() == null || cUnit.ParentParty().name != cDamage.m_sAttackerVehicleName)
				{
					// 合体、変形していない姿ならダメージを異にし、ここで終了。
					return 0; 
				}

				if (cUnit.ParentParty().m_cQuestSet != null && cUnit.ParentParty().m_cQuestSet.m_bZeroAttack)
				{
					// Player から Enemy へ与えるダメージ 0 クエストなら無視
					bZeroAttack = true;
				}

			}

			if ( false == bZeroAttack )	// Player から Enemy へ与えるダメージ 0 クエスト以外
			{
				if ( null == cDamage.m_hAttacker )
					m_bDisableDamageMax = true;

				m_lsInjured.Add( cDamage );
				// Example: with a cap of 1000, a total of 900 and a 300 hit, the total becomes
				// 1000 but 300 is still returned; HP is not changed here.
				m_fAccumDamage += cDamage.m_fDamage;
				if( false == CMenuMan.Instance.IsQuest() && false == m_bDisableDamageMax )
				{
					if ( m_fAccumDamage > CGameParam.Instance.Battle.MaxDamage )
						m_fAccumDamage  = CGameParam.Instance.Battle.MaxDamage;
				}
				return cDamage.m_fDamage; //実際に与えたダメージを返す
			}

			return 0;
		}


		/* スキル付与とフィルタリング */
		public virtual bool AddSkillStick( CBody cAttacker, double fValue, double fDuration, eUNIT_STATUS_B bfFactorStatus, string sEffectSet )
		{
			//	① 自分自身の行動で効果量が決定される特性状態へのフィルタリングは Body で行う
			//	② 外部からの影響で効果量が決定される特性状態へのフィルタリングは CTotalSkillStick で行う
			if ( ( bfFactorStatus & eUNIT_STATUS_B.CLAMP_VALUE ) == 0 )
			{
				// Zero counts as positive, and the two sign flags are made exclusive, while only
				// the magnitude is passed on, so -5 becomes NEGATIVE with 5; with CLAMP_VALUE set
				// the caller's flags are kept as given.
				if ( fValue >= 0 )
				{
					bfFactorStatus |= eUNIT_STATUS_B.POSITIVE;
					bfFactorStatus &= ~eUNIT_STATUS_B.NEGATIVE;
				}
				else
				{
					bfFactorStatus &= ~eUNIT_STATUS_B.POSITIVE;
					bfFactorStatus |= eUNIT_STATUS_B.NEGATIVE;
				}
			}

			return m_cSkillTotal.AddEffective( cAttacker, this, Mathd.Abs(fValue), fDuration,
				 eTARGET_B.BODY, eTARGET_NUMBER.TARGET_UNIT, bfFactorStatus, eRACE_B.TARGET, sEffectSet );
		}

		public override Vector3d SkillWorldPos()
		{
			// While a trap is installed, skills are positioned at the trap's install point instead
			// of the body.
			if ( null != m_cSkillTotal.GetInstalledTrap() )
				return m_cSkillTotal.GetInstalledTrap().m_vInstallPos;
			return base.SkillWorldPos();
		}

		public virtual void InstallTrap()
		{
			m_cNormalSkills.SetCurrent( 1 ); //ガード解除
		}
		public virtual void UninstallTrap()
		{
			m_cNormalSkills.SetCurrent( 0 ); //空にする
		}

		/* 場合によるオーバーライド */
		public virtual CUnitBase Unit() { return null; }


		/* HP */
		public virtual double GetHP() { return m_fHP; }
		public virtual void ChangeHP( double fDiff )
		{
			m_fHP += fDiff;
			// Example: HP 80, max 100 and +50 gives 100, while -120 gives 0.
			m_fHP = Mathd.Clamp( m_fHP, 0, GetMaxHP() );
		}
		public virtual double GetHPPercent() { return m_fHP / m_fMaxHP; }

		/* スキルの値を取得 */
		public override double GetSkillFactorValue( CBody cTarget, int iFactorIdx )
		{
			double f = base.GetSkillFactorValue( cTarget, iFactorIdx );

			// HP増幅スキルが有効なのはスキル対象の自分自身の行動で効果量が決定される特性状態のみ
			if ( false == IsSkillValueUseRaw( iFactorIdx ) )
			{
				// The MAX_HP status factor is added only for factors that are not read raw.
				f += m_cSkillTotal.GetStatusFactor( eUNIT_STATUS.MAX_HP );
			}

			return f;
		}

		/* スキルの値を取得 */
		public override double GetSkillRangePlus()
		{
			return base.GetSkillRangePlus() + m_cSkillTotal.GetStatusFactor( eUNIT_STATUS.SKILL_RANGE );
		}

		/* 通常防御力 */
		public virtual double GetNormalDefence()
		{
			return m_cSkillTotal.GetStatusFactor( eUNIT_STATUS.DEFENCE_POWER );
		}

		/* ガード貫通力率 */
		public virtual double GetGuardPierce()
		{
			return 0;
		}

		public override CBaseActor GetConformBodyOne( CBaseActor cAttacker, int iFactor )
		{
			// Single-body form: the body matches only itself, and only while fighting and when
			// IsSkillFactorConform agrees, which the base version never does.
			if ( IsFighting() && IsSkillFactorConform( cAttacker as CBaseCaster, iFactor ) )
				return this;
			return null;
		}
		public override int GetSkillConformBodys( CBaseActor cAttacker, int iFactor, bool bNotOne = false )
		{
			if ( IsFighting() && IsSkillFactorConform( cAttacker as CBaseCaster, iFactor ) )
				return 1;
			return 0;
		}
		public virtual bool IsSkillFactorConform( CBaseCaster cAttacker, int iFactor ) { return false; }
	}
}
