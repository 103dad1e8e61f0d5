/*
 * Holds one of a skill's two effect slots, copied from a skill master record. The constructor
 * reads the Ef1 columns for factor 0 and the Ef2 columns otherwise. When the grade is above 1, it
 * loads the grade table, derives the condition icon, and then calls PreSetting. PreSetting binds
 * the owning caster and computes the generic flag and category. MakeBitMask must come after
 * PreSetting because it asks that caster for a target mask. The Is predicates classify the slot by
 * duration sign and status bits.
 */
using System;
using System.Collections;
using Ord.Client.Battle;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Battle					// 名前空間宣言.
{
	[Serializable]
	public class CSkillFactor
	{
		public CSkillFactor(int iFactor, MSkillMasterData cMD, CBaseCaster cParentCaster)
		{
			m_iSkillID = cMD.ID;
			m_iFactor = iFactor;

			// Only 0 selects Ef1; any other index selects Ef2.
			if (m_iFactor == 0)
			{
				m_fDuration = (double)cMD.Ef1_duration;
				m_fValueMin = (double)cMD.Ef1_min;
				m_fValueMax = (double)cMD.Ef1_max;
				m_iMethod = cMD.Ef1_method;
				m_iPowerGrade = cMD.Ef1_grade_power;
				m_bfChangeStatus = (eUNIT_STATUS_B)cMD.Ef1_status;
				m_bfTargetKind = (eTARGET_B)cMD.Ef1_target;
				m_eTargetNum = (eTARGET_NUMBER)cMD.Ef1_num;
				m_iPersons = cMD.Ef1_num_of_target;
				m_eSpecialPromise = (eSPECIAL_SKILL_EFFECT)cMD.Ef1_special_skill_effect;

				m_bfMatchStatus = (eUNIT_STATUS_B)cMD.Ef1_target_param;
				m_eMatchUnitType = (eUNIT_TYPE)cMD.Ef1_target_unit_type;
				m_eMatchSkillElement = (eELEMENT)cMD.Ef1_target_skill_element;
				m_bfMatchUnitProperty = (eUNIT_PROPERTY_B)cMD.Ef1_unit_property;
				m_bfMatchRace = (eRACE_B)cMD.Ef1_race_flags;
				m_uiMatchCost = cMD.Ef1_target_cost;
				m_iMatchPotencial = cMD.Ef1_target_potential;
				m_sHitEffect = cMD.Ef1_hit_effect;
			}
			else
			{
				m_fDuration = (double)cMD.Ef2_duration;
				m_fValueMin = (double)cMD.Ef2_min;
				m_fValueMax = (double)cMD.Ef2_max;
				m_iMethod = cMD.Ef2_method;
				m_iPowerGrade = cMD.Ef2_grade_power;
				m_bfChangeStatus = (eUNIT_STATUS_B)cMD.Ef2_status;
				m_bfTargetKind = (eTARGET_B)cMD.Ef2_target;
				m_eTargetNum = (eTARGET_NUMBER)cMD.Ef2_num;
				m_iPersons = cMD.Ef2_num_of_target;
				m_eSpecialPromise = (eSPECIAL_SKILL_EFFECT)cMD.Ef2_special_skill_effect;

				m_bfMatchStatus = (eUNIT_STATUS_B)cMD.Ef2_target_param;
				m_eMatchUnitType = (eUNIT_TYPE)cMD.Ef2_target_unit_type;
				m_eMatchSkillElement = (eELEMENT)cMD.Ef2_target_skill_element;
				m_bfMatchUnitProperty = (eUNIT_PROPERTY_B)cMD.Ef2_unit_property;
				m_bfMatchRace = (eRACE_B)cMD.Ef2_race_flags;
				m_uiMatchCost = cMD.Ef2_target_cost;
				m_iMatchPotencial = cMD.Ef2_target_potential;
				m_sHitEffect = cMD.Ef2_hit_effect;
			}

			// With a grade of 1 or less, the grade arrays stay zero and m_bfGradeStatus keeps its
			// default.
			if (m_iPowerGrade > 1)
			{
				MGradePowerMasterData cGradeMD;
				(MGradePowerMaster.Instance).TryGetMasterData(m_iPowerGrade, out cGradeMD);
				m_bfGradeStatus = (eUNIT_STATUS_B)cGradeMD.Grade_target_status_flag;
				// Index i holds Grade_(i+1) and its power, in order.
				m_piGradeValue[0] = cGradeMD.Grade_1;
				m_pfGradePlus[0] = cGradeMD.Grade_power_1;
				m_piGradeValue[1] = cGradeMD.Grade_2;
				m_pfGradePlus[1] = cGradeMD.Grade_power_2;
				m_piGradeValue[2] = cGradeMD.Grade_3;
				m_pfGradePlus[2] = cGradeMD.Grade_power_3;
				m_piGradeValue[3] = cGradeMD.Grade_4;
				m_pfGradePlus[3] = cGradeMD.Grade_power_4;
				m_piGradeValue[4] = cGradeMD.Grade_5;
				m_pfGradePlus[4] = cGradeMD.Grade_power_5;
				m_piGradeValue[5] = cGradeMD.Grade_6;
				m_pfGradePlus[5] = cGradeMD.Grade_power_6;
				m_piGradeValue[6] = cGradeMD.Grade_7;
				m_pfGradePlus[6] = cGradeMD.Grade_power_7;
			}

			// The icon is set before PreSetting, and IsBuff relies on it.
			m_eContidionIcon = CSkillStick.ToContidionIcon(m_bfChangeStatus);

			PreSetting(cParentCaster);
		}

		public int[] m_piGradeValue = new int[7];
		public double[] m_pfGradePlus = new double[7];

		public void PreSetting(CBaseCaster cParentCaster)
		{
			// Can be called again to rebind the caster, which recomputes the generic flag and
			// category.
			m_cParentCaster = cParentCaster;

			// Generic only when no filter narrows the targets. For example, race flags missing
			// even one bit of ALL make the factor non-generic.
			if ((m_eMatchUnitType == eUNIT_TYPE.ALL_TYPE)
			 && (m_eMatchSkillElement == eELEMENT.NONE)
			 && ((m_bfMatchRace & (eRACE_B.ALL)) == eRACE_B.ALL)
			 && ((m_bfMatchUnitProperty & (eUNIT_PROPERTY_B.ALL_PROPERTY)) == eUNIT_PROPERTY_B.ALL_PROPERTY)
			 && (m_bfMatchStatus == 0)
			 && (m_uiMatchCost == 0)
			 && (m_iMatchPotencial <= 1)
			)
			{
				m_bGeneric = true;
			}
			else
			{
				m_bGeneric = false;
			}

			m_eCategory = CSkillStick.ToCategory(m_bfChangeStatus);
		}

		public void MakeBitMask()
		{
			// Dereferences m_cParentCaster, so PreSetting must have run first.
			m_cBitMask = m_cParentCaster.GetSkillTargetMask(m_bfTargetKind);
		}

		public bool IsBuff()
		{
			// A zero or negative duration is never a buff; a positive one counts only for the
			// listed icons.
			if (m_fDuration > 0)
			{
				switch (m_eContidionIcon)
				{
					// 状態異常ステータス（封印、毒、ダメージ系は除く）
					case eCONDITION_ICON.N_ATK_BUFF:
					case eCONDITION_ICON.N_DEF_BUFF:
					case eCONDITION_ICON.MS_BUFF:
					case eCONDITION_ICON.UP_CRITICAL:
					case eCONDITION_ICON.KNOCKBACK:
					case eCONDITION_ICON.S_DEF_BUFF:
					case eCONDITION_ICON.EXP:
					case eCONDITION_ICON.GOLD:
					case eCONDITION_ICON.ITEMDROP:
					case eCONDITION_ICON.BARRIER:
					case eCONDITION_ICON.NOPAIN:
					case eCONDITION_ICON.ENTERAIR:
						{
							return true;
						}
					default:
						{
							break;
						}
				}
			}
			return false;
		}

		public bool IsDirectHP()
		{
			// Every HP-damage bit must be set. A zero duration means direct damage, and IsPoison
			// takes the same bits with a positive duration. A negative duration matches neither.
			if ((m_fDuration == 0) && ((m_bfChangeStatus & CSkillStick.s_bfIsHPDamage) == CSkillStick.s_bfIsHPDamage))
			{
				return true;
			}
			return false;
		}

		public bool IsPoison()
		{
			if ((m_fDuration > 0) && ((m_bfChangeStatus & CSkillStick.s_bfIsHPDamage) == CSkillStick.s_bfIsHPDamage))
			{
				return true;
			}
			return false;
		}

		public bool IsSealStatus(eUNIT_STATUS eStat)
		{
			// Combines the status's own bit, 1 shifted by the status value minus 1, with SEAL, and
			// requires both. For example, status value 3 needs bit 4 and SEAL.
			eUNIT_STATUS_B val = (eUNIT_STATUS_B)((1 << ((byte)eStat - 1)) | (int)eUNIT_STATUS_B.SEAL);
			if ((m_bfChangeStatus & val) == val)
			{
				return true;
			}
			return false;
		}

		// Eff
		public int m_iSkillID;

		public int m_iFactor;

		public CBaseCaster m_cParentCaster;

		public double m_fDuration;
		public double m_fValueMax;
		public double m_fValueMin;

		public int m_iMethod;
		public int m_iPowerGrade;

		public eUNIT_STATUS_B m_bfChangeStatus;
		public eCONDITION_ICON m_eContidionIcon;

		public eTARGET_B m_bfTargetKind;
		public eTARGET_NUMBER m_eTargetNum;
		public int m_iPersons;
		public eSPECIAL_SKILL_EFFECT m_eSpecialPromise;

		public eUNIT_STATUS_B m_bfMatchStatus;
		public eUNIT_TYPE m_eMatchUnitType;
		public eELEMENT m_eMatchSkillElement;
		public eUNIT_PROPERTY_B m_bfMatchUnitProperty;
		public eRACE_B m_bfMatchRace;
		public uint m_uiMatchCost;
		public int m_iMatchPotencial;
		public string m_sHitEffect;

		public eUNIT_STATUS_B m_bfGradeStatus;


		public bool m_bGeneric;
		public eSKILLCATEGORY m_eCategory;
		/// <summary>
		/// Null until MakeBitMask runs.
		/// </summary>
		public BitArray m_cBitMask;


	}
	// class : CSkillFactor
}
// namespace
