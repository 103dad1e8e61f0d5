/*
 * Holds the tunable game settings as serializable groups with default values, gathered on
 * CGameParam, a behaviour that makes itself reachable through the static Instance when it wakes.
 * Most fields are read as they stand, but a few groups hold tables or values derived from other
 * fields, and Reset rebuilds them by running Battle.ReCalc, Party.SightCalc and Tower.RangeCalc.
 * Reset runs on Start and again from OnValidate when values change in the editor. Lookups such as
 * GetNPCHandicap, GetSight and GetOccupationRange only return usable results after it has run.
 * Several defaults are written as float literals and are widened to double.
 */
using System;
using Ord.Common;
using Ord.Common.Enum;
using UnityEngine;
using Path = System.IO.Path;
using Ord.Client.Menu;
using System.Xml.Serialization;
using System.IO;

namespace Ord.Client
{
	[ Serializable ]
	public class CTimeParam
	{
        public double   OneGameTime     = 3 * 60;
        public double   NextBattle      = 60;
		public double   RapidFixedUpdateTime	= 0.0033333f;
	}
	
	[ Serializable ]
	public class CManaParam
	{
        public double Initial = 2.0f;
        public double UpdateOneSecondType1 = 5.0f;
        public double UpdateOneSecondType2 = 8.0f;
        public double UpdateOneSecondType3 = 12.0f;
		    public double Middle			= 0.5f;
        public double MaxMiddle = 40.0f;
        public double MaxMana = 30.0f;
	}

    /// <summary>
    /// NPC strength setting for one rank: multipliers for HP and attack, plus whether skills are
    /// used. The parameterless constructor gives BRONZE_5, factors of 1 and no skills; the
    /// rank-only one keeps factors of 1 but turns skills on.
    /// </summary>
    [Serializable]
    public class CNPCHandicap
    {
        public eGOD_RANK_NAME Rank;
        public double HPPer;
        public double AtkPer;
        public bool UseSkill;

        public CNPCHandicap()
        {
            this.Rank = eGOD_RANK_NAME.BRONZE_5;
            this.HPPer = 1.0f;
            this.AtkPer = 1.0f;
            this.UseSkill = false;
        }

        public CNPCHandicap(eGOD_RANK_NAME _Rank)
        {
            this.Rank = _Rank;
            this.HPPer = 1.0f;
            this.AtkPer = 1.0f;
            this.UseSkill = true;
        }

        public CNPCHandicap(eGOD_RANK_NAME _Rank, double _HPPer, double _AtkPer, bool _UseSkill)
        {
            this.Rank = _Rank;
            this.HPPer = _HPPer;
            this.AtkPer = _AtkPer;
            this.UseSkill = _UseSkill;
        }
    }

    [Serializable]
	public class CBattleParam
	{
		public double  FreeTime				= 0.5f;
        public double  PreAttackTime			= 0.5f;
        public double  AttackingTime			= 0.05;
        public double  PostAttackTime			= 1.0f;
        public double  DamageTime				= 0.8;
        public double  AttackCoolDownTime		= 1.65;
        public double  AttackLockonTime		= 2.5f;

        public double  SkillRangeExpand		= 0;
        public bool    NoKnockbackBySkill		= true;
        public double  SkillDamageAddition		= 0;
        public double  AttackPowerAddition		= 0;
        public double  MaxHPAddition			= 0;

        public double  PartyMoveSpeed			= 1.05 * 100;
        public double  AttackMoveSpeed			= 0;
		                                      
        public double  SkillRangeFactor		= 1.0f;
        public double  SkillChargeFactor		= 1.0f;
        public double  SkillDurationFactor     = 1.0f;
        public double  SkillDamageFactor		= 1.0f;
        public double  AttackPowerFactor		= 1.0f;
        public double  MaxHPFactor				= 1.0f;

        public double  AttackSearch			= 15;
        /// <summary>
        /// The default equals AttackSearch squared; ReCalc recomputes it from AttackSearch, so a
        /// value edited here is overwritten.
        /// </summary>
        public double  AttackSearchSq			= 225;
        public double  AvoidMatesFactor		= 0.1;

        public double  KnockBackSpeed			= 1.0f;
        public double  Dumper					= 0.5f;
        public double  BulletTime				= 0.8;
        public double  CastTime				= 0.1;

        public double  MaxDamage				= 999;

        public double MaxBuffDebuffStrength = 200.0f;

        public double CriticalFactor = 1.5f;

        public double NPCSkillInterval = 2;
        public double NPCSkillDelay_HPDamage = 3;
        public double NPCSkillDelay_HPRecover = 0.3;
        public double NPCSkillDelay_Buff = 0.3;
        public double NPCSkillDelay_DeBuff = 3;

        public double NPCAttackSpace		    = 5;
        public double NPCAttackSpacePlus		= 1;
        public double NPCAttackBoidsFactor		= 1.5;

        public bool NPCNoTargetEnemy			= false;

        /// <summary>
        /// Breakpoints for ReCalc, in ascending rank order. Each entry applies from its rank until
        /// the next entry's rank, and the first entry also covers every rank below it. With these
        /// values, ranks below GOLD_5 get 0.4 HP and attack without skills, and GOLD_5 and above
        /// get 0.6.
        /// </summary>
        public CNPCHandicap[] NPCHandicapSetting_World = { new CNPCHandicap(eGOD_RANK_NAME.BRONZE_5, 0.4f, 0.4f, false),
                                                           new CNPCHandicap(eGOD_RANK_NAME.GOLD_5, 0.6f, 0.6f, false)};

        /// <summary>
        /// A single entry, so every rank in the event table gets factors of 1 with skills on.
        /// </summary>
        public CNPCHandicap[] NPCHandicapSetting_Event = { new CNPCHandicap(eGOD_RANK_NAME.BRONZE_5)};

        /// <summary>
        /// Lookup tables filled by ReCalc and indexed by the rank's integer value; slot 0 is never
        /// filled.
        /// </summary>
        public CNPCHandicap[] NPCHandicapTable_World;
        public CNPCHandicap[] NPCHandicapTable_Event;

        /// <summary>
        /// Chooses the table by the current battle mode: WORLD reads the world table and every
        /// other mode reads the event table. ReCalc must have run first, and a rank whose value is
        /// 0 returns null.
        /// </summary>
        public CNPCHandicap GetNPCHandicap(eGOD_RANK_NAME eRank)
        {
            if (CMenuMan.Instance.BattleMode == eBATTLEMODE.WORLD)
            {
                return this.NPCHandicapTable_World[(int)eRank];
            }
            else
            {
                return this.NPCHandicapTable_Event[(int)eRank];
            }
        }

        public void ReCalc()
        {
            AttackSearchSq	 = AttackSearch * AttackSearch;

            this.NPCHandicapTable_World = new CNPCHandicap[(int)eGOD_RANK_NAME.MAX_VALUE];
            int iWorldSetting = 0;
            // Starts at 1, leaving slot 0 null. The setting index moves forward at most one entry
            // per rank, so entries must be in ascending rank order; with the defaults, ranks below
            // GOLD_5's value keep entry 0 and later ranks use entry 1. The setting array needs at
            // least one entry, since an entry is read on every pass.
            for (int i = 1; i < (int)eGOD_RANK_NAME.MAX_VALUE; i++)
            { 
                this.NPCHandicapTable_World[ i ] = new CNPCHandicap();
                this.NPCHandicapTable_World[ i ].Rank = (eGOD_RANK_NAME)i;

                if (iWorldSetting < NPCHandicapSetting_World.Length - 1 &&
                    i >= (int)NPCHandicapSetting_World[iWorldSetting + 1].Rank)
                {
                    iWorldSetting++;
                }

                this.NPCHandicapTable_World[i].HPPer = NPCHandicapSetting_World[iWorldSetting].HPPer;
                this.NPCHandicapTable_World[i].AtkPer = NPCHandicapSetting_World[iWorldSetting].AtkPer;
                this.NPCHandicapTable_World[i].UseSkill = NPCHandicapSetting_World[iWorldSetting].UseSkill;
            }

            this.NPCHandicapTable_Event = new CNPCHandicap[ (int)eGOD_RANK_NAME.MAX_VALUE ];
            int iEventSetting = 0;
            // Same breakpoint walk as the world table, over the event settings.
            for (int i = 1; i < (int)eGOD_RANK_NAME.MAX_VALUE; i++)
            {
                this.NPCHandicapTable_Event[ i ] = new CNPCHandicap();
                this.NPCHandicapTable_Event[ i ].Rank = (eGOD_RANK_NAME)i;

                if (iEventSetting < NPCHandicapSetting_Event.Length - 1 &&
                    i >= (int)NPCHandicapSetting_Event[iEventSetting + 1].Rank)
                {
                    iEventSetting++;
                }

                this.NPCHandicapTable_Event[i].HPPer = NPCHandicapSetting_Event[iEventSetting].HPPer;
                this.NPCHandicapTable_Event[i].AtkPer = NPCHandicapSetting_Event[iEventSetting].AtkPer;
                this.NPCHandicapTable_Event[i].UseSkill = NPCHandicapSetting_Event[iEventSetting].UseSkill;
            }

            
        }
	}
	
	[ Serializable ]
	public class CPartyParam
	{
        /// <summary>
        /// Parallel arrays for SightCalc: SightValue holds ascending intensity thresholds and
        /// SightDist the distance that applies from the matching threshold. SightValue[0] only
        /// pairs with the starting distance and is never tested.
        /// </summary>
        public double[ ] SightValue     = { 0, 24, 37, 95, 300 };
        public double[ ] SightDist      = { 12, 17, 20, 25, 30 };
        public double[ ] SightTable;
        public bool NameExpand			= false;

        public bool PartyMaxReferServer = true;
        public int  MaxEast				= 15;
        public int  MaxWest			    = 15;
        public int  MaxTrainingMode		= 10;

        public double CircularSpeedPerFC		= 180;
        public double MaxOutForcePerFC			= 2.0f;

        public double EliteTime				= 90;
        public double AceTime					= 60.0f;

        public double RememberDefeatPartyTime	= 0.5f;
        public double RememberGrudgeTime		= 1.5f;
        public double RememberDefeatUnitTime	= 0.3;

		public bool AlertConcentratedAttack	= true;
        public bool AlertSeriousInjury			= true;
        public double SeriousInjuryThreshold	= 0.2;

        public double NaviOutRadius			= 30;

        public double NPCTowerSetInterval_Min  = 4;
        public double NPCTowerSetInterval_Max	= 6;

        public double NPCFirstDelay			= 0.1;

        public double NameExpandPerBP			= 50;
        public double NameExpandFactorPlayer	= 1.0f;
        public double NameExpandFactorGhost	= 1.0f;

        public bool LagCompensation			= true;
		
		public bool MarchBreak					= true;
        public double MarchBreakPer			= 0.6;
        public double MarchBreakDirectional	= 1.0f;
        public int LerpAngleType = 3;
        public double LerpAnglePerAT = 10f;

        public void SightCalc()
        {
            // One slot per whole intensity from 0 to the last threshold, which gives 301 slots
            // with the defaults.
            int iArraySize = (int)SightValue[ SightValue.Length - 1 ] + 1;
            SightTable = new double[iArraySize ];
            int iSightPos = 1;
            double fSight = SightDist[ 0 ];
            // Walks the intensities once and switches distance each time a threshold is reached:
            // 12 below 24, 17 from 24, 20 from 37, 25 from 95 and 30 at 300, so intensity 50 maps
            // to 20. The last threshold is reached on the final pass, which keeps iSightPos from
            // reading past SightValue; thresholds must be strictly ascending for each one to
            // switch at its own value.
            for (int i = 0; i < iArraySize; ++i)
            {
                if (i >= SightValue[iSightPos])
                {
                    fSight = SightDist[iSightPos];
                    iSightPos++;
                }

                SightTable[i] = fSight;
            }

            // Intensity 0 yields a sight of 0, overriding the first distance.
            SightTable[0] = 0;
        }

        public double GetSight(double fIntensity)
        {
            // The index comes from truncating the intensity toward zero and passing it to
            // Mathd.Clamp with bounds 0 and the last table slot.
            int iIntensity = Mathd.Clamp((int)fIntensity, 0, SightTable.Length - 1);
            return SightTable[iIntensity];
        }
	}
	
	[ Serializable ]
	public class CUnitParam
	{
        public double NextDrawTime				= 1.0f;
        public double SkillPerformanceTime		= 1.0f;

        public bool SortieOnlyNoAttacking		= true;
        public bool SortieOnlyTerritory		    = false;

        public bool UseSelfDefeat				= true;
        public bool SelfDefeatSwipeEnable		= false;
        public double SelfDefeatCountStart		= 0.30;
        public double SelfDefeatCountTime		= 0.8;
        public double SelfDefeatSwipeSpeed		= 200;
        public double SelfDefeatManaFactor		= 0.5f;
        public bool SelfDefeatOnlyMyTower		= false;
        public bool SelfDefeatOnlyNoFighting	= false;
        public double SelfDefeatAttackTower		= 0;

        public int SelfDefeatGaugePosX = -40;
        public int SelfDefeatGaugePosY = -190;

        public bool NPCSelfDefeat				= false;

        public bool UseLifeTime				= false;
        public double LifeTime					= 30f;

        public bool UseFullPotencial			= false;
        public int FullPotencialGrowth         = 0;
        public bool UseDummyPotencial			= false;
        public byte[] DummyPotencial           = { 1, 1, 1, 1, 1, 1, 1, 1, 1 };

        public bool AutoRetrySummon			= false;

        public bool PermitSortieAttacking       = true;
	}
	
	[ Serializable ]
	public class CTowerParam
	{
        public double UnitFactor			= 0.5f;
        public double PartyFactor			= 0.8;
        public double MaxPerSec				= 200;
        /// <summary>
        /// Derived by RangeCalc and hidden from the inspector; any value set there would be
        /// overwritten.
        /// </summary>
        [ HideInInspector ]
		public double MaxPerFrame;
        public double DiffCorrect				= 1.5f;
        public double TowerHP					= 500;
        public double OccupationSearch			= 300;
        public double OccupationRange			= 20;
        public double OccupationThreshold		= 200;
        public double AllOccupation			= 0;
        public double LastSoundInterval		= 60;
        public int CaptureKeepRule				= 0;

        public bool OccupationGaugeAlways		= true;

        public bool DispGaugeLiner				= true;
        public double DispGaugeBias		    = 0.6;

        /// <summary>
        /// Derived by RangeCalc; both getters return 0 until it has run.
        /// </summary>
        private double s_fOccupationRange;
        public double GetOccupationRange()
        {
			return s_fOccupationRange;
		}
		
        private double s_fSqOccupationRange;
        public double GetSqOccupationRange()
        {
			return s_fSqOccupationRange;
		}
		
		public void RangeCalc()
		{
			// Pads the configured range by 10, so the default 20 gives 30 and a square of 900.
			s_fOccupationRange      = OccupationRange + 10;
			s_fSqOccupationRange    = s_fOccupationRange * s_fOccupationRange;

            // Converts the per-second cap using a fixed 0.033 s frame, so 200 per second gives 6.6
            // per frame.
            MaxPerFrame = MaxPerSec * 0.033;
        }
	}
	
	[ Serializable ]
	public class CGaugeParam
	{
		public double FightDamage_BPFactor		= 1.0f;
		public int   FightDamageSendIntervalFC  = 10;

        public int[] OverScorePoint            = { 2000, 1000, 1500, 2000 };
        public int[] OverScoreDiff             = { 700, 300, 500, 700 };
	}
	
	
	[ Serializable ]
	public class CStampParam
	{
        public int  MaxKind			= 3;
        public double AppearTime	    = 0.3;
        public double DisplayTime		= 5;
        public double IntervalTime    = 5;
        public double HitRadius		= 15;
	}
	
	[ Serializable ]
	public class CEmotionParam
	{
        public int    MaxKind			= 4;
        public double IntervalTime    = 3;
	}
	
	[ Serializable ]
	public class CNarrationParam
	{
        public int    ReachBP         = 100;
	}

    [Serializable]
    public class CBPParam
	{
		public int NeedBuffAssist      = 5;
        public int NeedDebuffAssist    = 5;
        public int NeedHealAssist      = 200;
        public int NeedSkillStorage    = 500;
        public double NeedCapturePer   = 100;
        public double NeedCaptureWeapon= 100;
        public double NeedTowerKeepTime= 30;
        public double NeedMonopolyTime = 10;
        public int NeedHPDamageCreature= 100;
	}

    [Serializable]
    public class CHateParam
    {
        public double PerSight = 0.05;
        public double PerFromAttack = 1.0f;
        public double PerToAttack   = 1.0f;
        public double PerDefeatUnit = 2.0f;
        public double PerDefeatParty = 10.0f;
        public double PerAT = -0.01;
        public double PerDead = -30.0f;
    }
	
	[ Serializable ]
	public class CGameParam : CWrapBehaviour
	{
		private static CGameParam s_instance;
		public static CGameParam Instance
		{
			get
			{
				return s_instance;
			}
		}
		
		public CTimeParam       Time;
        public CManaParam       Mana;
		public CBattleParam		Battle;
		public CPartyParam		Party;
		public CUnitParam		Unit;
		public CTowerParam		Tower;
		public CGaugeParam		Gauge;
        public CStampParam      Stamp;
        public CEmotionParam    Emotion;
        public CNarrationParam  Narration;
        public CBPParam BP;
        public CHateParam       Hate;
		
		private System.Array   m_eArray_UNIT_STATUS_B;
		private uint[]         m_uiArray_UNIT_STATUS_B;
		public  uint[]         Array_UNIT_STATUS_B { get { return m_uiArray_UNIT_STATUS_B; } }

		private System.Array   m_eArray_RACE_B;
		private uint[]         m_uiArray_RACE_B;
		public  uint[]         Array_RACE_B { get { return m_uiArray_RACE_B; } }

		private System.Array   m_eArray_RACE;
		private uint[]         m_uiArray_RACE;
		public  uint[]         Array_RACE { get { return m_uiArray_RACE; } }

		private System.Array   m_eArray_TARGET_B;
		private uint[]         m_uiArray_TARGET_B;
		public  uint[]         Array_TARGET_B { get { return m_uiArray_TARGET_B; } }
		
		public override void Awake()
		{
			base.Awake();
			// Each Awake replaces the static reference, so Instance returns the instance that woke
			// most recently.
			s_instance = this;
		}

		public override void Start()
		{
            // Derived values are built before the base Start runs.
            Reset();
			
			base.Start();
		}

		public override void Update()
		{
			base.Update();
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

        /// <summary>
        /// Unity calls OnValidate in the editor when serialized values change or the script loads,
        /// which keeps derived values in step with inspector edits.
        /// </summary>
        public void OnValidate()
        {
            Reset();
        }

        /// <summary>
        /// Rebuilds every derived value; the three calls touch separate groups and do not depend on
        /// each other. Unity also sends a message named Reset when a component is added or reset in
        /// the editor, so this method runs then as well.
        /// </summary>
        public void Reset()
        {
            this.Battle.ReCalc();
            this.Party.SightCalc();
            this.Tower.RangeCalc();
        }
	}
}
