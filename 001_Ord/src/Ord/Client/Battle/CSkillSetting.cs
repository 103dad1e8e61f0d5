/*
 * Holds one skill entry for a caster by master ID. The constructor only sets defaults: enabled,
 * and roll threshold, percent and priority at 1. ReferenceSkill then loads the master record and
 * copies the attribute, trigger conditions, shape values and effect set name, and builds both
 * factors. HaveSkillPair and SkillPairID read both factors, so they expect ReferenceSkill to have
 * found the record.
 */
using System;
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Battle
{
	[Serializable]
	public class CSkillSetting
	{
		private MSkillMasterData m_cMD;

		public int m_iID;

		public bool m_bEnable;

		public bool m_bOverwriteMD;

		public double m_fRollThreshold;
		public double m_fPercent;
		public double m_fPriority;

		public eELEMENT m_eAttribute;

		public eSHAPE m_eShapeKind;
		public double m_fShapeValue1;
		public double m_fShapeValue2;
		public double m_fShapeValue3;
		public Vector3d m_vShapeOrigin;

		public string m_sEffectSet;
		public eACTIVE m_eEffectTrigger;
		public eUNIT_TYPE m_eEffectType;
		public eELEMENT m_eEffectSkillElement;
		public eRACE_B m_bEffectRace;

		public CSkillFactor[] m_psFactor = new CSkillFactor[2];

		public CSkillSetting(int iID)
		{
			m_iID = iID;

			m_bEnable = true;
			m_bOverwriteMD = false;
			m_fRollThreshold = 1;
			m_fPercent = 1;
			m_fPriority = 1;
		}

		public MSkillMasterData SkillMD
		{
			get
			{
				return m_cMD;
			}
		}

		public double ShapeValue1 { get { return m_fShapeValue1; } set { m_fShapeValue1 = value; } }
		public double ShapeValue2 { get { return m_fShapeValue2; } set { m_fShapeValue2 = value; } }
		public double ShapeValue3 { get { return m_fShapeValue3; } set { m_fShapeValue3 = value; } }

		public void ReferenceSkill(CBaseCaster cParentCaster)
		{
			// When the ID is not found, m_cMD ends up null and the other fields keep their
			// previous values.
			MSkillMaster.Instance.TryGetMasterData(m_iID, out m_cMD);

			if (m_cMD != null)
			{
				m_eAttribute = (eELEMENT)m_cMD.Attribute;

				m_eEffectTrigger = (eACTIVE)m_cMD.Effect_trigger;
				m_eEffectType = (eUNIT_TYPE)m_cMD.Effect_condition_type;
				m_eEffectSkillElement = (eELEMENT)m_cMD.Effect_condition_element;
				m_bEffectRace = (eRACE_B)m_cMD.Effect_condition_race;

				m_eShapeKind = (eSHAPE)m_cMD.Target_shape;
				switch (m_eShapeKind)
				{
					case eSHAPE.SQUARE:
					case eSHAPE.ELLIPSE:
					case eSHAPE.FRONT_OUGI:
					case eSHAPE.BACK_OUGI:
						{
							m_fShapeValue1 = m_cMD.Shape_value1;
							m_fShapeValue2 = m_cMD.Shape_value2;
							m_fShapeValue3 = m_cMD.Shape_value3;
							break;
						}
					// A circle copies Shape_value1 into both the first and second values; for
					// example, 5 gives 5 and 5.
					case eSHAPE.CIRCLE:
						{
							m_fShapeValue1 = m_cMD.Shape_value1;
							m_fShapeValue2 = m_cMD.Shape_value1;
							m_fShapeValue3 = m_cMD.Shape_value3;
							break;
						}
					// Other shapes leave the shape values unchanged.
					default:
						{
							break;
						}
				}

				m_sEffectSet = m_cMD.Effect;

				// Index 0 reads Ef1 and index 1 reads Ef2 from the same record.
				m_psFactor[0] = new CSkillFactor(0, m_cMD, cParentCaster);
				m_psFactor[1] = new CSkillFactor(1, m_cMD, cParentCaster);
			}
		}

		public bool HaveSkillPair()
		{
			for (int f = 0; f < m_psFactor.Length; ++f)
			{
				if (m_psFactor[f].m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.RAND_SKILL_PAIR)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The paired skill ID is stored in the first matching factor's minimum value, truncated to
		/// int. For example, 1203.0 gives 1203, and 0 is returned when no factor matches.
		/// </summary>
		public int SkillPairID()
		{
			for (int f = 0; f < m_psFactor.Length; ++f)
			{
				if (m_psFactor[f].m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.RAND_SKILL_PAIR)
				{
					return (int)m_psFactor[f].m_fValueMin;
				}
			}
			return 0;
		}
	} // Class : CSkillSetting
} // namespace
