/*
 * Builds a unit's potential bonuses once, from its potential master data and its deck, and then
 * answers battle-time queries about how much each status changes. The constructor decodes every
 * potential by category into flat per-status arrays, per-race or per-type arrays, dictionaries of
 * conditional entries and range-condition arrays. It also logs the non-zero totals through
 * CMapMan.AddLog. Later calls take the live unit and read its party, deck, skill state, attack
 * counts and remaining game time to decide which conditional entries apply, and GetTotalSum adds
 * those parts together. The accumulated state is built only in the constructor; afterwards the
 * skill-overwrite value is the only field a setter changes.
 */
using Ord.Client;
using Ord.Client.PlayerData;
using Ord.Common;
using Ord.Common.Enum;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Ord.Client.Battle
{
	public class CUnitPotencial : IDisposable
	{
		/// <summary>
		/// Status deltas for one potential ID that only count when another fighting party member
		/// holds the same ID; the owner's name value is kept beside them.
		/// </summary>
		public class CPoteSympathy
		{
			public double[]	m_pfChangeStats;
			public int		m_iPoteName;

			public CPoteSympathy()
			{
				m_pfChangeStats	= new double[(int)eUNIT_STATUS.NUM];
			}
		}

		/// <summary>
		/// Per-status deltas that grow with a battle counter, together with the cap that each
		/// entry's summed growth may not exceed.
		/// </summary>
		public class CPoteAccumulate
		{
			public double[]	m_pfChangeStats;
			public double	m_fLimitValue;
			public int		m_iPoteName;

			public CPoteAccumulate()
			{
				m_pfChangeStats	= new double[(int)eUNIT_STATUS.NUM];
			}
		}

		/// <summary>
		/// A per-status delta that applies only while a measured integer lies inside an inclusive
		/// min–max window; it stays disabled until Set runs.
		/// </summary>
		public class CPoteInRange
		{
			public double[]	m_pfChangeStats;
			public int		m_iMaxRange;
			public int		m_iMinRange;
			public bool		m_bEnable;

			public CPoteInRange()
			{
				m_bEnable	= false;
			}

			public CPoteInRange(int iMax, int iMin, eUNIT_STATUS_B bfStatus, double fFactor)
			{
				Set(iMax, iMin, bfStatus, fFactor);
			}

			/// <summary>
			/// Set replaces the delta array rather than adding to it, so calling it twice on one
			/// object keeps only the last call's status mask and factor.
			/// </summary>
			public void Set(int iMax, int iMin, eUNIT_STATUS_B bfStatus, double fFactor)
			{
				m_bEnable	= true;
				m_iMaxRange	= iMax;
				m_iMinRange	= iMin;
				m_pfChangeStats	= new double[(int)eUNIT_STATUS.NUM];

				// Status index i is chosen by mask bit i-1. For example, a mask of 0x6 sets bits 1
				// and 2, so fFactor is added to indices 2 and 3 if they lie in this loop's range.
				for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
				{
					if (((int)bfStatus & (1 << (_i - 1))) != 0)
					{
						m_pfChangeStats[_i]	+= fFactor;
					}
				}
			}

			/// <summary>
			/// Both ends of the window are inclusive: with min 3 and max 5, the values 3 and 5
			/// match and 6 does not. A disabled entry never matches.
			/// </summary>
			public bool IsMatch(int iValue)
			{
				if (!m_bEnable)
				{
					return false;
				}

				if (iValue >= m_iMinRange && iValue <= m_iMaxRange)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		};

		/// <summary>
		/// Per-status deltas plus a team filter. The filter stays ALL unless a race-effect
		/// potential sets it, and only IsRaceMatch reads it.
		/// </summary>
		public class CPoteAllStats
		{
			public double[]	m_pfChangeStats;
			public eENEMY_ALLY	m_eEnemyAlly;

			public CPoteAllStats()
			{
				m_pfChangeStats	= new double[(int)eUNIT_STATUS.NUM];
				m_eEnemyAlly	= eENEMY_ALLY.ALL;
			}
		};

		double[]							m_pfCategory;				/// 能力付加（ポテ名 ＝ 1）
		double[]							m_pfOwnerStat;				/// 自身強化（ポテ名 ＝ 2）
		double[]							m_pfInPartyFighting;		/// パーティ参加中（ポテ名 ＝ 12）
		double[]							m_pfSoloFighting;			/// ソロ参加時（ポテ名 ＝ 18）
		double[]							m_pfDeckOrganize;			/// 出撃編成時（ポテ名 ＝ 13）
		double[]							m_pfRegistration;			/// 登録時（ポテ名 ＝ 17）
		double[]							m_pfOnGimmick;				/// ギミック上発動（ポテ名 ＝ 22）
		Dictionary<int, CPoteSympathy>		m_dtSympathy;				/// 共感（ポテ名 ＝ 11）
		Dictionary<int, CPoteAccumulate>	m_dtWhileAttack;			/// 通常攻撃加算（ポテ名 ＝ 20）
		Dictionary<int, CPoteAccumulate>	m_dtWhileDamaged;			/// 被通常攻撃加算（ポテ名 ＝ 21）
		Dictionary<eUNIT_STATUS_B, CPoteAllStats>	m_dtMyStatChange;			/// 特定ステータス変化（ポテ名 ＝ 31）
		Dictionary<eRACE, CPoteAllStats>	m_dtSkillEffectiveRace;	/// 特定種族スキル効果（ポテ名 ＝ 32）
		Dictionary<eRACE, CPoteAllStats>	m_dtSortieRace;				/// 特定種族出撃（ポテ名 ＝ 33）
		CPoteInRange[]						m_pcPartyCost;				/// 特定範囲条件：パーティコスト（ポテ名 ＝ 25）
		CPoteInRange[]						m_pcTotalMana;				/// 特定範囲条件：総コスト（ポテ名 ＝ 26）
		CPoteInRange[]						m_pcBattleTime;				/// 特定範囲条件：戦闘経過時間（ポテ名 ＝ 29）
		CPoteInRange[]						m_pcOrganizeRace;			/// 特定範囲条件：デッキ編成時種族カウント（ポテ名 ＝ 28）
		/// <summary>
		/// Filled once at the end of the constructor from the deck's race counts, so later changes
		/// to the deck do not update it.
		/// </summary>
		double[]							m_pfOrganizeRace;			/// ↑↑↑ 実際に一致するものの抽出

		eRACE_B				m_bfSameRaceAtk;			/// 同族攻撃（ポテ名 ＝ 3）
		double[]			m_pfSameRaceAtk;			/// 同族攻撃（ポテ名 ＝ 3）
		double[]			m_pfRaceKillerAtk;			/// 種族キラー（ポテ名 ＝ 5）
		double[]			m_pfTypeKillerAtk;			/// タイプキラー（ポテ名 ＝ 5）
		double[]			m_pfCostKillerAtk;			/// コストキラー（ポテ名 ＝ 5）
		Dictionary<eUNIT_STATUS_B, double>	m_dtStatusKillerAtk;		/// ステータスキラー（ポテ名 ＝ 5）

		eUNIT_TYPE			m_ePriorityType;			/// 優先タイプ（ポテ名 ＝ 4）

		int					m_iAttackPosition;			/// 攻撃配置（ポテ名 ＝ 7）
		int					m_iDeckArrival;				/// デッキ同時行動（ポテ名 ＝ 8）

		eRACE_B				m_bfRaceRetreatDraw;			/// 引き下がり（種族）（ポテ名 ＝ 27）
		UInt32				m_bfCostRetreatDraw;			/// 引き下がり（コスト）（ポテ名 ＝ 27）

		int					m_iSkillOverWrite;			/// スキル上書き（ポテ名 ＝ 30）

		/// <summary>
		/// Allocates every container empty before the loop, so a unit with no usable potentials
		/// still answers every getter with zeros, empty dictionaries or empty arrays. Each
		/// organize-count slot is a disabled CPoteInRange.
		/// </summary>
		public CUnitPotencial(COneUnitData cUnitData, CDeck cDeck)
		{
			m_pfCategory				= new double[(int)ePOTENCIAL_CATEGORY.NUM];
			m_pfOwnerStat				= new double[(int)eUNIT_STATUS.NUM];
			m_pfInPartyFighting			= new double[(int)eUNIT_STATUS.NUM];
			m_pfSoloFighting			= new double[(int)eUNIT_STATUS.NUM];
			m_pfDeckOrganize			= new double[(int)eUNIT_STATUS.NUM];
			m_pfRegistration			= new double[(int)eUNIT_STATUS.NUM];
			m_pfOnGimmick				= new double[(int)eUNIT_STATUS.NUM];
			m_dtSympathy				= new Dictionary<int, CPoteSympathy>();
			m_dtWhileAttack				= new Dictionary<int, CPoteAccumulate>();
			m_dtWhileDamaged			= new Dictionary<int, CPoteAccumulate>();
			m_dtMyStatChange			= new Dictionary<eUNIT_STATUS_B, CPoteAllStats>();
			m_dtSkillEffectiveRace		= new Dictionary<eRACE, CPoteAllStats>();
			m_dtSortieRace				= new Dictionary<eRACE, CPoteAllStats>();
			m_pcPartyCost				= new CPoteInRange[0];
			m_pcTotalMana				= new CPoteInRange[0];
			m_pcBattleTime				= new CPoteInRange[0];
			m_pcOrganizeRace			= new CPoteInRange[(int)eRACE.NUM];
			for (int _i = 0; _i < (int)eRACE.NUM; _i++)
			{
				m_pcOrganizeRace[_i]	= new CPoteInRange();
			}
			m_bfSameRaceAtk				= eRACE_B.NONE;
			m_pfSameRaceAtk				= new double[(int)eRACE.NUM];
			m_pfRaceKillerAtk			= new double[(int)eRACE.NUM];
			m_pfTypeKillerAtk			= new double[(int)eUNIT_TYPE.NUM];
			// Ten cost-killer slots. Slot k-1 holds the bonus for cost k, matching the bit mapping
			// in the KILLER case and the index used by GetCostKillerAttack.
			m_pfCostKillerAtk			= new double[10];
			m_dtStatusKillerAtk			= new Dictionary<eUNIT_STATUS_B, double>();
			m_bfRaceRetreatDraw			= eRACE_B.NONE;
			m_bfCostRetreatDraw			= (UInt32)eUNIT_COST_B.NONE;

			m_ePriorityType				= eUNIT_TYPE.NONE;

			m_iAttackPosition			= 0;
			m_iDeckArrival				= 0;

			m_iSkillOverWrite			= 0;

			// Every potential is first added to its category total in m_pfCategory and then routed
			// by category. Array categories add up, while several cases keep only the first or the
			// last entry.
			foreach (CPotentialData _cPotential in cUnitData.Potential)
			{
				// Potentials whose ID is below 2 are skipped entirely and add nothing to any
				// total.
				if (_cPotential.ID < 2)
				{
					continue;
				}

				MPotentialMasterData _masterdata = _cPotential.masterdata;

				int _id = _masterdata.ID;
				int _potename = _masterdata.Potential_name;
				ePOTENCIAL_CATEGORY _category = (ePOTENCIAL_CATEGORY)_masterdata.Potential_category;

				eENEMY_ALLY _targetTeam = (eENEMY_ALLY)_masterdata.Target_enemy_ally;
				eUNIT_TYPE _type = (eUNIT_TYPE)_masterdata.Potential_type;

				eRACE _race = (eRACE)_masterdata.Potential_race;
				UInt32 _cost = (UInt32)_masterdata.Unit_cost_potencial;
				eUNIT_STATUS_B _status = (eUNIT_STATUS_B)_masterdata.Potential_status;

				double _num_ability = (double)_masterdata.Potential_number_ability;
				int _num_limit = (int)_masterdata.Potential_num_limit;

				eUNIT_STATUS_B _targe_status = (eUNIT_STATUS_B)_masterdata.Targe_status_flag_p;
				int _targe_max = (int)_masterdata.Targe_numeric_value_max_p;
				int _targe_min = (int)_masterdata.Targe_numeric_value_min_p;

				// When bit 0x0400 or 0x0800 of the status mask is set, and 0x0400 is one of them,
				// the value is negated before it is used. A value of 5 then adds -5 to the
				// category total and to every selected status.
				if (((int)_status & 0x0C00) != 0)
				{	// median or permillage
					if (((int)_status & 0x0400) != 0)
					{	// minuess
						_num_ability = -_num_ability;
					}
				}

				// HaveCategory reads this running total, so two potentials of one category worth
				// +5 and -5 sum to zero and make that category read as absent.
				m_pfCategory[(int)_category]	+= _num_ability;

				switch (_category)
				{
				case ePOTENCIAL_CATEGORY.NONE:
					for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
					{
						if (((int)_status & (1 << (_i - 1))) != 0)
						{
							m_pfOwnerStat[_i]			+= _num_ability;
						}
					}
					break;
				case ePOTENCIAL_CATEGORY.PAETY_POTENCIAL:
					for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
					{
						if (((int)_status & (1 << (_i - 1))) != 0)
						{
							m_pfInPartyFighting[_i]		+= _num_ability;
						}
					}
					break;
				case ePOTENCIAL_CATEGORY.SOLO_POTENCIAL:
					for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
					{
						if (((int)_status & (1 << (_i - 1))) != 0)
						{
							m_pfSoloFighting[_i]		+= _num_ability;
						}
					}
					break;
				case ePOTENCIAL_CATEGORY.ORGANIZE_POTENC:
					for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
					{
						if (((int)_status & (1 << (_i - 1))) != 0)
						{
							m_pfDeckOrganize[_i]		+= _num_ability;
						}
					}
					break;
				case ePOTENCIAL_CATEGORY.REGISTRATION_POTENCIAL:
					for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
					{
						if (((int)_status & (1 << (_i - 1))) != 0)
						{
							m_pfRegistration[_i]		+= _num_ability;
						}
					}
					break;
				case ePOTENCIAL_CATEGORY.SYMPATHY_POTENCIAL:
					// Sympathy entries are keyed by master ID. A second potential with an ID
					// already present is ignored, so its value is not added again.
					if (!m_dtSympathy.ContainsKey(_id))
					{
						CPoteSympathy _sympathy			= new CPoteSympathy();
						m_dtSympathy.Add(_id, _sympathy);
						for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
						{
							if (((int)_status & (1 << (_i - 1))) != 0)
							{
								_sympathy.m_pfChangeStats[_i]	+= _num_ability;
							}
						}
						_sympathy.m_iPoteName			= _potename;
					}
					break;

				case ePOTENCIAL_CATEGORY.SAME_RACE:
					// A race index r sets mask bit r-1. Race index 3, for example, sets bit value
					// 4, the same bit GetSameRaceAttack(cUnit, race) builds for its party query.
					m_bfSameRaceAtk				|= (eRACE_B)(1 << ((int)_race - 1));
					m_pfSameRaceAtk[(int)_race]	+= _num_ability;
					break;

				case ePOTENCIAL_CATEGORY.KILLER:
					// The checks run in a fixed order, type first, then race, then cost, then
					// status. Only the first field that is set decides the killer kind, and the
					// others are ignored.
					if (_type != eUNIT_TYPE.NONE)
					{	// tipe killer
						m_pfTypeKillerAtk[(int)_type]		+= _num_ability;
					}
					else if (_race != eRACE.NONE)
					{	// race killer
						m_pfRaceKillerAtk[(int)_race]		+= _num_ability;
					}
					else if (_cost != 0)
					{	// cost killer
						// Cost bit k, counted from 1, feeds slot k-1. A cost mask of 0x8 has bit 3
						// set, adds to slot 2, and GetCostKillerAttack(3) reads it back.
						for (int _i = 0; _i < 10; _i++)
						{
							if ((_cost & (1 << (_i + 1))) != 0)
							{
								m_pfCostKillerAtk[_i]		+= _num_ability;
							}
						}
					}
					else
					{	// status killer
						// Status-killer values are summed per exact target mask, so two potentials
						// aimed at the same mask share one dictionary entry.
						if (!m_dtStatusKillerAtk.ContainsKey(_targe_status))
						{
							m_dtStatusKillerAtk.Add(_targe_status, _num_ability);
						} else
						{
							m_dtStatusKillerAtk[_targe_status]	+= _num_ability;
						}
					}
					break;

				case ePOTENCIAL_CATEGORY.POSITION:
					// The value is truncated to int before it is added, so a fractional part is
					// dropped.
					m_iAttackPosition					+= (int)_num_ability;
					break;

				case ePOTENCIAL_CATEGORY.ARRIVAL:
					m_iDeckArrival						+= (int)_num_ability;
					break;

				case ePOTENCIAL_CATEGORY.PRIORITY:
					// The last potential with a non-NONE type wins, and a NONE type leaves the
					// earlier choice in place.
					if (_type != eUNIT_TYPE.NONE)
					{
						m_ePriorityType					= _type;
					}
					break;

				// Nothing beyond the category total is recorded here; HaveCategory(TWO_ATTACK) is
				// the only trace it leaves.
				case ePOTENCIAL_CATEGORY.TWO_ATTACK:
					break;

				case ePOTENCIAL_CATEGORY.EFFECT_ON_THE_GIMMICK:
					for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
					{
						if (((int)_status & (1 << (_i - 1))) != 0)
						{
							m_pfOnGimmick[_i]			+= _num_ability;
						}
					}
					break;

				case ePOTENCIAL_CATEGORY.EFFECT_WHILE_ATTACK:
					// As with sympathy, the first potential with a given ID is kept and later
					// duplicates add neither deltas nor a new limit.
					if (!m_dtWhileAttack.ContainsKey(_id))
					{
						CPoteAccumulate _attack			= new CPoteAccumulate();
						m_dtWhileAttack.Add(_id, _attack);
						for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
						{
							if (((int)_status & (1 << (_i - 1))) != 0)
							{
								_attack.m_pfChangeStats[_i]	+= _num_ability;
							}
						}
						_attack.m_fLimitValue			= _num_limit;
						_attack.m_iPoteName				= _potename;
					}
					break;

				case ePOTENCIAL_CATEGORY.EFFECT_WHILE_DAMAGED:
					if (!m_dtWhileDamaged.ContainsKey(_id))
					{
						CPoteAccumulate _damaged			= new CPoteAccumulate();
						m_dtWhileDamaged.Add(_id, _damaged);
						for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
						{
							if (((int)_status & (1 << (_i - 1))) != 0)
							{
								_damaged.m_pfChangeStats[_i]	+= _num_ability;
							}
						}
						_damaged.m_fLimitValue			= _num_limit;
						_damaged.m_iPoteName			= _potename;
					}
					break;

				case ePOTENCIAL_CATEGORY.RETREAT_CALL:
					// The race adds a bit to the retreat mask. The cost mask is ORed in only when
					// it does not exceed the TEN flag value, and a cost of 0 leaves the mask
					// unchanged.
					if (_race != eRACE.NONE)
					{
						m_bfRaceRetreatDraw				|= (eRACE_B)(1 << ((int)_race - 1));
					}
					if (_cost <= (UInt32)eUNIT_COST_B.TEN)
					{
						m_bfCostRetreatDraw				|= _cost;
					}
					break;

				case ePOTENCIAL_CATEGORY.COST_PARTY_EXACTLY:
					// The array grows by one for each matching potential, so several windows of
					// the same kind can apply at once and each keeps its own bounds.
					Array.Resize(ref m_pcPartyCost, m_pcPartyCost.Length + 1);
					m_pcPartyCost[m_pcPartyCost.Length - 1]			= new CPoteInRange(_targe_max, _targe_min, _status, _num_ability);
					break;

				case ePOTENCIAL_CATEGORY.MANA_STRENGTHEN:
					Array.Resize(ref m_pcTotalMana, m_pcTotalMana.Length + 1);
					m_pcTotalMana[m_pcTotalMana.Length - 1]			= new CPoteInRange(_targe_max, _targe_min, _status, _num_ability);
					break;

				case ePOTENCIAL_CATEGORY.TIME_REINFORCE:
					Array.Resize(ref m_pcBattleTime, m_pcBattleTime.Length + 1);
					m_pcBattleTime[m_pcBattleTime.Length - 1]		= new CPoteInRange(_targe_max, _targe_min, _status, _num_ability);
					break;

				case ePOTENCIAL_CATEGORY.ORGANIZE_COUNT:
					// One window per race index: Set overwrites, so a later organize-count
					// potential for the same race replaces the earlier one.
					m_pcOrganizeRace[(int)_race].Set(_targe_max, _targe_min, _status, _num_ability);
					break;

				case ePOTENCIAL_CATEGORY.SKILL_OVERWRITE:
					// Plain assignment, so the last skill-overwrite potential wins, and
					// SetSkillOverWrite can replace the value later.
					m_iSkillOverWrite				= (int)_num_ability;
					break;

				case ePOTENCIAL_CATEGORY.CONDITIONS_REINFORCE:
					// Keyed by the target status mask. The first potential for a mask is kept and
					// later ones with the same mask are ignored.
					if (!m_dtMyStatChange.ContainsKey(_targe_status))
					{
						CPoteAllStats _stat			= new CPoteAllStats();
						m_dtMyStatChange.Add(_targe_status, _stat);
						for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
						{
							if (((int)_status & (1 << (_i - 1))) != 0)
							{
								_stat.m_pfChangeStats[_i]	+= _num_ability;
							}
						}
					}
					break;

				case ePOTENCIAL_CATEGORY.EFFECTIVE_RACE_POTENCIAL:
					CPoteAllStats _skill;
					if (!m_dtSkillEffectiveRace.ContainsKey(_race))
					{
						_skill			= new CPoteAllStats();
						m_dtSkillEffectiveRace.Add(_race, _skill);
					} else
					{
						_skill			= m_dtSkillEffectiveRace[_race];
					}
					// The team filter is overwritten by each potential for this race, while the
					// deltas add up, so the last potential decides the filter for all of them.
					_skill.m_eEnemyAlly	= _targetTeam;
					for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
					{
						if (((int)_status & (1 << (_i - 1))) != 0)
						{
							_skill.m_pfChangeStats[_i]	+= _num_ability;
						}
					}
					break;

				case ePOTENCIAL_CATEGORY.BUILD_RACE_POTENCIAL:
					CPoteAllStats _sortie;
					if (!m_dtSortieRace.ContainsKey(_race))
					{
						_sortie			= new CPoteAllStats();
						m_dtSortieRace.Add(_race, _sortie);
					} else
					{
						_sortie			= m_dtSortieRace[_race];
					}
					for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
					{
						if (((int)_status & (1 << (_i - 1))) != 0)
						{
							_sortie.m_pfChangeStats[_i]	+= _num_ability;
						}
					}
					break;

				default:
					break;
				}
			}

			// For each race, the deck's unit count for that race is tested against that race's
			// window. Matching windows add their deltas here, and disabled windows add nothing.
			m_pfOrganizeRace		= new double[(int)eUNIT_STATUS.NUM];
			for (int _i = 0; _i < m_pcOrganizeRace.Length; _i++)
			{
				for (int _y = (int)eUNIT_STATUS.FIRST_STAB; _y < (int)eUNIT_STATUS.NUM; _y++)
				{
					if (m_pcOrganizeRace[_i].IsMatch(cDeck.UnitRaceNum((eRACE)_i)))
					{
						m_pfOrganizeRace[_y]	+= m_pcOrganizeRace[_i].m_pfChangeStats[_y];
					}
				}
			}

			// A non-zero debug value injects one extra potential. It uses the same negation rule
			// and category total, but it reaches per-status totals only for the NONE category.
			if (Mathd.Abs(CDebugParam.Instance.FakePotencialValue) > 0)
			{
				eUNIT_STATUS_B _status	= (eUNIT_STATUS_B)CDebugParam.Instance.FakePotencialStatus;
				double _num_ability	= CDebugParam.Instance.FakePotencialValue;
				if (((int)_status & 0x0C00) != 0)
				{	// median or permillage
					if (((int)_status & 0x0400) != 0)
					{	// minuess
						_num_ability = -_num_ability;
					}
				}
				m_pfCategory[CDebugParam.Instance.FakePotencialCategory]		+= _num_ability;
				for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
				{
					if (((int)_status & (1 << (_i - 1))) != 0)
					{
						switch ((ePOTENCIAL_CATEGORY)CDebugParam.Instance.FakePotencialCategory)
						{
						case ePOTENCIAL_CATEGORY.NONE:
							m_pfOwnerStat[_i]		+= _num_ability;
							break;
						}
					}
				}
			}

			// The format reads potential slots 0 to 8, so Potential must hold at least nine
			// entries when this line runs.
			CMapMan.AddLog(string.Format("PO {0} {1} {2} {3} {4} {5:0.0} {6} {7:0.0} {8} {9:0.0}  {10} {11:0.0} {12} {13:0.0} {14} {15:0.0} {16} {17:0.0} {18} {19:0.0} {20} {21:0.0}",
				cUnitData.ID, cUnitData.UnitNo, cUnitData.Level, cUnitData.SkillUse,
				cUnitData.Potential[0].ID, cUnitData.Potential[0].Value,
				cUnitData.Potential[1].ID, cUnitData.Potential[1].Value,
				cUnitData.Potential[2].ID, cUnitData.Potential[2].Value,
				cUnitData.Potential[3].ID, cUnitData.Potential[3].Value,
				cUnitData.Potential[4].ID, cUnitData.Potential[4].Value,
				cUnitData.Potential[5].ID, cUnitData.Potential[5].Value,
				cUnitData.Potential[6].ID, cUnitData.Potential[6].Value,
				cUnitData.Potential[7].ID, cUnitData.Potential[7].Value,
				cUnitData.Potential[8].ID, cUnitData.Potential[8].Value));

			for (int _i = (int)eUNIT_STATUS.FIRST_STAB; _i < (int)eUNIT_STATUS.NUM; _i++)
			{
				// NEGATIVE and POSITIVE are left out of this status log, and values that
				// CMath.IsInfiniteZero treats as zero are not written.
				if (_i == (int)eUNIT_STATUS.NEGATIVE || _i == (int)eUNIT_STATUS.POSITIVE)
				{
					continue;
				}

				double _value			= GetOwnChange((eUNIT_STATUS)_i);
				if (CMath.IsInfiniteZero(_value))
				{
					continue;
				}

				CMapMan.AddLog(string.Format("{0} {1}", ((eUNIT_STATUS)_i), _value.ToString("+0.0;-0.0")));
			}

			for (int _i = (int)eRACE.FLYER; _i < (int)eRACE.NUM; _i++)
			{
				double _sameatk			= GetSameRaceAttack((eRACE)_i);
				if (CMath.IsInfiniteZero(_sameatk))
				{
					continue;
				}
				CMapMan.AddLog(string.Format("{0} +{1:0.0}", (eRACE)_i, _sameatk));
			}

			for (int _i = (int)eRACE.FLYER; _i < (int)eRACE.NUM; _i++)
			{
				double _raceatk			= GetRaceKillerAttack((eRACE)_i);
				if (CMath.IsInfiniteZero(_raceatk))
				{
					continue;
				}
				CMapMan.AddLog(string.Format("{0} +{1:0.0}", (eRACE)_i, _raceatk));
			}

			for (int _i = 0; _i < 10; _i++)
			{
				double _costatk			= GetCostKillerAttack(_i + 1);
				if (CMath.IsInfiniteZero(_costatk))
				{
					continue;
				}
				CMapMan.AddLog(string.Format("{0} +{1:0.0}", (eRACE)_i, _costatk));
			}

			foreach (KeyValuePair<eUNIT_STATUS_B, double> _pairstat in m_dtStatusKillerAtk)
			{
				CMapMan.AddLog(string.Format("{0} +{1:0.0}", _pairstat.Key, _pairstat.Value));
			}

			// Type-killer logging starts at type index 2, so lower type indices are never written
			// to the log.
			for (int _i = 2; _i < (int)eUNIT_TYPE.NUM; _i++)
			{
				double _typeatk			= GetTypeKillerAttack((eUNIT_TYPE)_i);
				if (CMath.IsInfiniteZero(_typeatk))
				{
					continue;
				}
				CMapMan.AddLog(string.Format("{0} +{1:0.0}", (eUNIT_TYPE)_i, _typeatk));
			}

			eUNIT_TYPE _typepriority	= GetPriorityType();
			if (_typepriority != eUNIT_TYPE.NONE)
			{
				CMapMan.AddLog(string.Format("{0}", _typepriority));
			}

			if (HaveCategory(ePOTENCIAL_CATEGORY.TWO_ATTACK))
			{
				CMapMan.AddLog("-");
			}

			if (HaveCategory(ePOTENCIAL_CATEGORY.POSITION))
			{
				CMapMan.AddLog(string.Format("{0}", GetCategoryValue(ePOTENCIAL_CATEGORY.POSITION)));
			}

			if (HaveCategory(ePOTENCIAL_CATEGORY.ARRIVAL))
			{
				CMapMan.AddLog(string.Format("{0}", GetCategoryValue(ePOTENCIAL_CATEGORY.ARRIVAL)));
			}

			if (HaveCategory(ePOTENCIAL_CATEGORY.FIGHTING_TIMEOVER_JUDGMENT))
			{
				CMapMan.AddLog(string.Format("{0:0.0}", GetCategoryValue(ePOTENCIAL_CATEGORY.FIGHTING_TIMEOVER_JUDGMENT)));
			}

			if (HaveCategory(ePOTENCIAL_CATEGORY.DEATH_FIGHTING_TIME))
			{
				CMapMan.AddLog(string.Format("{0}", GetCategoryValue(ePOTENCIAL_CATEGORY.DEATH_FIGHTING_TIME)));
			}
		}

		/// <summary>
		/// The finalizer only calls Dispose, which suppresses further finalization; nothing is
		/// released because the object holds only managed arrays and dictionaries.
		/// </summary>
		~CUnitPotencial()
		{
			this.Dispose();
		}

		public void Dispose()
		{
			System.GC.SuppressFinalize(this);
		}

		public double GetOwnChange(eUNIT_STATUS eStatus)
		{
			return m_pfOwnerStat[(int)eStatus];
		}

		/// <summary>
		/// Returns only the unconditional per-status arrays. Any other category, including the
		/// conditional ones, yields 0.
		/// </summary>
		public double GetCategoryChange(ePOTENCIAL_CATEGORY eCategory, eUNIT_STATUS eStatus)
		{
			switch (eCategory)
			{
			case ePOTENCIAL_CATEGORY.NONE:
				return m_pfOwnerStat[(int)eStatus];
			case ePOTENCIAL_CATEGORY.PAETY_POTENCIAL:
				return m_pfInPartyFighting[(int)eStatus];
			case ePOTENCIAL_CATEGORY.SOLO_POTENCIAL:
				return m_pfSoloFighting[(int)eStatus];
			case ePOTENCIAL_CATEGORY.ORGANIZE_POTENC:
				return m_pfDeckOrganize[(int)eStatus];
			case ePOTENCIAL_CATEGORY.REGISTRATION_POTENCIAL:
				return m_pfRegistration[(int)eStatus];
			case ePOTENCIAL_CATEGORY.EFFECT_ON_THE_GIMMICK:
				return m_pfOnGimmick[(int)eStatus];
			default:
				return 0.0d;
			}
		}

		/// <summary>
		/// These getters return the internal dictionaries themselves, so a caller that changes them
		/// changes what this object's sums read.
		/// </summary>
		public Dictionary<int, CPoteAccumulate> GetWhileAttackDict()
		{
			return m_dtWhileAttack;
		}

		public Dictionary<int, CPoteAccumulate> GetWhileDamagedDict()
		{
			return m_dtWhileDamaged;
		}

		public Dictionary<eUNIT_STATUS_B, CPoteAllStats> GetMyStatChangeDict()
		{
			return m_dtMyStatChange;
		}

		public Dictionary<eRACE, CPoteAllStats> GetSkillEffectiveRaceDict()
		{
			return m_dtSkillEffectiveRace;
		}

		public Dictionary<eRACE, CPoteAllStats> GetSortieRaceDict()
		{
			return m_dtSortieRace;
		}

		public Dictionary<int, CPoteSympathy> GetSympathyDict()
		{
			return m_dtSympathy;
		}

		public bool HaveSympathy(int iPoteID)
		{
			return m_dtSympathy.ContainsKey(iPoteID);
		}

		public double GetSympathyChange(int iPoteID, eUNIT_STATUS eStatus)
		{
			if (m_dtSympathy.ContainsKey(iPoteID))
			{
				return m_dtSympathy[iPoteID].m_pfChangeStats[(int)eStatus];
			} else
			{
				return 0.0d;
			}
		}

		/// <summary>
		/// Counts units in the party list that are fighting and hold the same sympathy ID, and
		/// stops at two. If this object lacks the ID, it returns false without looking at the
		/// party. Example: three fighting units, two of them holding ID 40, return true.
		/// </summary>
		public bool OneSympathyAvailable(CUnitBase cUnit, int iPoteID)
		{
			if (m_dtSympathy.ContainsKey(iPoteID))
			{
				int			_count		= 0;
				for (int _i = 0; _i < cUnit.ParentParty().m_pUnits.Length; _i++)
				{
					CUnitBase	_anotherUnit	= cUnit.ParentParty().m_pUnits[_i];
					if (_anotherUnit == null || !_anotherUnit.IsFighting())
					{
						continue;
					}

					if (!_anotherUnit.m_cPotencial.m_dtSympathy.ContainsKey(iPoteID))
					{
						continue;
					}

					_count++;

					if (_count >= 2)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Adds every sympathy delta for the status whose ID is shared by at least two fighting
		/// party members; zero deltas are skipped before the party scan.
		/// </summary>
		public double AllSympathyAvailable(CUnitBase cUnit, eUNIT_STATUS eStatus)
		{
			double		_sum		= 0;
			foreach (int _iPoteID in m_dtSympathy.Keys)
			{
				double	_factor		= m_dtSympathy[_iPoteID].m_pfChangeStats[(int)eStatus];
				if (CMath.IsInfiniteZero(_factor))
				{
					continue;
				}

				if (OneSympathyAvailable(cUnit, _iPoteID))
				{
					_sum				+= _factor;
				}
			}
			return _sum;
		}

		/// <summary>
		/// Adds the party-potential delta of every fighting unit in cUnit's party. It does not
		/// check whether cUnit itself is fighting.
		/// </summary>
		public double InPartyAvailable(CUnitBase cUnit, eUNIT_STATUS eStatus)
		{
			double		_sum		= 0;

			for (int _i = 0; _i < cUnit.ParentParty().m_pUnits.Length; _i++)
			{
				CUnitBase	_anotherUnit	= cUnit.ParentParty().m_pUnits[_i];
				if (_anotherUnit == null || !_anotherUnit.IsFighting())
				{
					continue;
				}

				_sum					+= _anotherUnit.m_cPotencial.GetCategoryChange(ePOTENCIAL_CATEGORY.PAETY_POTENCIAL, eStatus);
			}
			return _sum;
		}

		/// <summary>
		/// Applies only when cUnit is fighting and GetFightingUnits(true) reports exactly one. The
		/// value comes from cUnit's own potential object, not from this instance.
		/// </summary>
		public double IsSoloAvailable(CUnitBase cUnit, eUNIT_STATUS eStatus)
		{
			if (cUnit.IsFighting() && cUnit.ParentParty().GetFightingUnits(true) == 1)
			{
				return cUnit.m_cPotencial.GetCategoryChange(ePOTENCIAL_CATEGORY.SOLO_POTENCIAL, eStatus);
			} else
			{
				return 0.0d;
			}
		}

		/// <summary>
		/// Depends on the party's gimmick state, not the unit's own, and reads cUnit's potential
		/// object as IsSoloAvailable does.
		/// </summary>
		public double IsOnGimmick(CUnitBase cUnit, eUNIT_STATUS eStatus)
		{
			if (cUnit.IsFighting() && cUnit.ParentParty().IsOnGimmick())
			{
				return cUnit.m_cPotencial.GetCategoryChange(ePOTENCIAL_CATEGORY.EFFECT_ON_THE_GIMMICK, eStatus);
			} else
			{
				return 0.0d;
			}
		}

		/// <summary>
		/// Each entry adds min(delta × normal-attack count, its limit). With delta 2, four attacks
		/// and limit 5, that is min(8, 5) = 5. When bOne is true, the raw delta is added with no
		/// count and no cap.
		/// </summary>
		public double IsWhileAttack(CUnitBase cUnit, eUNIT_STATUS eStatus, bool bOne = false)
		{
			if (cUnit.IsFighting())
			{
				double	_sum		= 0;
				foreach (int _iPoteID in m_dtWhileAttack.Keys)
				{
					double	_factor		= m_dtWhileAttack[_iPoteID].m_pfChangeStats[(int)eStatus];
					if (CMath.IsInfiniteZero(_factor))
					{
						continue;
					}

					if (!bOne)
					{
						_sum				+= Mathd.Min(_factor * cUnit.NormalAttackCount, m_dtWhileAttack[_iPoteID].m_fLimitValue);
					} else
					{
						_sum				+= _factor;
					}
				}
				return _sum;
			} else
			{
				return 0.0d;
			}
		}

		/// <summary>
		/// Mirrors IsWhileAttack but scales by the unit's damaged count. Example: delta 1.5, three
		/// hits and limit 10 give 4.5.
		/// </summary>
		public double IsWhileDamaged(CUnitBase cUnit, eUNIT_STATUS eStatus, bool bOne = false)
		{
			if (cUnit.IsFighting())
			{
				double	_sum		= 0;
				foreach (int _iPoteID in m_dtWhileDamaged.Keys)
				{
					double	_factor		= m_dtWhileDamaged[_iPoteID].m_pfChangeStats[(int)eStatus];
					if (CMath.IsInfiniteZero(_factor))
					{
						continue;
					}

					if (!bOne)
					{
						_sum				+= Mathd.Min(_factor * cUnit.NormalDamagedCount, m_dtWhileDamaged[_iPoteID].m_fLimitValue);
					} else
					{
						_sum				+= _factor;
					}
				}
				return _sum;
			} else
			{
				return 0.0d;
			}
		}

		/// <summary>
		/// The category value is read as a percentage. A value of 30 gives a threshold of 0.3, so
		/// fLastPer 0.35 returns true and 0.25 returns false.
		/// </summary>
		public bool IsDeathTolerance(CUnitBase cUnit, double fLastPer)
		{
			if (HaveCategory(ePOTENCIAL_CATEGORY.DEATH_TOLERANCE) && cUnit.IsFighting() &&
				fLastPer >= GetCategoryValue(ePOTENCIAL_CATEGORY.DEATH_TOLERANCE) * 0.01)
			{
				return true;
			}
			return false;
		}

		public double GetSameRaceAttack(eRACE eRace)
		{
			return m_pfSameRaceAtk[(int)eRace];
		}

		/// <summary>
		/// Tests the race mask, not the values, so a race whose same-race values sum to zero or
		/// less still makes this true.
		/// </summary>
		public bool HaveSameRaceAttack()
		{
			if (m_bfSameRaceAtk == eRACE_B.NONE)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the stored value only when it is positive and the party query reports at least
		/// one unit of that race for cUnit. Otherwise it returns 0.
		/// </summary>
		public double GetSameRaceAttack(CUnitBase cUnit, eRACE eRace)
		{
			if (GetSameRaceAttack(eRace) > 0 && cUnit.ParentParty().GetRaceUnits((eRACE_B)(1 << ((int)eRace - 1)), cUnit) >= 1)
			{
				return GetSameRaceAttack(eRace);
			}
			return 0;
		}

		public double GetRaceKillerAttack(eRACE eRace)
		{
			return m_pfRaceKillerAtk[(int)eRace];
		}

		/// <summary>
		/// iCost counts from 1, so valid costs are 1 to 10, matching the ten slots.
		/// </summary>
		public double GetCostKillerAttack(int iCost)
		{
			return m_pfCostKillerAtk[iCost - 1];
		}

		/// <summary>
		/// An entry counts when every bit of its key is present in bfStat. Key 0x5 matches bfStat
		/// 0x7 but not bfStat 0x4.
		/// </summary>
		public double GetStatusKillerAttack(eUNIT_STATUS_B bfStat)
		{
			double		_sum		= 0;
			foreach (KeyValuePair<eUNIT_STATUS_B, double> _pairstat in m_dtStatusKillerAtk)
			{
				if ((_pairstat.Key & bfStat) == _pairstat.Key)
				{
					_sum				+= _pairstat.Value;
				}
			}
			return _sum;
		}

		public Dictionary<eUNIT_STATUS_B, double> GetStatusKillerDict()
		{
			return m_dtStatusKillerAtk;
		}

		public double GetTypeKillerAttack(eUNIT_TYPE eType)
		{
			return m_pfTypeKillerAtk[(int)eType];
		}

		public eUNIT_TYPE GetPriorityType()
		{
			return m_ePriorityType;
		}

		public bool HaveCategory(ePOTENCIAL_CATEGORY eCategory)
		{
			if (CMath.IsInfiniteZero(m_pfCategory[(int)eCategory]))
			{
				return false;
			}
			return true;
		}

		public double GetCategoryValue(ePOTENCIAL_CATEGORY eCategory)
		{
			return m_pfCategory[(int)eCategory];
		}

		public int AttackPosition()
		{
			return m_iAttackPosition;
		}

		public int DeckArrival()
		{
			return m_iDeckArrival;
		}

		public eRACE_B GetRaceRetreatDraw()
		{
			return m_bfRaceRetreatDraw;
		}

		public UInt32 GetCostRetreatDraw()
		{
			return m_bfCostRetreatDraw;
		}

		/// <summary>
		/// Returns the live arrays for the four range categories and null for any other category.
		/// </summary>
		public CPoteInRange[] GetInRange(ePOTENCIAL_CATEGORY eCategory)
		{
			switch (eCategory)
			{
			case ePOTENCIAL_CATEGORY.COST_PARTY_EXACTLY:
				return m_pcPartyCost;
			case ePOTENCIAL_CATEGORY.MANA_STRENGTHEN:
				return m_pcTotalMana;
			case ePOTENCIAL_CATEGORY.TIME_REINFORCE:
				return m_pcBattleTime;
			case ePOTENCIAL_CATEGORY.ORGANIZE_COUNT:
				return m_pcOrganizeRace;
			default:
				return null;
			}
		}

		/// <summary>
		/// Range checks run only while cUnit is fighting. Party cost, current cost and remaining
		/// game time are each compared after truncation to int, and the organize-count total
		/// precomputed in the constructor is added at the end.
		/// </summary>
		public double IsInRange(CUnitBase cUnit, eUNIT_STATUS eStatus)
		{
			double		_sum		= 0;

			if (cUnit.IsFighting())
			{
				for (int _i = 0; _i < m_pcPartyCost.Length; _i++)
				{
					if (!m_pcPartyCost[_i].IsMatch(cUnit.ParentParty().GetFightingUnitsCost()))
					{
						continue;
					}
					_sum			+= m_pcPartyCost[_i].m_pfChangeStats[(int)eStatus];
				}

				for (int _i = 0; _i < m_pcTotalMana.Length; _i++)
				{
					if (!m_pcTotalMana[_i].IsMatch((int)cUnit.ParentParty().NowCost()))
					{
						continue;
					}
					_sum			+= m_pcTotalMana[_i].m_pfChangeStats[(int)eStatus];
				}

				for (int _i = 0; _i < m_pcBattleTime.Length; _i++)
				{
					if (!m_pcBattleTime[_i].IsMatch((int)CMapMan.Instance.RemainingGameTime()))
					{
						continue;
					}
					_sum			+= m_pcBattleTime[_i].m_pfChangeStats[(int)eStatus];
				}

				_sum			+= m_pfOrganizeRace[(int)eStatus];
			}

			return _sum;
		}

		/// <summary>
		/// Adds each condition entry whose status mask AnyStatusMatched reports on the unit's skill
		/// totals. Nothing is added while the unit is not fighting.
		/// </summary>
		public double IsStatChange(CUnitBase cUnit, eUNIT_STATUS eStatus)
		{
			double		_sum		= 0;

			if (cUnit.IsFighting())
			{
				foreach (KeyValuePair<eUNIT_STATUS_B, CPoteAllStats> _pair in m_dtMyStatChange)
				{
					if (cUnit.m_cSkillTotal.AnyStatusMatched(_pair.Key))
					{
						_sum		+= m_dtMyStatChange[_pair.Key].m_pfChangeStats[(int)eStatus];
					}
				}
			}

			return _sum;
		}

		/// <summary>
		/// Target races add their deltas only when the target is a unit. An entry marked ALLY is
		/// skipped for a target on cUnit's team, and a race listed twice on the target adds twice.
		/// Sortie-race entries add whenever the party reports a sortie unit of that race.
		/// </summary>
		public double IsRaceMatch(CUnitBase cUnit, eUNIT_STATUS eStatus, CBaseActor cTarget)
		{
			double		_sum		= 0;

			if (cUnit.IsFighting())
			{
				if (cTarget != null && cTarget.IsUnit())
				{
					CUnitBase	_target	= (cTarget as CUnitBase);
					for (int _i = 0; _i < CUnitBase.NUM_RACE; _i++)
					{
						if (m_dtSkillEffectiveRace.ContainsKey(_target.m_peRace[_i]))
						{
							if (m_dtSkillEffectiveRace[_target.m_peRace[_i]].m_eEnemyAlly == eENEMY_ALLY.ALLY && cUnit.m_eTeam == _target.m_eTeam)
							{
								continue;
							}
							_sum	+= m_dtSkillEffectiveRace[_target.m_peRace[_i]].m_pfChangeStats[(int)eStatus];
						}
					}
				}

				foreach (KeyValuePair<eRACE, CPoteAllStats> _pair in m_dtSortieRace)
				{
					if (cUnit.ParentParty().IsSortieRaceUnit(_pair.Key))
					{
						_sum		+= m_dtSortieRace[_pair.Key].m_pfChangeStats[(int)eStatus];
					}
				}
			}

			return _sum;
		}

		public int GetSkillOverWrite()
		{
			return m_iSkillOverWrite;
		}

		public void SetSkillOverWrite(int iNewID)
		{
			m_iSkillOverWrite	= iNewID;
		}

		// パーティ・編成効果
		// +自身強化＋パーティ参加＋ソロ＋特定範囲条件＋特定ステータス変化＋編成効果
		public double GetTotalSum(CUnitBase cUnit, eUNIT_STATUS eStatus, CBaseActor cTarget = null)
		{
			// Each part already returns 0 when its condition fails, so the plain sum is the whole
			// conditional result. The deck's own status change and the target race match enter
			// only here.
			return
				GetOwnChange(eStatus) +
				InPartyAvailable(cUnit, eStatus)+
				IsSoloAvailable(cUnit, eStatus)+
				AllSympathyAvailable(cUnit, eStatus)+
				IsOnGimmick(cUnit, eStatus)+
				IsWhileAttack(cUnit, eStatus)+
				IsWhileDamaged(cUnit, eStatus)+
				IsInRange(cUnit, eStatus)+
				IsStatChange(cUnit, eStatus)+
				cUnit.ParentParty().m_cDeck.GetStatChange(eStatus)+
				IsRaceMatch(cUnit, eStatus, cTarget);
		}

		/// <summary>
		/// Appends only parts that are greater than zero, so negative components are missing from
		/// the text. It also leaves out the race-match part that GetTotalSum includes.
		/// </summary>
		public void GetTotalText(CUnitBase cUnit, eUNIT_STATUS eStatus, ref StringBuilder cText)
		{
			double		_ownChange			= GetOwnChange(eStatus);
			if (_ownChange > 0)
			{
				cText.Append(string.Format("+P自身強化{0} ", _ownChange));
			}

			double		_partyChange		= InPartyAvailable(cUnit, eStatus);
			if (_partyChange > 0)
			{
				cText.Append(string.Format("+Pパーティ参加{0} ", _partyChange));
			}

			double		_soloChange			= IsSoloAvailable(cUnit, eStatus);
			if (_soloChange > 0)
			{
				cText.Append(string.Format("+Pソロ{0} ", _soloChange));
			}

			double		_sympathyChange		= AllSympathyAvailable(cUnit, eStatus);
			if (_sympathyChange > 0)
			{
				cText.Append(string.Format("+P共感{0} ", _sympathyChange));
			}

			double		_gimmickChange			= IsOnGimmick(cUnit, eStatus);
			if (_gimmickChange > 0)
			{
				cText.Append(string.Format("+Pギミック上発動{0}", _gimmickChange));
			}

			double		_whileAtkChange			= IsWhileAttack(cUnit, eStatus);
			if (_whileAtkChange > 0)
			{
				cText.Append(string.Format("+P与通常攻撃回数{0}", _whileAtkChange));
			}

			double		_whileDmgChange			= IsWhileDamaged(cUnit, eStatus);
			if (_whileDmgChange > 0)
			{
				cText.Append(string.Format("+P被通常攻撃回数{0}", _whileDmgChange));
			}

			double		_rangeChange			= IsInRange(cUnit, eStatus);
			if (_rangeChange > 0)
			{
				cText.Append(string.Format("+P特定範囲条件{0}", _rangeChange));
			}

			double		_statsChange			= IsStatChange(cUnit, eStatus);
			if (_statsChange > 0)
			{
				cText.Append(string.Format("+P特定ステータス変化{0}", _statsChange));
			}

			double		_deckChange				= cUnit.ParentParty().m_cDeck.GetStatChange(eStatus);
			if (_deckChange > 0)
			{
				cText.Append(string.Format("+P編成効果{0} ", _deckChange));
			}
		}

		public string Dump()
		{
			// Always returns an empty string.
			string		_text			= string.Empty;




			return _text;
		}
	}
}
