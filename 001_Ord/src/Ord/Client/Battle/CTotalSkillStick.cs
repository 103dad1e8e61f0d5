using System.Collections.Generic;
using Ord.Common.Enum;

namespace Ord.Client.Battle
{
	/// <summary>
	/// The skill effects (CSkillStick) stuck on one body: starts them, runs them until they time out
	/// and answers what they add up to. A status (eUNIT_STATUS n) is the flag bit n-1 of
	/// eUNIT_STATUS_B, as in CSkillStick.IsSealStatus; NEGATIVE makes a value count negative.
	/// </summary>
	public class CTotalSkillStick
	{
		/// <summary>Flags that say which kind of stick a match status asks for.</summary>
		private static readonly eUNIT_STATUS_B KIND = eUNIT_STATUS_B.POSITIVE | eUNIT_STATUS_B.NEGATIVE | eUNIT_STATUS_B.SEAL;

		private List<CSkillStick> m_lsStick = new List<CSkillStick>();

		private static eUNIT_STATUS_B ToBit(eUNIT_STATUS eStat)
		{
			return (eUNIT_STATUS_B)(1 << ((int)eStat - 1));
		}

		private static bool IsSealed(CSkillStick cStick)
		{
			return (cStick.m_bfChangeStatus & eUNIT_STATUS_B.SEAL) != 0;
		}

		private static double SignedValue(CSkillStick cStick)
		{
			bool bNegative = (cStick.m_bfChangeStatus & eUNIT_STATUS_B.NEGATIVE) != 0;
			return bNegative ? -cStick.m_fFactorValue : cStick.m_fFactorValue;
		}

		private bool Add(CSkillStick cStick, bool bStarted)
		{
			if (bStarted)
			{
				m_lsStick.Add(cStick);
			}
			return bStarted;
		}

		/// <summary>
		/// Sticks factor iFactorIdx of the attacker's current skill on cTarget; false when the target
		/// resists it.
		/// </summary>
		public bool AddEffective(CBaseCaster cAttacker, CBody cTarget, int iFactorIdx, bool bAvoided)
		{
			CSkillStick cStick = new CSkillStick();
			return Add(cStick, cStick.Init(cAttacker, cTarget, iFactorIdx, bAvoided));
		}

		/// <summary>
		/// Sticks a given effect on cTarget when its race is one of bfRace (ALL, or TARGET: any race);
		/// false when it does not apply or the target resists it.
		/// </summary>
		public bool AddEffective(CBaseCaster cAttacker, CBody cTarget, double fValue, double fDuration,
			eTARGET_B bfTarget, eTARGET_NUMBER eNumber, eUNIT_STATUS_B bfStatus, eRACE_B bfRace, string sEffectSet)
		{
			CUnitBase cUnit = cTarget as CUnitBase;
			if ((bfRace & (eRACE_B.ALL | eRACE_B.TARGET)) == 0 && cUnit != null)
			{
				eRACE_B bfUnitRace = eRACE_B.NONE;
				foreach (eRACE eRace in cUnit.m_peRace)
				{
					if (eRace != eRACE.NONE)
					{
						bfUnitRace |= (eRACE_B)(1 << ((int)eRace - 1));
					}
				}
				if ((bfUnitRace & bfRace) == 0)
				{
					return false;
				}
			}
			CSkillStick cStick = new CSkillStick();
			return Add(cStick, cStick.Init(cAttacker, cTarget, fValue, fDuration, bfTarget, eNumber, bfStatus, sEffectSet, false));
		}

		/// <summary>
		/// Ends the sticks whose time is up (all of them with bForceEnd) and runs the others one step.
		/// </summary>
		public void UpdateSkillTimeout(bool bForceEnd = false)
		{
			foreach (CSkillStick cStick in m_lsStick.ToArray())
			{
				if (bForceEnd || CFixTime.AbsTime >= cStick.m_iTimeOut)
				{
					m_lsStick.Remove(cStick);
					cStick.EndEffective();
				}
				else
				{
					cStick.UpdateEffective();
				}
			}
		}

		/// <summary>
		/// What the sticks add to a status (seals excluded).
		/// </summary>
		public double GetStatusFactor(eUNIT_STATUS eStat)
		{
			eUNIT_STATUS_B bfBit = ToBit(eStat);
			double dSum = 0.0;
			foreach (CSkillStick cStick in m_lsStick)
			{
				if ((cStick.m_bfChangeStatus & bfBit) != 0 && !IsSealed(cStick))
				{
					dSum += SignedValue(cStick);
				}
			}
			return dSum;
		}

		/// <summary>
		/// Uses up dAmount of a status's value (a barrier or counter charge), oldest stick first; a
		/// stick used up is removed.
		/// </summary>
		public void UseStatusFactor(eUNIT_STATUS eStat, double dAmount)
		{
			eUNIT_STATUS_B bfBit = ToBit(eStat);
			foreach (CSkillStick cStick in m_lsStick.ToArray())
			{
				if (dAmount <= 0.0)
				{
					break;
				}
				if ((cStick.m_bfChangeStatus & bfBit) == 0 || IsSealed(cStick))
				{
					continue;
				}
				double dUse = System.Math.Min(cStick.m_fFactorValue, dAmount);
				cStick.m_fFactorValue -= dUse;
				dAmount -= dUse;
				if (cStick.m_fFactorValue <= 0.0)
				{
					Remove(cStick);
				}
			}
		}

		/// <summary>
		/// Sum of the values of the sticks showing a condition icon.
		/// </summary>
		public double GetConditionFactor(eCONDITION_ICON eIcon)
		{
			double dSum = 0.0;
			foreach (CSkillStick cStick in m_lsStick)
			{
				if (cStick.m_eContidionIcon == eIcon)
				{
					dSum += System.Math.Abs(cStick.m_fFactorValue);
				}
			}
			return dSum;
		}

		public bool GetStatusSealed(eUNIT_STATUS eStat)
		{
			foreach (CSkillStick cStick in m_lsStick)
			{
				if (cStick.IsSealStatus(eStat))
				{
					return true;
				}
			}
			return false;
		}

		#region 状態の照合
		public eUNIT_STATUS_B GetStatusBuffAll()
		{
			eUNIT_STATUS_B bfAll = 0;
			foreach (CSkillStick cStick in m_lsStick)
			{
				if (cStick.IsBuffing())
				{
					bfAll |= cStick.m_bfChangeStatus;
				}
			}
			return bfAll;
		}

		public eUNIT_STATUS_B GetStatusDebuffAll()
		{
			eUNIT_STATUS_B bfAll = 0;
			foreach (CSkillStick cStick in m_lsStick)
			{
				if (cStick.IsDebuffing())
				{
					bfAll |= cStick.m_bfChangeStatus;
				}
			}
			return bfAll;
		}

		public eUNIT_STATUS_B GetStatusSealedAll()
		{
			eUNIT_STATUS_B bfAll = 0;
			foreach (CSkillStick cStick in m_lsStick)
			{
				if (IsSealed(cStick))
				{
					bfAll |= cStick.m_bfChangeStatus;
				}
			}
			return bfAll;
		}

		/// <summary>
		/// True when bfAll holds a status of bfMatch, or anything when bfMatch names only the kind.
		/// </summary>
		private static bool Match(eUNIT_STATUS_B bfAll, eUNIT_STATUS_B bfMatch)
		{
			eUNIT_STATUS_B bfWant = bfMatch & ~KIND;
			return bfWant == 0 ? bfAll != 0 : (bfAll & bfWant) != 0;
		}

		public bool GetStatusBuff(eUNIT_STATUS_B bfMatch)
		{
			return Match(GetStatusBuffAll(), bfMatch);
		}

		public bool GetStatusDebuff(eUNIT_STATUS_B bfMatch)
		{
			return Match(GetStatusDebuffAll(), bfMatch);
		}

		public bool GetStatusSealed(eUNIT_STATUS_B bfMatch)
		{
			return Match(GetStatusSealedAll(), bfMatch);
		}

		/// <summary>
		/// True when a stick of the kind bfMatch names (buff, debuff, sealed; any without one) changes
		/// one of its statuses.
		/// </summary>
		public bool AnyStatusMatched(eUNIT_STATUS_B bfMatch)
		{
			if ((bfMatch & eUNIT_STATUS_B.POSITIVE) != 0)
			{
				return GetStatusBuff(bfMatch);
			}
			if ((bfMatch & eUNIT_STATUS_B.NEGATIVE) != 0)
			{
				return GetStatusDebuff(bfMatch);
			}
			if ((bfMatch & eUNIT_STATUS_B.SEAL) != 0)
			{
				return GetStatusSealed(bfMatch);
			}
			eUNIT_STATUS_B bfAll = 0;
			foreach (CSkillStick cStick in m_lsStick)
			{
				bfAll |= cStick.m_bfChangeStatus;
			}
			return Match(bfAll, bfMatch);
		}
		#endregion

		#region 解除
		/// <summary>
		/// Cancels a stick without its end effects; a trap is taken off.
		/// </summary>
		private void Remove(CSkillStick cStick)
		{
			m_lsStick.Remove(cStick);
			cStick.Dispose();
			if (cStick.m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.STATIONARY_SKILL && cStick.m_cTarget != null)
			{
				cStick.m_cTarget.UninstallTrap();
			}
		}

		private bool RemoveAll(System.Predicate<CSkillStick> cMatch)
		{
			bool bRemoved = false;
			foreach (CSkillStick cStick in m_lsStick.ToArray())
			{
				if (cMatch(cStick))
				{
					Remove(cStick);
					bRemoved = true;
				}
			}
			return bRemoved;
		}

		/// <summary>Clears the buffs; true when there was one.</summary>
		public bool RemoveStatus_HaveBuff()
		{
			return RemoveAll(_stick => _stick.IsBuffing());
		}

		/// <summary>Clears the debuffs; true when there was one.</summary>
		public bool RemoveStatus_HaveDeBuff()
		{
			return RemoveAll(_stick => _stick.IsDebuffing());
		}

		public void RemoveStatus_HaveSpecialPromise(eSPECIAL_SKILL_EFFECT eSpecial)
		{
			RemoveAll(_stick => _stick.m_eSpecialPromise == eSpecial);
		}
		#endregion

		/// <summary>
		/// The parties whose units have a debuff on this body.
		/// </summary>
		public List<CPartyAgent> GetDebuffingPartys()
		{
			List<CPartyAgent> lsParty = new List<CPartyAgent>();
			foreach (CSkillStick cStick in m_lsStick)
			{
				CUnitBase cAttacker = cStick.m_cAttacker as CUnitBase;
				if (cStick.IsDebuffing() && cAttacker != null && !lsParty.Contains(cAttacker.ParentParty()))
				{
					lsParty.Add(cAttacker.ParentParty());
				}
			}
			return lsParty;
		}

		/// <summary>
		/// The trap stick set on this body, or null.
		/// </summary>
		public CSkillStick GetInstalledTrap()
		{
			return m_lsStick.Find(_stick => _stick.m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.STATIONARY_SKILL);
		}
	}
}
