/*
 * Serialisable per-deck-slot unit overrides read by CPartySetting's getters. Each number is a stat
 * value, and two flags choose how it is used: m_bUseDafault means master data alone,
 * m_bParamRelative means master data plus the value, and neither means the value itself.
 */
using System;
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Battle;
using Ord.Client.Menu;
using UnityEngine;

namespace Ord.Client
{
    [Serializable]
	public class CUnitSetting
	{
        // Members
		public float m_fHP						= 0;
		public float m_fAttack					= 0;
		public float m_fSkillGauge				= 0;
		public float m_fSpeedOfs				= 0;
		public float m_fNormalDefence			= 0;
		public float m_fOccupationPower			= 0;
		public float m_fLightIntensity			= 0;
		public Int32 m_iCost					= 0;
		public float m_fChargeTime				= 0;
		public float m_fSkillResist				= 0;

		/// <summary>
		/// Default mode takes precedence over relative mode; both start true, so a new slot uses
		/// master data.
		/// </summary>
		public bool m_bUseDafault				= true;
		public bool m_bParamRelative			= true;
		public bool m_bUseSkill					= true;

        // Operations
		public CUnitSetting() { }
		/// <summary>
		/// Copies every field one by one, giving CPartySetting.Clone an independent slot; src must
		/// not be null.
		/// </summary>
		public CUnitSetting(CUnitSetting src) {
			m_bUseDafault					= src.m_bUseDafault;
			m_bParamRelative				= src.m_bParamRelative;
			m_fHP							= src.m_fHP;
			m_fAttack						= src.m_fAttack;
			m_bUseSkill						= src.m_bUseSkill;
			m_fSkillGauge					= src.m_fSkillGauge;
			m_fSpeedOfs						= src.m_fSpeedOfs;
			m_fNormalDefence				= src.m_fNormalDefence;
			m_fOccupationPower				= src.m_fOccupationPower;
			m_fLightIntensity				= src.m_fLightIntensity;
			m_iCost							= src.m_iCost;
			m_fChargeTime					= src.m_fChargeTime;
			m_fSkillResist					= src.m_fSkillResist;
        }
	}
}
