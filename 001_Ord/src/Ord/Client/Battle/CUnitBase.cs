/*
 * Drives one seat of a battle party through its whole cycle: it waits in standby with a deck card,
 * is summoned with party mana, fights with a charging skill gauge, takes damage, dies, and then
 * draws the next card into the same pooled object. Birth spawns the object, and OnBirth binds it
 * to its CPartyAgent, whose deck, cost, transform and tap bits most methods read or write.
 * RequestSummon, RequestSkill and RequestSelfDefeat only reserve cost, set pending flags and tap
 * the party; ExecSummon, BeginSkill and ExecSelfDefeat do the actual work, and ExecSummon and
 * BeginSkill clear those flags. FixedUpdate runs the per-step simulation, and a death hands
 * control to coroutines that suspend the unit, redraw a card and call Standby again. Static
 * per-team sortie counters and static target-block buffers are shared by every unit.
 */
namespace Ord.Client.Battle {
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using Ord.Client;
    using Ord.Client.PlayerData;
    using Ord.Common;
    using Ord.Client.Menu;
    using Ord.Client.Render;
    using Ord.Client.Sound;
    using Ord.Common.Enum;

    public class CUnitBase : CBody {
        /// <summary>
        /// Seat index inside the parent party; it selects the per-seat tap bits in CDef and,
        /// together with the party ID, forms m_iRenderUnitNo.
        /// </summary>
        public int m_iUnitSeat;
        /// <summary>
        /// Render manager slot, equal to party ID * 4 + seat; it is -1 from OnSpawned until OnBirth
        /// finds the party, and UpdateSprite and ClearSprite do nothing while it is negative.
        /// </summary>
        public int m_iRenderUnitNo;
        /// <summary>
        /// Owning party, looked up by ID in OnBirth; nearly every method reads it, so the unit
        /// cannot run until that lookup has succeeded.
        /// </summary>
        private CPartyAgent m_cParentParty;
        protected CPrimMarker m_cUnitMarker;
        protected bool m_bUpdateSprite;
        public string m_sUnitName;
        /// <summary>
        /// Data of the deck card now in this seat; Standby replaces it, and the unit number, master
        /// and skin properties read through it.
        /// </summary>
        public COneUnitData m_cUnitData;
        /// <summary>
        /// Deck position of the current card, handed back with Trash when the unit dies.
        /// </summary>
        public int m_iDeckIndex;
        public MUnitVoiceMasterData m_cVoiceMasterData;
        /// <summary>
        /// Voice cue per voice condition in seven slots, filled by Standby; a null slot means no
        /// cue and SayVoice skips it.
        /// </summary>
        public string[] m_pcVoiceData;
        public CUnitPotencial m_cPotencial;
        public const int NUM_RACE = 2;
        /// <summary>
        /// Up to NUM_RACE races decoded from the master Tribe bits; unused slots hold eRACE.NONE.
        /// </summary>
        public eRACE[] m_peRace = new eRACE[NUM_RACE];
        /// <summary>
        /// True from Standby until Co_Dead_Think or Suspend; a unit that is not live cannot be
        /// summoned, stuck by skills or damaged.
        /// </summary>
        private bool m_bIsLive;
        /// <summary>
        /// Set by ExecSummon and cleared by Suspend; while it is false, Update and FixedUpdate stop
        /// right after the base class work.
        /// </summary>
        private bool m_bIsSummoned;
        /// <summary>
        /// Pending summon request, set by RequestSummon so that repeated taps neither queue again
        /// nor reserve the cost twice; ExecSummon clears it.
        /// </summary>
        private bool m_bSummonRequestedNow;
        /// <summary>
        /// One-shot copy of the summon request, consumed by IsSummonJustRequest.
        /// </summary>
        private bool m_bSummonJustRequest;
        /// <summary>
        /// Lifecycle state: STANDBY, FIGHTING after a summon, PARTING during a parting-shot skill,
        /// DEAD, and SUSPEND. IsFighting accepts only FIGHTING.
        /// </summary>
        private eUNITSTAT m_eLiveStat;
        private bool m_bSelfDefeated;
        /// <summary>
        /// Counts self defeats; Standby does not reset it, so IsSelfDefeated stays true after the
        /// first one until the next OnBirth.
        /// </summary>
        private int m_iSelfDefeatCount;
        private bool m_bNoDispStatusIcon;
        /// <summary>
        /// Attack and damaged counters, each paired with its value at the last FixedUpdate; the
        /// difference gives the hits since that step, which drive the per-hit potencial effects.
        /// </summary>
        private int m_iLastNormalAttackCount;
        private int m_iNormalAttackCount;
        private int m_iLastNormalDamagedCount;
        private int m_iNormalDamagedCount;
        /// <summary>
        /// Skill gauge in the range 0.0 to 1.0, where 1.0 is full.
        /// </summary>
        public double m_fSkill;
        /// <summary>
        /// Seconds left before UpdateLifeTime makes the unit defeat itself; it counts down only
        /// outside the own territory.
        /// </summary>
        public double m_fLifeTime;
        /// <summary>
        /// Number of skill ID changes in this life. While it is 0, SetupSkill starts the gauge from
        /// the initial charge; otherwise the gauge starts from zero.
        /// </summary>
        public int m_iSkillPhase;
        /// <summary>
        /// Local position captured at birth; every Standby restores it, so each new card starts at
        /// the seat position.
        /// </summary>
        private Vector3d m_vInitialLocalPos;
        /// <summary>
        /// Indices of extra skill settings queued by AddPoolSkill and run by DigestPoolSkill.
        /// </summary>
        private List<int> m_lsPoolSkill = new List<int>();
        /// <summary>
        /// Per-step displacement; FixedUpdate adds it to the position and multiplies it by
        /// m_fDumper each step. It carries the knock-back after death.
        /// </summary>
        private Vector3d m_vVel;
        private double m_fDumper;
        private bool m_bSkillRequestedNow;
        private bool m_bSkillJustRequest;
        /// <summary>
        /// Fixed-time tick before which NPCSkillDesision will not evaluate again.
        /// </summary>
        private int m_iNPCSkillCheckTime;
        /// <summary>
        /// Delay in seconds that Co_TouchSkill_Think waits before requesting the NPC skill.
        /// </summary>
        public double m_fSkillDelayTime;
        /// <summary>
        /// One bit per party ID that received a buff from the skill being stuck; StickSkillTarget
        /// reads it afterwards to count the buffed parties.
        /// </summary>
        private uint m_bfPoolBuffPartyID;
        /// <summary>
        /// Pending battle-log amounts indexed by eB_LOG_TEXT; UpdateSkillBattleLog sends them to
        /// the UI and zeroes them.
        /// </summary>
        private double[] m_pfPoolLog = new double[35];
        /// <summary>
        /// Heal total gathered since the last heal-log flush, together with the tick of the latest
        /// heal.
        /// </summary>
        private double m_fPoolHealValue;
        private int m_iLastPoolHealAT;
        private eELEMENT m_eLastPoolElement = eELEMENT.NONE;
        /// <summary>
        /// Party rotation saved during a lag-compensated BeginSkill and restored at its end.
        /// </summary>
        private Quaternion m_qOnSkillCache = Quaternion.identity;

        public CUnitBase() {
            // NOP
        }

        /// <summary>
        /// Number of units on the field and their summed cost, per team index; ExecSummon adds to
        /// both and Co_Dead_Think subtracts, and every unit shares the arrays.
        /// </summary>
        private static int[] s_piTotalSortieNum = new int[6] { (int)0, (int)0, (int)0, (int)0, (int)0, (int)0 };
        private static int[] s_piTotalSortieCost = new int[6] { (int)0, (int)0, (int)0, (int)0, (int)0, (int)0 };

        public static int TotalSortieNum(eTEAMID eTeam) {
            return s_piTotalSortieNum[(int)eTeam];
        }

        public static int TotalSortieCost(eTEAMID eTeam) {
            return s_piTotalSortieCost[(int)eTeam];
        }

        /// <summary>
        /// Clears only team slots 2 and 3; the other slots keep their values.
        /// </summary>
        public static void ResetCounter() {
            s_piTotalSortieNum[3] = s_piTotalSortieNum[2] = (int)0;
            s_piTotalSortieCost[3] = s_piTotalSortieCost[2] = (int)0;
        }

        /// <summary>
        /// Spawns the unit frame from the prefab pool under tParent and initializes it in STANDBY,
        /// not yet summoned. The object name is the party ID and the seat joined by an underscore,
        /// so party "A" seat 2 gives "A_2". If the pool yields nothing, it returns null and nothing
        /// is initialized.
        /// </summary>
        public static GameObject Birth(string sPartyID, int iUnitSeat, Transform tParent, eTEAMID eTeam, Vector3d vBirthPos, Quaternion qBirthRot, int iDeckIndex, COneUnitData cUnitData) {
            GameObject oObject = CPrefabLoader.Instance.Spawn("Unit_Frame", Vector3d.ToF(vBirthPos), qBirthRot, tParent); // prefab name !!
            if(oObject != null) {
                CUnitBase cBase = oObject.GetComponent<CUnitBase>();
                cBase.OnBirth(string.Format("{0}_{1}", sPartyID, iUnitSeat), sPartyID, iUnitSeat, eTeam, iDeckIndex, cUnitData);
                CMapMan.AddLog(string.Format("UNIT BIRTH {0}", cBase.gameObject.name));
            }
            return oObject;
        }

        /// <summary>
        /// Returns the object to the prefab pool; the despawn hook then clears its skill marker and
        /// sprite.
        /// </summary>
        public static void Death(GameObject oObject) {
            CPrefabLoader.Instance.Despawn(oObject.transform);
        }

        public int m_iUnitNo {
            get {
                return m_cUnitData.UnitNo;
            }
        }

        public MUnitMasterData m_cUnitMasterData {
            get {
                return m_cUnitData.masterdata;
            }
        }

        public MUnitListMasterData m_cUnitSkinData {
            get {
                return m_cUnitData.skindata;
            }
        }

        public int NormalAttackCount {
            get {
                return m_iNormalAttackCount;
            }
        }

        public int NormalDamagedCount {
            get {
                return m_iNormalDamagedCount;
            }
        }

        /// <summary>
        /// Pool spawn hook: resets the render slot to -1, so no sprite calls happen before OnBirth
        /// assigns one.
        /// </summary>
        public override void OnSpawned() {
            base.OnSpawned();
            m_iRenderUnitNo = -1;
            m_bUpdateSprite = false;
            m_iDeckIndex = -1;
        }

        /// <summary>
        /// Binds a freshly spawned object to its seat and party and loads the first card. The party
        /// must already be registered in CPartyAgent.s_dtAgentsAll, because Standby reads the
        /// party's deck. The render slot is party ID * 4 + seat, so party 3 seat 1 gives 13.
        /// </summary>
        public void OnBirth(string sName, string sPartyID, int iUnitSeat, eTEAMID eTeam, int iDeckIndex, COneUnitData cUnitData) {
            CLineMarker[] acMarker = GetComponents<CLineMarker>();
            for(int iMarkerIdx = 0; iMarkerIdx < acMarker.Length; iMarkerIdx++) {
                acMarker[iMarkerIdx].enabled = false;
            }
            gameObject.name = sName;
            m_iUnitSeat = iUnitSeat;
            m_eTeam = eTeam;
            // Captured before Standby runs, because Standby moves the transform back to this
            // position.
            m_vInitialLocalPos = new Vector3d(m_tTransform.localPosition);
            m_bSelfDefeated = false;
            m_iSelfDefeatCount = 0;
            m_bNoDispStatusIcon = false;
            if(CPartyAgent.s_dtAgentsAll.ContainsKey(sPartyID)) {
                m_cParentParty = CPartyAgent.s_dtAgentsAll[sPartyID];
                m_iRenderUnitNo = m_cParentParty.m_iPartyID * 4 + m_iUnitSeat;
            }
            Standby(iDeckIndex, cUnitData);
        }

        /// <summary>
        /// Rebuilds the skill settings from the current potencial and master data, then recomputes
        /// bit masks and gauge state in that order.
        /// </summary>
        public void ResetSkillID() {
            ReadSkillSetting();
            m_cNormalSkills.MakeBitMaskAll(this);
            SetupSkill();
        }

        public void ReadSkillSetting() {
            // The skill set number is the potencial overwrite when that is 2 or more, otherwise
            // the master Skill_no, so overwrite values below 2 mean no overwrite.
            m_cNormalSkills = new CSkillSelects(this, (m_cPotencial.GetSkillOverWrite() >= 2) ? m_cPotencial.GetSkillOverWrite() : m_cUnitMasterData.Skill_no);
            // Each of the two factors whose special effect is one of the pool-condition or
            // force-destruct kinds names another skill set in m_fValueMin. That set is added as an
            // extra setting, which DigestPoolSkill later selects by index.
            for(int iIdx = 0; iIdx < 2; iIdx++) {
                int iSetID = (int)CurSkillSet.m_psFactor[iIdx].m_fValueMin;
                if(CurSkillSet.m_psFactor[iIdx].m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.STICK_SETPAIR_POOL_CONDITION || CurSkillSet.m_psFactor[iIdx].m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.REST_FORCE_DESTRUCT || CurSkillSet.m_psFactor[iIdx].m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.STICK_TO_ME_POOL_CONDITION) {
                    m_cNormalSkills.AddSetting(this, iSetID);
                }
            }
        }

        /// <summary>
        /// Resets all per-life state and loads the card at iDeckIndex so the seat can be summoned
        /// again; OnBirth calls it, and so does the end of each death. m_cUnitData and m_cPotencial
        /// must be set before ReadSkillSetting and PreCalc read them.
        /// </summary>
        public void Standby(int iDeckIndex, COneUnitData cUnitData) {
            m_bIsLive = true;
            m_bIsSummoned = false;
            m_eLiveStat = eUNITSTAT.STANDBY;
            m_cUnitData = cUnitData;
            m_bSelfDefeated = false;
            m_iNormalAttackCount = 0;
            m_iNormalDamagedCount = 0;
            m_iLastNormalAttackCount = 0;
            m_iLastNormalDamagedCount = 0;
            m_iDeckIndex = iDeckIndex;
            m_cPotencial = m_cParentParty.m_cDeck.GetUnitPotencial(m_iDeckIndex);
            m_sUnitName = TextManager.Instance.GetText(eTEXT.UNIT_NAME, m_cUnitSkinData.ID);
            ReadSkillSetting();
            PreCalc();
            int iRaceIdx = 0;
            for(int iClear = 0; iClear < 2; iClear++) {
                m_peRace[iClear] = eRACE.NONE;
            }
            // Bit (iScan - 1) of Tribe stands for race iScan, so a Tribe of 0b101 yields races 1
            // and 3; the assert reports masks with more than two races.
            for(int iScan = 0; iScan < 19; iScan++) {
                uint uiBit = 1U << (iScan - 1);
                if((uiBit & m_cUnitMasterData.Tribe) != 0U) {
                    m_peRace[iRaceIdx] = (eRACE)iScan;
                    iRaceIdx++;
                }
            }
            CTool.Assert(iRaceIdx <= 2, string.Format("Tribe Over 2!{0}", m_cUnitMasterData.Tribe));
            // Each of the five condition and cue pairs fills the slot of its condition; a cue
            // equal to "none" in any letter case becomes null below.
            MUnitVoiceMaster.Instance.TryGetMasterData(m_cUnitMasterData.ID, out m_cVoiceMasterData);
            m_pcVoiceData = new string[7];
            m_pcVoiceData[(int)m_cVoiceMasterData.Condition_1] = m_cVoiceMasterData.Cue_id_1;
            m_pcVoiceData[(int)m_cVoiceMasterData.Condition_2] = m_cVoiceMasterData.Cue_id_2;
            m_pcVoiceData[(int)m_cVoiceMasterData.Condition_3] = m_cVoiceMasterData.Cue_id_3;
            m_pcVoiceData[(int)m_cVoiceMasterData.Condition_4] = m_cVoiceMasterData.Cue_id_4;
            m_pcVoiceData[(int)m_cVoiceMasterData.Condition_5] = m_cVoiceMasterData.Cue_id_5;
            for(int iVoIdx = 0; iVoIdx < 7; iVoIdx++) {
                if(string.Compare(m_pcVoiceData[iVoIdx], "none", true) == 0) { m_pcVoiceData[iVoIdx] = null; }
            }
            // Puts the unit back at its birth position; the fixed-step motion and request state
            // below restart from zero.
            m_tTransform.localPosition = Vector3d.ToF(m_vInitialLocalPos);
            m_fLifeTime = CGameParam.Instance.Unit.LifeTime;
            m_vVel = Vector3d.zero;
            // Halves the velocity on every fixed step.
            m_fDumper = 0.5;
            m_bSkillRequestedNow = false;
            m_bSkillJustRequest = false;
            m_iNPCSkillCheckTime = 0;
            m_fSkillDelayTime = 0;
            m_iSkillPhase = 0;
            m_bSummonRequestedNow = false;
            m_bSummonJustRequest = false;
            ClearBattleLog();
        }

        /// <summary>
        /// Pool despawn hook: clears the skill marker and sprite, and resets the GUI when the local
        /// player's party is in a quest.
        /// </summary>
        public override void OnDespawned() {
            base.OnDespawned();
            CurSkillMarker.ClearDraw();
            ClearSprite();

            if(m_cParentParty != null && m_cParentParty.m_cQuestSet != null) {
                if(IsLocalPlayer()) {
                    CGUIMan.Instance.ResetData();
                }
            }
        }

        /// <summary>
        /// Takes the unit off the field without freeing the object: markers and sprite are cleared,
        /// and the unit is neither live nor summoned until the next Standby.
        /// </summary>
        public void Suspend() {
            CurSkillMarker.AllReset();
            ClearSprite();
            m_bIsSummoned = false;
            m_bIsLive = false;
            m_eLiveStat = eUNITSTAT.SUSPEND;
        }

        public override bool IsPlayer() {
            return ParentParty().IsPlayer();
        }

        public override bool IsFighting() {
            if(m_eLiveStat == eUNITSTAT.FIGHTING) { return true; }
            return false;
        }

        public bool IsAlive() {
            return m_bIsLive;
        }
        /// <summary>
        /// Decides whether this unit is a valid target for factor iFactor of cAttacker's current
        /// skill. The checks run in order and the first mismatch rejects: self exclusion first,
        /// then a generic factor accepts everything, then the element, unit type, race, property,
        /// status, cost and potencial filters.
        /// </summary>
        public override bool IsSkillFactorConform(CBaseCaster cAttacker, int iFactor) {
            CSkillFactor cFactor = cAttacker.CurSkillFactor(iFactor);  
            if(cFactor.m_eTargetNum == eTARGET_NUMBER.EXCEPT_OWN_UNIT && cAttacker == this) {
                // 自分がターゲット
                return false;
            }
            if(cFactor.m_bGeneric) { return true; }

            // The element filter compares against this unit's own current skill attribute, not the
            // attacker's.
            if(cFactor.m_eMatchSkillElement != eELEMENT.ALL_ELEMENTS && cFactor.m_eMatchSkillElement != CurSkillSet.m_eAttribute) { return false; }
            if(cFactor.m_eMatchUnitType != eUNIT_TYPE.ALL_TYPE && (int)cFactor.m_eMatchUnitType != m_cUnitMasterData.Type) { return false; }
            // Bit 0x08000 in the race filter and bit 0x04 in the property filter act as wildcards;
            // otherwise at least one bit must overlap the master Tribe or Ride_type.
            if(((int)cFactor.m_bfMatchRace & 0x08000) != 0x08000 && ((int)cFactor.m_bfMatchRace & m_cUnitMasterData.Tribe) == (long)0) { return false; }
            if(((int)cFactor.m_bfMatchUnitProperty & 0x04) != 0x04 && ((int)cFactor.m_bfMatchUnitProperty & m_cUnitMasterData.Ride_type) == (long)0) { return false; }
            // Only the first status class present in the filter is tested, in the order positive,
            // negative, sealed.
            if((int)cFactor.m_bfMatchStatus > 0) {
                if(((int)cFactor.m_bfMatchStatus & (int)eUNIT_STATUS_B.POSITIVE) != 0) {
                   if(!m_cSkillTotal.GetStatusBuff(cFactor.m_bfMatchStatus)) { return false; }
                } else if(((int)cFactor.m_bfMatchStatus & (int)eUNIT_STATUS_B.NEGATIVE) != 0) {
                   if(!m_cSkillTotal.GetStatusDebuff(cFactor.m_bfMatchStatus)) { return false; }
                } else if(((int)cFactor.m_bfMatchStatus & (int)eUNIT_STATUS_B.SEAL) != 0) {
                   if(!m_cSkillTotal.GetStatusSealed(cFactor.m_bfMatchStatus)) { return false; }
                }
            }
            // The cost filter is a bit set indexed by cost: a unit of cost 3 passes only if bit 3
            // (value 8) is set.
            if(cFactor.m_uiMatchCost > 0 && ((int)(uint)cFactor.m_uiMatchCost & (1 << GetRawCost())) == 0) { return false; }
            // Potencial filter values of 0 or 1 mean no requirement.
            if(cFactor.m_iMatchPotencial > 1 && !m_cPotencial.HaveSympathy(cFactor.m_iMatchPotencial)) { return false; }
            return true;
        }

        public override bool IsRelationLocalPlayer() {
            return IsLocalPlayer();
        }

        public override bool IsLocalPlayer() {
            return m_cParentParty.IsLocalPlayer();
        }

        public CUnitBase LastAttackerUnit() {
            return LastAttackerBody() as CUnitBase;
        }

        public override bool IsInSafetyArea() {
            return m_cParentParty.IsInSafetyArea();
        }

        public void IncrementNormalAttack() {
            m_iNormalAttackCount++;
        }

        public void IncrementNormalDamaged() {
            m_iNormalDamagedCount++;
        }

        /// <summary>
        /// Every Nth normal attack is critical, where N is the larger of the critical potencial and
        /// the debug override. The count is taken for the coming attack, so with N = 3 and two
        /// attacks done, the next one is critical. An N below 2 disables criticals.
        /// </summary>
        private bool IsNormalAttackCritical() {
            int iCritical = Math.Max((int)m_cPotencial.GetCategoryValue(ePOTENCIAL_CATEGORY.CRITICAL_POTENCIAL), CDebugParam.Instance.FakeCritical);
            if(iCritical < 2) { return false; }
            if(((m_iNormalAttackCount + 1) % iCritical) == 0) { return true; }
            return false;
        }

        /// <summary>
        /// Hits per normal attack: the big-swing potencial or debug override when that is 2 or
        /// more, otherwise 1.
        /// </summary>
        public int NumberOfNormalAttack() {
            int iSwing = Math.Max((int)m_cPotencial.GetCategoryValue(ePOTENCIAL_CATEGORY.BIG_SWING), CDebugParam.Instance.FakeBigSwing);
            if(iSwing < 2) { return 1; }
            return iSwing;
        }

        /// <summary>
        /// Any non-zero guard change for this status counts as resistance.
        /// </summary>
        public override bool HaveStatusSealedResist(eUNIT_STATUS eStat) {
            if(CMath.IsInfiniteZero(m_cPotencial.GetCategoryChange(ePOTENCIAL_CATEGORY.STATUSSEALED_GUARD, eStat))) { return false; }
            return true;
        }
        
        public bool IsSummoned() {
            return m_bIsSummoned;
        }

        /// <summary>
        /// Compares the party's provisional cost with this card's cost, which in quests is the
        /// quest value.
        /// </summary>
        public bool IsEnoughCost() {
            if(m_cParentParty.ProvisionalCost() >= GetRawCost()) { return true; }
            return false;
        }

        /// <summary>
        /// True only for the local player's unit sitting in the seat now selected in the GUI.
        /// </summary>
        public bool IsSelectedStone() {
            if(!IsLocalPlayer()) { return false; }
            if(m_iUnitSeat == CGUIMan.Instance.GetCurUnit()) { return true; }
            return false;
        }

        /// <summary>
        /// Requires the unit to be live, not on the field and affordable. A quest set with auto
        /// sortie off makes it not ready, and the party must be scramble-ready unless
        /// bPermitScramble is true.
        /// </summary>
        public bool IsSummonReady(bool bPermitScramble = false) {
            if(m_bIsLive && !m_bIsSummoned && IsEnoughCost()) {
                if(m_cParentParty.m_cQuestSet != null && !m_cParentParty.m_cQuestSet.m_bAutoSortie) {
                    return false;
                }
                if(!bPermitScramble && !m_cParentParty.IsScrambleReady()) {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Performs a summon requested earlier; units with a master ID of 1 or less are refused.
        /// The cost reserved by RequestSummon is released before any check, so a failed attempt
        /// leaves no reservation, and when auto retry is on, a failing local summon requests again
        /// and reserves anew. On success the cost is spent, the birth event, scores and team
        /// counters are recorded, the state becomes FIGHTING and the skill is set up.
        /// </summary>
        public bool ExecSummon() {
            if(!m_bIsLive || m_bIsSummoned || m_cUnitMasterData.ID <= 1) {
                return false;
            }
            m_bSummonRequestedNow = false;
            m_bSummonJustRequest = false;
            m_cParentParty.SubReserveCost(GetRawCost());
            if(!IsSummonReady(CGameParam.Instance.Unit.PermitSortieAttacking)) {
                if(IsLocalPlayer()) {
                    // 出撃許可フラグが無いので撃てないぞっと
                    CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 3));
                    CRenderManager.PlaySortieFailedAnimation(m_iUnitSeat);
                    { if(CGameParam.Instance.Unit.AutoRetrySummon && IsAlive() && !IsSummoned() && IsEnoughCost()) { RequestSummon(); } }
                }
                return false;
            }
            if(!IsEnoughCost()) {
                if(IsLocalPlayer()) {
                    // MANA不足で撃てないぞっと
                    CRenderManager.SetCautionMessage(TextManager.Instance.GetText(eTEXT.NOTE, 4));
                    CRenderManager.PlaySortieFailedAnimation(m_iUnitSeat);
                }
                return false;
            }
            m_cParentParty.UseCost(GetRawCost());
            if(IsLocalPlayer()) {
                CRenderManager.PlaySortieAnimation(m_iUnitSeat);
            }
//デバッグ MANA値を表示する
double DEBUG_temp = m_cParentParty.NowCost();
CMapMan.AddLog(string.Format("PTCSU {0} {1}-{2}={3}", m_cParentParty.m_sPartyID, DEBUG_temp, GetRawCost(), m_cParentParty.NowCost()));
            CCLConnect.BattleLog.AddEvent(new EBUnitBirth((byte)m_iRenderUnitNo, (short)m_cUnitSkinData.ID, (byte)m_iDeckIndex));
            AddUnitSummonedScore();
            m_bIsSummoned = true;
            m_eLiveStat = eUNITSTAT.FIGHTING;
            s_piTotalSortieNum[m_iTeam]++;
            s_piTotalSortieCost[m_iTeam] += GetRawCost();
            // NPC skill decisions wait 3 seconds after the summon.
            m_iNPCSkillCheckTime = CFixTime.AbsTime + CFixTime.FtoI(3);
            SetupSkill();
            if(m_cParentParty.IsVisible()) {
                StartEffectSetOne("efc_set_Sortie", eEFFECTSET.TRIGGER, this, null);
            }
            CMapMan.AddLog(string.Format("UTSR {0}({1}:{2})", gameObject.name, m_cUnitMasterData.ID, m_sUnitName));
            return true;
        }

        /// <summary>
        /// Reserves this card's cost in the party and taps the seat's summon bit. The pending flag
        /// makes repeated calls do nothing until ExecSummon clears it.
        /// </summary>
        public void RequestSummon() {
            if(!m_bIsLive || m_bIsSummoned || m_cUnitMasterData.ID <= 1 || m_bSummonRequestedNow) {
                return;
            }
            m_bSummonRequestedNow = true;
            m_bSummonJustRequest = true;
            m_cParentParty.AddReserveCost(GetRawCost());
            m_cParentParty.Tap((int)CDef.UNITSUMMONBIT[m_iUnitSeat]);
        }
        
        /// <summary>
        /// Read-and-clear: returns true once per request, then false until the next request.
        /// </summary>
        public bool IsSkillJustRequest() {
            bool bResult = m_bSkillJustRequest;
            m_bSkillJustRequest = false;
            return bResult;
        }

        public bool IsSkillRequestNow() {
            return m_bSkillRequestedNow;
        }

        public bool IsSummonJustRequest() {
            bool bResult = m_bSummonJustRequest;
            m_bSummonJustRequest = false;
            return bResult;
        }

        public bool IsSummonRequestNow() {
            return m_bSummonRequestedNow;
        }

        /// <summary>
        /// Only taps the seat's self-defeat bit for a live, summoned unit; CanSelfDefeat is checked
        /// later, in ExecSelfDefeat.
        /// </summary>
        public void RequestSelfDefeat() {
            if(!m_bIsLive || !m_bIsSummoned) {
                return;
            }
            m_cParentParty.Tap((int)CDef.UNITSELFDEFEATBIT[m_iUnitSeat]);
        }

        /// <summary>
        /// Refused inside the own territory or when the party has fewer than 2 fighting units. When
        /// the game parameter asks for it, it is also refused while the party is attacking.
        /// </summary>
        public bool CanSelfDefeat() {
            if(!m_bIsLive || !m_bIsSummoned || m_cParentParty.IsInMyTerritory() || m_cParentParty.GetFightingUnits(true) < 2) {
                return false;
            }
            if(CGameParam.Instance.Unit.SelfDefeatOnlyNoFighting && m_cParentParty.IsAttackingNow()) {
                return false;
            }
            return true;
        }

        public bool IsSelfDefeated() {
            if(m_iSelfDefeatCount > 0) { return true; }
            return false;
        }

        /// <summary>
        /// Kills the unit by sticking an HP change of -999 with no attacker and zero duration, then
        /// refunds the cost times SelfDefeatManaFactor, rounded up; cost 5 at factor 0.5 refunds 3.
        /// The stick goes through AddSkillStick, so it only applies while the unit is live and
        /// summoned.
        /// </summary>
        public void ExecSelfDefeat() {
            if(!CanSelfDefeat()) { return; }
            if(IsLocalPlayer()) {
                CSoundMan.Play("SE_b_5017");
            }
            AddSkillStick(null, -999.0, 0.0, eUNIT_STATUS_B.HP, "efc_set_0001");
            m_cParentParty.AddCost(CMath.ToRoundUp(GetRawCost() * CGameParam.Instance.Unit.SelfDefeatManaFactor), false, eMANA_UP_ACTION.UNIT_SELF_DEFEAT);
            if(IsLocalPlayer()) {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 60, (int)1);
            }
            m_bSelfDefeated = true;
            m_iSelfDefeatCount++;
        }

        // 切り替え要求で呼ばれるわりにCurSkillで使われる。
        protected override void SetupSkill() {
            // Only the first skill of a life gets the initial charge. Init_charge and the
            // potencial are percents, so 30 and 20 give 0.5 before the quest bonus and the clamp
            // to 0..1.
            if(m_iSkillPhase == 0) {
                m_fSkill = (CurSkillMD.Init_charge * 0.01f) + (m_cPotencial.GetOwnChange(eUNIT_STATUS.SKILL_CHARGE_SPEED) * 0.01f);
                if(m_cParentParty.m_cQuestSet != null) {
                    m_fSkill += m_cParentParty.m_cQuestSet.GetUnitSkillGauge(this);
                }
                m_fSkill = Mathd.Clamp(m_fSkill, 0.0, 1.0);
            } else {
                m_fSkill = 0.0;
            }
            // Queued pool skills belong to the previous setup and are dropped.
            m_lsPoolSkill.Clear();
            CurSkillDisplay = false;
            if(CDebugParam.Instance.DispSkillArea && IsLocalPlayer()) {
                CurSkillDisplay = true;
            }
            base.SetupSkill();
        }

        public override void ChangeSkillID(int iNewSkillID) {
            // Counted before the base call, so a SetupSkill that follows starts the gauge at zero.
            m_iSkillPhase++;
            base.ChangeSkillID(iNewSkillID);
        }

        public override void AddPoolSkill(int iSet) {
            m_lsPoolSkill.Add(iSet);
        }

        /// <summary>
        /// Runs each queued extra setting once, in queue order, as a sub skill: it switches to the
        /// setting, chooses targets, sticks them, switches back to setting 0 and removes
        /// STICK_TO_ME_POOL_CONDITION statuses. The queue is cleared even when the unit is not
        /// fighting, so anything queued then is discarded.
        /// </summary>
        public override void DigestPoolSkill() {
            if(IsFighting()) {
                for(int iIdx = 0; iIdx < m_lsPoolSkill.Count; iIdx++) {
                    m_cNormalSkills.SetCurrent(m_lsPoolSkill[iIdx]);
                    DecideSkillTarget();
                    StickSkillTarget(true);
                    m_cNormalSkills.SetCurrent(0);
                    m_cSkillTotal.RemoveStatus_HaveSpecialPromise(eSPECIAL_SKILL_EFFECT.STICK_TO_ME_POOL_CONDITION);
                }
            }
            m_lsPoolSkill.Clear();
        }

        /// <summary>
        /// Takes the skill hit origin in party space, moves it to world space through the party
        /// transform, and rounds it down on X and Z.
        /// </summary>
        public override Vector3d GetSkillRangeCenter() {
            return CMath.ToRoundDownXZ(GetFlatParent().TransformPoint(Vector3d.ToF(SkillHitOrigin())));
        }

        public override Transform GetFlatParent() {
            return m_cParentParty.m_tTransform;
        }

        public double GetSkillPercent() {
            return m_fSkill;
        }

        public bool IsSkillGaugeFull() {
            return (GetSkillPercent() >= 1.0) ? true : false;
        }

        /// <summary>
        /// In WORLD, EVENT and TRAINING modes, an NPC skill with an HP-damage factor is allowed
        /// only when the party handicap's UseSkill permits it.
        /// </summary>
        public override bool IsSkillAvailable() {
            if(m_cParentParty.IsNPC()) {
                // フィールドと討伐ダンジョンと修練ダンジョンはNPC禁止がかかる
                if(CMenuMan.Instance.BattleMode == eBATTLEMODE.WORLD || CMenuMan.Instance.BattleMode == eBATTLEMODE.EVENT || CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING) {
                    if(CurSkillFactor(0).m_eCategory == eSKILLCATEGORY.HPDAMAGE || CurSkillFactor(1).m_eCategory == eSKILLCATEGORY.HPDAMAGE) {
                        if(!m_cParentParty.m_cHandicap.UseSkill) {
                            return false;
                        }
                    }
                }
            }
            // アタック位置が無効かスキルゲージを満たしていなければreturn
            if(!IsFighting() || m_cSkillTargetActorProvisional == null) { return false; }
            // An installed trap with a stationary auto trigger counts as available whatever the
            // gauge shows.
            if(m_cSkillTotal.GetInstalledTrap() != null && GetSkillTrigger() == eACTIVE.STATIONARY_SKILL_AUTO) {
                return true;
            }
            return IsSkillGaugeFull();
        }

        public override bool IsSkillReady() {
            return (IsFighting() && IsSkillGaugeFull() && m_cSkillTargetActorProvisional != null) ? true : false;
        }

        /// <summary>
        /// Builds a 33-bit mask of bodies to exclude: each target kind missing from bfTarget adds
        /// the party's ignore mask for that kind. For bfTarget = ENEMY alone, the result is the
        /// union of the own and the friends ignore masks.
        /// </summary>
        public override BitArray GetSkillTargetMask(eTARGET_B bfTarget) {
            BitArray cMask = new BitArray(33, false);
            if((bfTarget & eTARGET_B.SELF) == 0) {
                cMask = cMask.Or(m_cParentParty.m_cIgnoreMine);
            }
            if((bfTarget & eTARGET_B.ALLY) == 0) {
                cMask = cMask.Or(m_cParentParty.m_cIgnoreFriends);
            }
            if((bfTarget & eTARGET_B.ENEMY) == 0) {
                cMask = cMask.Or(m_cParentParty.m_cIgnoreEnemies);
            }

            return cMask;
        }

        /// <summary>
        /// Clears the provisional target every step and recomputes it only when the gauge is full
        /// or a trap is installed, so IsSkillAvailable fails otherwise. For the local player's
        /// selected unit, targets are also decided with bPartyBit set, which keeps
        /// DecideSkillTarget from logging a skill-use event.
        /// </summary>
        public override void UpdateSkillTargetProvisional() {
            m_cSkillTargetActorProvisional = null;
            if(!IsSkillGaugeFull() && m_cSkillTotal.GetInstalledTrap() == null) { return; }
            base.UpdateSkillTargetProvisional();
            if(IsLocalPlayer()) {
                if(IsSelectedStone()) {
                    DecideSkillTarget(true);
                } else {
                    m_eSkillInRangeParty = ePARTYSELECT.ALL;
                }
            }
        }

        /// <summary>
        /// Seconds for a full charge: the quest value or the master Charge_coefficient, plus the
        /// status and potencial charge-speed changes.
        /// </summary>
        public double GetSkillChargeTime() {
            return ((CMenuMan.Instance.IsQuest() ? m_cParentParty.m_cQuestSet.GetUnitSkillChargeTime(this) : CurSkillMD.Charge_coefficient) + m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.SKILL_CHARGE_SPEED) + m_cPotencial.GetOwnChange(eUNIT_STATUS.SKILL_CHARGE_SPEED));
        }

        /// <summary>
        /// Called once per fixed step, and only Charge_means 2 charges over time. Each step adds (1
        /// / time) * 0.033333 * SkillChargeFactor, so a 10 second charge at factor 1 adds about
        /// 0.0033 per step and fills in about 300 steps. A time of zero or less fills the gauge at
        /// once.
        /// </summary>
        public void UpdateSkillGauge() {
            if(m_cParentParty.m_cQuestSet != null && m_cParentParty.m_cQuestSet.m_bNoSkillCharge) { return; }
            if(CurSkillMD.Charge_means == 2) {
                double fTime = GetSkillChargeTime();
                if(fTime <= 0.0) {
                    m_fSkill = 1.0;
                } else {
                    m_fSkill += (1.0 / fTime) * (0.033333f * CGameParam.Instance.Battle.SkillChargeFactor);
                    m_fSkill = Mathd.Clamp(m_fSkill, 0.0, 1.0);
                }
            }
        }

        public void RecoverSkillGauge(double fRecover) {
            m_fSkill += fRecover;
            m_fSkill = Mathd.Clamp(m_fSkill, 0.0, 1.0);
        }

        /// <summary>
        /// Removes the share of the gauge that fSecond of charging would add; 2 seconds of a 10
        /// second charge removes 0.2. Returns false and changes nothing when the charge time is not
        /// positive or the gauge is already empty.
        /// </summary>
        public bool ReduceSkillGauge_XSecond(double fSecond) {
            // 秒指定で逆チャージつまり減らす
            double fTime = GetSkillChargeTime();
            if(fTime > 0.0 && m_fSkill > 0.0) {
                m_fSkill -= fSecond / fTime;
                m_fSkill = Mathd.Clamp(m_fSkill, 0.0, 1.0);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Plays the trigger effect on the party, taps the seat's skill bit and sets the pending
        /// flags, which block further requests until BeginSkill clears them.
        /// </summary>
        public void RequestSkill() {
            // スキル禁止DEBUGは、スキルが発動しないだけで連続出撃する
            if(CDebugParam.Instance.NPCNoSkill && m_cParentParty.IsNPC()) {
                return;
            }
            if(m_bSkillRequestedNow) { return; }
            if(!IsSkillAvailable()) { return; }
            Vehicle().StartEffectSetOne(CurSkillSet.m_sEffectSet, eEFFECTSET.TRIGGER, Vehicle(), m_cSkillTargetActorProvisional == null ? null : m_cSkillTargetActorProvisional.Vehicle());
            m_cParentParty.Tap((int)CDef.UNITSKILLBIT[m_iUnitSeat]);
            m_bSkillRequestedNow = true;
            m_bSkillJustRequest = true;
            m_cParentParty.OnRequestSkill(this);
        }

        /// <summary>
        /// Executes a requested skill. A skill pair may pick another setting by lottery. That
        /// setting, and the party rotation when lag compensation is on, apply only for this call
        /// and are restored at the end on both success and failure. Success needs the unit
        /// fighting, a full gauge and at least one target; then the targets are stuck, the gauge is
        /// emptied and the range mesh may be drawn for viewers.
        /// </summary>
        public void BeginSkill(bool bLagComp = true) {
            bool bResult = true;
            int iCurSkillIdx = m_cNormalSkills.m_iCurIdx;
            int iUseSkillIdx = m_cNormalSkills.m_iCurIdx;
            // Cleared before any check, so a failed attempt also ends the request.
            m_bSkillRequestedNow = false;
            m_bSkillJustRequest = false;
            if(CurSkillSet.HaveSkillPair()) {
                iUseSkillIdx = m_cNormalSkills.LotterySkillPair();
            }
            if(iCurSkillIdx != iUseSkillIdx) {
                m_cNormalSkills.SetCurrent(iUseSkillIdx);
            }
            if(bLagComp && CGameParam.Instance.Party.LagCompensation) {
                // The received lag compensation value is divided by 65536 and normalized as an
                // angle in degrees; the party faces that angle while targets are chosen.
                double fCompAngle = CMath.AngleNormalize(CCLConnect.Listener.GetRecv(CFixTime.AbsTime).m_dtParties[ParentParty().m_sPartyID].m_iLagCompensation / 65536.0);
                m_qOnSkillCache = ParentParty().m_tTransform.rotation;
                ParentParty().m_tTransform.rotation = CMath.DegtoQuat(fCompAngle);
            }
            if(!IsFighting() || !IsSkillGaugeFull()) {
                bResult = false;
            } else if(DecideSkillTarget() == 0) {
                bResult = false;
            }
            if(IsLocalPlayer()) {
                if(!bResult) {
                    CRenderManager.InvocationSkillFailed(m_iUnitSeat);
                } else {
                    CRenderManager.InvocationSkill(m_iUnitSeat, (GetSkillTrigger() != eACTIVE.CHAOS));
                }
            }
            if(bResult) {
                StickSkillTarget();
                m_cParentParty.OnBeginSkill(this);
                if(IsLocalPlayer()) {
                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 21, (int)1);
                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_SKILL_ACTIVE_TYPE, (int)GetSkillTrigger(), (int)1);                    
                }
                m_fSkill = 0.0;
                if(CPartyAgent.GetLocalPlayer() != null && !CFixTime.IsDrawSkip()) {
                    bool bIsDrawSkillRange = false;
                    // Other teams see the range mesh when a factor targets enemies and hits more
                    // than one unit; the own team sees it only with the debug flag.
                    if(CPartyAgent.GetLocalPlayer().m_eTeam != m_eTeam) {
                        if((CurSkillFactor(0).m_bfTargetKind & eTARGET_B.ENEMY) != 0 && (CurSkillFactor(0).m_eTargetNum == eTARGET_NUMBER.EXCEPT_OWN_UNIT || CurSkillFactor(0).m_eTargetNum == eTARGET_NUMBER.ALL_UNIT) ||
                        (CurSkillFactor(1).m_bfTargetKind & eTARGET_B.ENEMY) != 0 && (CurSkillFactor(1).m_eTargetNum == eTARGET_NUMBER.EXCEPT_OWN_UNIT || CurSkillFactor(1).m_eTargetNum == eTARGET_NUMBER.ALL_UNIT)) {
                            bIsDrawSkillRange = true;
                        }
                    } else if(CDebugParam.Instance.DrawSkillRangeMesh && IsLocalPlayer()) {
                        // 自分のフィールド
                        bIsDrawSkillRange = true;
                    }
                    if(bIsDrawSkillRange) {
                        CRenderManager.FieldObject.CreateEnemySkillRangeMesh(m_iRenderUnitNo, CurSkillSet.m_eShapeKind,
                                                           (float)(CurSkillSet.ShapeValue1 + CurSkillMarker.Expand), (float)(CurSkillSet.ShapeValue2 + CurSkillMarker.Expand),
                                                           Vector3d.ToF(SkillHitOrigin()));
                    }
                }
            }
            if(iCurSkillIdx != iUseSkillIdx) {
                m_cNormalSkills.SetCurrent(iCurSkillIdx);
            }
            if(bLagComp && CGameParam.Instance.Party.LagCompensation) {
                ParentParty().m_tTransform.rotation = m_qOnSkillCache;
            }
        }

        // 回収対象となったターゲットをリストアップ
        protected override int FindSkillTargetParties(int iFact, eTARGET_B bfTarget) {
            // Resets the shared target count. A pure SELF target lists only the own party; any
            // other target kind collects the parties and bodies in range.
            m_iSKNum = 0;
            if(bfTarget == eTARGET_B.SELF) {
                m_pcSKAgents[m_iSKNum++] = m_cParentParty;
            } else {
                InRangeSkillBB(iFact);
                InRangeSkillBodys(iFact, false);
            }
            return m_iSKNum;
        }

        /// <summary>
        /// Both shape sizes grow by the marker's Expand, and Target_color 3 turns the last flag
        /// off.
        /// </summary>
        public void DrawSkillRange() {
            CRenderManager.SetSkillRangeRender(true);
            CRenderManager.SetSkillRange(
                m_iRenderUnitNo, 
                CurSkillSet.m_eShapeKind,
                (float)(CurSkillSet.ShapeValue1 + CurSkillMarker.Expand), (float)(CurSkillSet.ShapeValue2 + CurSkillMarker.Expand), 
                Vector3d.ToF(SkillHitOrigin()),
                (CurSkillMD.Target_color == 3) ? false : true);
        }

        /// <summary>
        /// Runs the base target search and, unless bPartyBit is set, logs a skill-use event
        /// carrying the target count and unit number.
        /// </summary>
        public override int DecideSkillTarget(bool bPartyBit = false) {
            int iResult = base.DecideSkillTarget(bPartyBit);
            if(!bPartyBit) {
                // ボディリストの送信はユニットコントロールからのみ
                TargetBlock[] acBlock = new TargetBlock[1];
                acBlock[0] = new TargetBlock((byte)iResult, (short)m_iUnitNo);
                CCLConnect.BattleLog.AddEvent(new EBSkillUse((byte)m_iRenderUnitNo, (short)CurSkillSet.m_iID, acBlock));
            }
            return iResult;
        }

        /// <summary>
        /// Per-step auto trigger, chosen by trigger kind. SKILL_EFFECT_AUTO requests at once, CHAOS
        /// lets NPC parties decide, and STATIONARY_SKILL_AUTO queues pool setting 1 when a trap is
        /// installed and a target exists. Other triggers fire elsewhere, such as DEFEAT_SQUAD_UNIT
        /// in the death handling of FixedUpdate.
        /// </summary>
        public void UpdateSkillAutoCast() {
            if(!IsSkillAvailable()) { return; }
            switch(GetSkillTrigger()) {
            case eACTIVE.SKILL_EFFECT_AUTO:
                RequestSkill();
                break;
            case eACTIVE.CHAOS:
                if(!m_cParentParty.IsNPC() || CDebugParam.Instance.NPCNoSkill) { break; }
                NPCSkillDesision();
                break;
            case eACTIVE.STATIONARY_SKILL_AUTO:
                // トラップは置いた瞬間に使えるのでIsSkillReadyにしてはいけない
                if(m_cSkillTotal.GetInstalledTrap() != null && m_cSkillTargetActorProvisional != null) {
                    AddPoolSkill(1);
                }
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Throttled NPC choice based on the first factor's category. Damage and debuff skills
        /// fire, buffs fire only while the party attacks, and heals fire when own or party average
        /// HP is below 70 percent, or, for multi-unit heals, when a targeted unit's party is
        /// between 0 and 70 percent. Firing sets a per-category delay and starts
        /// Co_TouchSkill_Think.
        /// </summary>
        public void NPCSkillDesision() {
            if(!IsUseSkill() || m_iNPCSkillCheckTime > CFixTime.AbsTime) { return; }
            m_iNPCSkillCheckTime = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Battle.NPCSkillInterval);
            bool bFire = false;
            switch(CurSkillFactor(0).m_eCategory) {
            case eSKILLCATEGORY.HPDAMAGE:
                bFire = true;
                break;
            case eSKILLCATEGORY.HPRECOVER:
                if(CurSkillFactor(0).m_eTargetNum == eTARGET_NUMBER.OWN_UNIT) {
                    // 自分HPを見る
                    if(GetHPPercent() < 0.7f) { bFire = true; }
                } else {
                    // Partyの平均を見る
                    if(m_cParentParty.GetAvarageHPPercent() < 0.7f) {
                        bFire = true;
                    } else if(CurSkillFactor(0).m_eTargetNum == eTARGET_NUMBER.EXCEPT_OWN_UNIT || CurSkillFactor(0).m_eTargetNum == eTARGET_NUMBER.ALL_UNIT) {
                        if(IsSkillGaugeFull() && DecideSkillTarget() > 0) {
                            for(int iPoolIdx = 0; iPoolIdx < m_iPoolSkillTargets; iPoolIdx++) {
                                CBody cCheck = m_pcPoolSkillTargets[iPoolIdx].m_cTargetBody;
                                if(!cCheck.IsUnit()) { continue; }
                                double dTeamHPPer = cCheck.Unit().ParentParty().GetAvarageHPPercent();
                                if(dTeamHPPer > 0.0 && dTeamHPPer < 0.7f) {
                                    bFire = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                break;
            case eSKILLCATEGORY.BUFF:
                if(m_cParentParty.IsAttackingNow()) { bFire = true; }
                break;
            case eSKILLCATEGORY.DEBUFF:
                bFire = true;
                break;
            default:
                break;
            }
            if(bFire) {
                // The quest flag removes the delay and allows a new check at once.
                if(m_cParentParty.m_cQuestSet != null && m_cParentParty.m_cQuestSet.m_bNoNPCSkillDelay) {
                    m_fSkillDelayTime = 0.0;
                    m_iNPCSkillCheckTime = CFixTime.AbsTime;
                } else {
                    switch(CurSkillFactor(0).m_eCategory) {
                    case eSKILLCATEGORY.HPDAMAGE:
                        m_fSkillDelayTime = CGameParam.Instance.Battle.NPCSkillDelay_HPDamage;
                        // The next check is pushed back by the same delay, so no second decision
                        // starts while one is waiting.
                        m_iNPCSkillCheckTime += CFixTime.FtoI(CGameParam.Instance.Battle.NPCSkillDelay_HPDamage);
                        break;
                    case eSKILLCATEGORY.HPRECOVER:
                        m_fSkillDelayTime = CGameParam.Instance.Battle.NPCSkillDelay_HPRecover;
                        m_iNPCSkillCheckTime += CFixTime.FtoI(CGameParam.Instance.Battle.NPCSkillDelay_HPRecover);
                        break;
                    case eSKILLCATEGORY.BUFF:
                        m_fSkillDelayTime = CGameParam.Instance.Battle.NPCSkillDelay_Buff;
                        m_iNPCSkillCheckTime += CFixTime.FtoI(CGameParam.Instance.Battle.NPCSkillDelay_Buff);
                        break;
                    case eSKILLCATEGORY.DEBUFF:
                        m_fSkillDelayTime = CGameParam.Instance.Battle.NPCSkillDelay_DeBuff;
                        m_iNPCSkillCheckTime += CFixTime.FtoI(CGameParam.Instance.Battle.NPCSkillDelay_DeBuff);
                        break;
                    default:
                        break;
                    }
                }
                StartCoroutine("Co_TouchSkill_Think");
            }
        }

        public override bool AddSkillStick(CBody cAttacker, double fValue, double fDuration, eUNIT_STATUS_B bfFactorStatus, string sEffectSet) {
            if(!IsAlive() || !IsSummoned()) {
                // 死んでるときはかからない！
                return false;
            }
            return base.AddSkillStick(cAttacker, fValue, fDuration, bfFactorStatus, sEffectSet);
        }
       
        /// <summary>
        /// Target blocks collected by TargetSkillStick during one StickSkillTarget call, split into
        /// attack, buff/debuff and heal. They are static and shared by every unit, reset at the
        /// start of each call and copied out before it returns, and hold at most 123 entries per
        /// kind.
        /// </summary>
        static TargetBlock[] s_pcTargetBlocks_Attack = new TargetBlock[123];
        static int s_iTargetBlocks_Attack = 0;
        static TargetBlock[] s_pcTargetBlocks_BuffDeBuff = new TargetBlock[123];
        static int s_iTargetBlocks_BuffDeBuff = 0;
        static TargetBlock[] s_pcTargetBlocks_Heal = new TargetBlock[123];
        static int s_iTargetBlocks_Heal = 0;
        /// <summary>
        /// After the base stick succeeds on a unit, records a block with the target's render slot
        /// and the factor value. A factor with a duration counts as buff/debuff; otherwise HP
        /// damage bits make it an attack and HP recover bits a heal, and the rest counts as instant
        /// buff/debuff. A stationary trap that targets its own caster records nothing further.
        /// </summary>
        protected override bool TargetSkillStick(CBaseCaster.COneSkillTarget cSkillTarget) {
            bool bRes = base.TargetSkillStick(cSkillTarget);
            if(bRes) {
                CUnitBase cTargetUnit = cSkillTarget.m_cTargetBody as CUnitBase;
                if(cTargetUnit != null) {
                    CSkillFactor cMyFactor = CurSkillFactor(cSkillTarget.m_iFactorIdx);
                    TargetBlock cBlock = new TargetBlock((byte)cTargetUnit.m_iRenderUnitNo, (short)GetSkillFactorValue(cTargetUnit, cSkillTarget.m_iFactorIdx));
                    if(cTargetUnit == cMyFactor.m_cParentCaster && cTargetUnit.GetSkillTrigger() == eACTIVE.STATIONARY_SKILL_AUTO) {
                        // トラップは何もしない
                        return bRes;
                    } else {
                        if(cMyFactor.m_fDuration > 0) {
                            s_pcTargetBlocks_BuffDeBuff[s_iTargetBlocks_BuffDeBuff++] = cBlock;
                            CountBattleLog(cMyFactor.m_bfChangeStatus);
                        } else if((cMyFactor.m_bfChangeStatus & CSkillStick.s_bfIsHPDamage) == CSkillStick.s_bfIsHPDamage) {
                            s_pcTargetBlocks_Attack[s_iTargetBlocks_Attack++] = cBlock;
                        } else if((cMyFactor.m_bfChangeStatus & CSkillStick.s_bfIsHPRecover) == CSkillStick.s_bfIsHPRecover) {
                            s_pcTargetBlocks_Heal[s_iTargetBlocks_Heal++] = cBlock;
                        } else {
                            // 即時事象
                            s_pcTargetBlocks_BuffDeBuff[s_iTargetBlocks_BuffDeBuff++] = cBlock;
                            CountBattleLog(cMyFactor.m_bfChangeStatus);
                        }
                    }
                    if(cMyFactor.m_eSpecialPromise != eSPECIAL_SKILL_EFFECT.NOTHING) {
                        switch(cMyFactor.m_eSpecialPromise) {
                        default:
                            break;
                        case eSPECIAL_SKILL_EFFECT.SELF_ASSAULT:
                            CountBattleLog(eB_LOG_TEXT.EFFECT_WHILE_MOVING, 1.0);
                            break;
                        case eSPECIAL_SKILL_EFFECT.MANA_SEAL:
                            CountBattleLog((eUNIT_STATUS_B)1280); // マナ封
                            break;
                        }
                    }
                    // プレイヤーデータ
                    if(IsLocalPlayer() && CurSkillFactor(cSkillTarget.m_iFactorIdx).IsBuff()) {
                        m_bfPoolBuffPartyID |= ((uint)1 << cTargetUnit.ParentParty().m_iPartyID);
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Emits one battle-log event for each non-empty block kind, using copies of the collected
        /// blocks. For a main skill of the local player, buffing 2 or more parties other than its
        /// own adds a statistic; bits for parties 1, 4 and 5 with own party 1 count 2. Afterwards
        /// every unit of the party, this one included, loses statuses marked
        /// CLEAR_IF_PARTY_UNIT_USE_SKILL.
        /// </summary>
        protected override int StickSkillTarget(bool bIsSubSkill = false) {
            s_iTargetBlocks_Attack = s_iTargetBlocks_BuffDeBuff = s_iTargetBlocks_Heal = 0;
            m_bfPoolBuffPartyID = 0;
            int iCount = base.StickSkillTarget();
            if(s_iTargetBlocks_Attack > 0) {
                TargetBlock[] acBlocknew = new TargetBlock[s_iTargetBlocks_Attack];
                for(int i = 0; i < s_iTargetBlocks_Attack; i++) {
                    acBlocknew[i] = new TargetBlock(s_pcTargetBlocks_Attack[i].party_slot, s_pcTargetBlocks_Attack[i].value);
                }
                CCLConnect.BattleLog.AddEvent(new EBSkillAttack((byte)m_iRenderUnitNo, (short)CurSkillSet.m_iID, acBlocknew));
            }
            if(s_iTargetBlocks_BuffDeBuff > 0) {
                TargetBlock[] acBlocknew = new TargetBlock[s_iTargetBlocks_BuffDeBuff];
                for(int i = 0; i < s_iTargetBlocks_BuffDeBuff; i++) {
                    acBlocknew[i] = new TargetBlock(s_pcTargetBlocks_BuffDeBuff[i].party_slot, s_pcTargetBlocks_BuffDeBuff[i].value);
                }
                CCLConnect.BattleLog.AddEvent(new EBSkillBuff((byte)m_iRenderUnitNo, (short)CurSkillSet.m_iID, acBlocknew));
            }
            if(s_iTargetBlocks_Heal > 0) {
                TargetBlock[] acBlocknew = new TargetBlock[s_iTargetBlocks_Heal];
                for(int i = 0; i < s_iTargetBlocks_Heal; i++) {
                    acBlocknew[i] = new TargetBlock(s_pcTargetBlocks_Heal[i].party_slot, s_pcTargetBlocks_Heal[i].value);
                }
                CCLConnect.BattleLog.AddEvent(new EBSkillHeal((byte)m_iRenderUnitNo, (short)CurSkillSet.m_iID, acBlocknew));
            }
            if(!bIsSubSkill) {
                // プレイヤーデータ
                if(IsLocalPlayer()) {
                    int iBuffCount = 0;
                    if(m_bfPoolBuffPartyID != 0) {
                        // bit経由なので同一パーティは1回と扱われる
                        for(int iPartyIdx = 0; iPartyIdx < 30; iPartyIdx++) {
                            if(iPartyIdx == m_cParentParty.m_iPartyID || ((int)m_bfPoolBuffPartyID & (1 << iPartyIdx)) == 0) { continue; }
                            iBuffCount++;
                        }
                        if(iBuffCount >= 2) {
                            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 66, (int)1);
                        }
                    }
                }
                for(int iScan = 0; iScan < m_cParentParty.m_pUnits.Length; iScan++) {
                    CUnitBase cCheck = m_cParentParty.m_pUnits[iScan];
                    if(cCheck == null) { continue; }
                    cCheck.m_cSkillTotal.RemoveStatus_HaveSpecialPromise(eSPECIAL_SKILL_EFFECT.CLEAR_IF_PARTY_UNIT_USE_SKILL);
                }
            }
            return iCount;
        }

        /// <summary>
        /// Zeroes all pending log slots and the heal accumulator, for the local player's units
        /// only.
        /// </summary>
        public void ClearBattleLog() {
            if(!IsLocalPlayer()) { return; }
            for(int iClear = 0; iClear < 35; iClear++) {
                m_pfPoolLog[iClear] = 0.0;
            }
            m_eLastPoolElement = eELEMENT.NONE;
            m_fPoolHealValue = 0.0;
            m_iLastPoolHealAT = 0;
        }

        /// <summary>
        /// Adds one to the log slot of each mapped status whose bits are all present in
        /// bfChangeStatus. Meeting the stun key ends the scan, so the remaining entries go
        /// uncounted for that call. Only the local player's units record.
        /// </summary>
        public void CountBattleLog(eUNIT_STATUS_B bfChangeStatus) {
            if(!IsLocalPlayer()) { return; }
            foreach(KeyValuePair<eUNIT_STATUS_B, eB_LOG_TEXT> cLog in CSkillStick.s_dtBattleLogSkill) {
                if((bfChangeStatus & cLog.Key) == cLog.Key) {
                    if(cLog.Key == CSkillStick.s_bfIsStun) { return; }
                    m_pfPoolLog[(int)cLog.Value]++;
                }
            }
        }

        /// <summary>
        /// Adds fValue directly, with no local-player check; only local units ever flush these
        /// slots.
        /// </summary>
        public void CountBattleLog(eB_LOG_TEXT eLog, double fValue) {
            m_pfPoolLog[(int)eLog] += fValue;
        }

        private void PoolHealLog(double fRecover) {
            m_fPoolHealValue += fRecover;
            m_iLastPoolHealAT = CFixTime.AbsTime;
        }

        /// <summary>
        /// Heals are merged into one HP_HEAL entry once more than 3 ticks pass without a new heal;
        /// heals at ticks 100 and 102 are flushed together at tick 106.
        /// </summary>
        private void UpdateHealLog() {
            if(m_fPoolHealValue > 0.0 && m_iLastPoolHealAT > 0 && (CFixTime.AbsTime - m_iLastPoolHealAT > 3)) {
                CountBattleLog(eB_LOG_TEXT.HP_HEAL, m_fPoolHealValue);
                m_fPoolHealValue = 0.0;
                m_iLastPoolHealAT = 0;
            }
        }

        /// <summary>
        /// Each non-zero slot is shown once, provided the team may gain battle points and the value
        /// is at least 1, and it is zeroed either way, so a fraction below 1 is discarded. HP_HEAL
        /// puts the integer amount into its text; CURE_POST_STUN is not shown.
        /// </summary>
        public void UpdateSkillBattleLog() {
            if(!IsLocalPlayer()) { return; }
            UpdateHealLog();
            for(int iLogIdx = 0; iLogIdx < 35; iLogIdx++) {
                if(m_pfPoolLog[iLogIdx] > 0.0) {
                    if(CMapMan.Instance.EnableAddBP(m_eTeam)) {
                        MBattlelogMasterData cLogData;
                        MBattlelogMaster.Instance.TryGetMasterData(iLogIdx, out cLogData);
                        if(m_pfPoolLog[iLogIdx] >= 1.0) {
                            eB_LOG_TEXT eLogText = (eB_LOG_TEXT)iLogIdx;
                            if(eLogText != eB_LOG_TEXT.CURE_POST_STUN)
                            {
                                CRenderManager.UIBattlePanelManager.BattleLog.AddBattleLog(new Ord.Client.Render.UI.CUIBattleLog.LogInfo((eCONDITION_ICON)cLogData.Condition_icon_b, (Ord.Client.Render.UI.CUIBattleLog.eLogColor)cLogData.Color_id, (iLogIdx == (int)eB_LOG_TEXT.HP_HEAL) ? string.Format(TextManager.Instance.GetText(eTEXT.BATTLE_LOG, iLogIdx), (int)m_pfPoolLog[iLogIdx]) : TextManager.Instance.GetText(eTEXT.BATTLE_LOG, iLogIdx)));
                            }
                        }
                    }
                    m_pfPoolLog[iLogIdx] = 0.0;
                }
            }
        }

        /// <summary>
        /// True when this unit's trigger is COUNTER or REACTION_TAGET_SKILL and the attacking unit
        /// matches the skill's type, element and race filters; a non-unit attacker does not trigger
        /// it. Here only the exact race value 0x08000 skips the race check, unlike the bit test in
        /// IsSkillFactorConform.
        /// </summary>
        public override bool IsCounterSkill(CBaseCaster cAttackerCaster) {
            if(!cAttackerCaster.IsUnit()) { return false; }
            CUnitBase cAttacker = cAttackerCaster as CUnitBase;
            if(GetSkillTrigger() == eACTIVE.COUNTER || GetSkillTrigger() == eACTIVE.REACTION_TAGET_SKILL) {
                if(CurSkillSet.m_eEffectType != eUNIT_TYPE.ALL_TYPE && (int)CurSkillSet.m_eEffectType != cAttacker.m_cUnitMasterData.Type) { return false; }
                if(CurSkillSet.m_eEffectSkillElement != eELEMENT.ALL_ELEMENTS && CurSkillSet.m_eEffectSkillElement != cAttacker.CurSkillSet.m_eAttribute) { return false; }
                if(((int)CurSkillSet.m_bEffectRace != 0x08000) && ((int)CurSkillSet.m_bEffectRace & cAttacker.m_cUnitMasterData.Tribe) == (long)0) { return false; }
                return true;
            }
            return false;
        }

        public override CBaseActor Vehicle() {
            return m_cParentParty;
        }

        public CPartyAgent ParentParty() {
            return m_cParentParty;
        }

        public override bool IsUnit() {
            return true;
        }

        public override CUnitBase Unit() {
            return this;
        }

        /// <summary>
        /// Normal attacks take the master Atk_tolerance as their element; skills take the current
        /// skill's Attribute.
        /// </summary>
        public override eELEMENT AttackElement(bool bIsSkill) {
            if(!bIsSkill) {
                return (eELEMENT)m_cUnitMasterData.Atk_tolerance;
            } else {
                return (eELEMENT)CurSkillMD.Attribute;
            }
        }

        /// <summary>
        /// Applies a heal and returns the HP actually gained, which is the change ChangeHP made, or
        /// 0 when there was none. The recovery display runs when the caster or this unit is the
        /// local player and the unit is fighting. Non-regeneration heals by a local unit go into
        /// its heal log, and a caster unit from another party earns HEAL_ASSIST points for the
        /// gain.
        /// </summary>
        public override double RecoverHP(double fValue, CBaseActor cCaster, bool bIsRegene = false) {
            double fBefore = m_fHP;
            ChangeHP(fValue);
            double fDelta = m_fHP - fBefore;
            // プレイヤーUIデータ処理
            if(cCaster != null && cCaster.IsLocalPlayer() || IsLocalPlayer()) {
                if(IsFighting()) {
                    m_cParentParty.AddDispRecover(fDelta, fValue);
                }
            }
            if(fDelta <= 0.0) {
                return 0.0;
            }
            // 回復ログプール値
            if(!bIsRegene && cCaster != null && cCaster.IsUnit() && cCaster.IsLocalPlayer()) {
                ((CUnitBase)cCaster).PoolHealLog(fDelta);
            }
            // デバッグ
            if(fDelta > 0.0 && CDebugParam.Instance.DispDebugBattle) {
                COneShotText.Birth(
                    string.Format("{0}", (int)fDelta),
                    new Color(1.0f, 0.5f, 0.5f, 1.0f),
                    2.0f, m_tTransform.position, m_tTransform.position + CMenuMan.Instance.GameCamera.transform.up * 2.0f, 1.0f);
            }

            if(cCaster != null && cCaster.IsUnit()) {
                CPartyAgent cKiller = (cCaster as CUnitBase).ParentParty();
                if(cKiller.m_iPartyID != ParentParty().m_iPartyID) {
                    // 味方回復
                    cKiller.AddBP(eBATTLEPOINT_NAME.HEAL_ASSIST, cCaster.IsLocalPlayer() ? (cCaster as CUnitBase).GetSkillRangeCenter() : Vector3d.zero, fDelta);
                }
            }
            return fDelta;
        }

        /// <summary>
        /// Base HP is the quest value in quests, otherwise the master Hp times the handicap HPPer,
        /// rounded up. Then the potencial bonus is added, the game factor applied and the addition
        /// added, with 1 as the minimum. Hp 1000, HPPer 0.85, bonus 50, factor 1 and addition 0
        /// give 900.
        /// </summary>
        public override double GetMaxHP() {
            double fHP = m_cUnitMasterData.Hp;
            if(CMenuMan.Instance.IsQuest()) {
                fHP = m_cParentParty.m_cQuestSet.GetUnitHP(this);
            } else {
                fHP = CMath.ToRoundUp(fHP * m_cParentParty.m_cHandicap.HPPer);
            }
            fHP += m_cPotencial.GetCategoryValue(ePOTENCIAL_CATEGORY.MAX_HP_UP);
            fHP *= CGameParam.Instance.Battle.MaxHPFactor;
            fHP += CGameParam.Instance.Battle.MaxHPAddition;
            fHP = Mathd.Max(fHP, 1.0);
            return fHP;
        }

        /// <summary>
        /// Summon cost: the quest value in quests, otherwise the master Cost.
        /// </summary>
        public int GetRawCost() {
            if (CMenuMan.Instance.IsQuest()){
                return m_cParentParty.m_cQuestSet.GetUnitCost(this);
            }else {
                return m_cUnitMasterData.Cost;
            }
            
        }

        /// <summary>
        /// Base attack: the quest value in quests, otherwise the master Attack times the handicap
        /// AtkPer, rounded up.
        /// </summary>
        public double GetRawStrength() {
            if (CMenuMan.Instance.IsQuest()) {
                return m_cParentParty.m_cQuestSet.GetUnitAttack(this);
            }
            else {
                return CMath.ToRoundUp(m_cUnitMasterData.Attack * m_cParentParty.m_cHandicap.AtkPer);
            }
        }

        /// <summary>
        /// Sums the same-race attack bonus over every race from FLYER upward; returns 0 without
        /// that potencial.
        /// </summary>
        public double GetSameRaceStrength() {
            if(!m_cPotencial.HaveSameRaceAttack()) { return 0.0; }
            double dVal = 0.0;
            for(int iRaceIdx = (int)eRACE.FLYER; iRaceIdx < 19; iRaceIdx++) {
                dVal += m_cPotencial.GetSameRaceAttack(this, (eRACE)iRaceIdx);
            }
            return dVal;
        }

        /// <summary>
        /// Bonus against one target unit, summing the race, type, cost and status killer bonuses;
        /// returns 0 for no target or a non-unit.
        /// </summary>
        public double GetKillerStrength(CBaseActor cTarget = null) {
            double dVal = 0.0;
            if(cTarget != null && cTarget.IsUnit()) {
                CUnitBase cTargetUnit = cTarget as CUnitBase;
                for(int iClear = 0; iClear < 2; iClear++) {
                    if(cTargetUnit.m_peRace[iClear] == eRACE.NONE) { continue; }
                    // Each of the target's non-empty race slots adds this unit's killer bonus for
                    // that race.
                    dVal += m_cPotencial.GetRaceKillerAttack(cTargetUnit.m_peRace[iClear]);
                }
                dVal += m_cPotencial.GetTypeKillerAttack((eUNIT_TYPE)cTargetUnit.m_cUnitMasterData.Type);
                dVal += m_cPotencial.GetCostKillerAttack(cTargetUnit.GetRawCost());
                dVal += m_cPotencial.GetStatusKillerAttack(cTargetUnit.m_cSkillTotal.GetStatusBuffAll());
                dVal += m_cPotencial.GetStatusKillerAttack(cTargetUnit.m_cSkillTotal.GetStatusDebuffAll());
                dVal += m_cPotencial.GetStatusKillerAttack(cTargetUnit.m_cSkillTotal.GetStatusSealedAll());
            }
            return dVal;
        }


        /// <summary>
        /// Normal attack strength: the raw, status, potencial, same-race and killer parts are
        /// summed, then scaled, offset and floored at 1. The critical factor is applied after the
        /// floor, when the coming attack is critical.
        /// </summary>
        public double GetStrength(CBaseActor cTarget = null) {
            double d = GetRawStrength() + m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.ATTACK_POWER) + m_cPotencial.GetTotalSum(this, eUNIT_STATUS.ATTACK_POWER, cTarget) + GetSameRaceStrength() + GetKillerStrength(cTarget);
            d *= CGameParam.Instance.Battle.AttackPowerFactor;
            d += CGameParam.Instance.Battle.AttackPowerAddition;
            d = Mathd.Max(d, 1.0);
            if(IsNormalAttackCritical()) {
                d *= CGameParam.Instance.Battle.CriticalFactor;
            }
            return d;
        }

        /// <summary>
        /// Factor multiplier: the race count from the pool, the number of fighting ATTACKER-type
        /// units, or 1 plus the RACE_7 unit count, so 2 such units give 3. Any other effect leaves
        /// 1.
        /// </summary>
        public double GetSkillFactorMultiple(int iFactorIdx) {
            double fRate = 1.0;
            switch(CurSkillFactor(iFactorIdx).m_eSpecialPromise) {
            default:
                break;
            case eSPECIAL_SKILL_EFFECT.MULTIPLE_RACE_COUNT:
                fRate *= m_iPoolSkillRaces;
                break;
            case eSPECIAL_SKILL_EFFECT.MULTIPLE_TANK_COUNT:
                fRate *= m_cParentParty.GetFightingUnitsType(eUNIT_TYPE.ATTACKER);
                break;
            case eSPECIAL_SKILL_EFFECT.MULTIPLE_DRAGON_COUNT:
                fRate += m_cParentParty.GetRaceUnits(eRACE_B.RACE_7, null);
                break;
            }
            return fRate;
        }

        /// <summary>
        /// For a positive, non-raw factor value, adds the potencial skill power and a grade bonus,
        /// then applies GetSkillFactorMultiple; zero or raw values pass through unchanged.
        /// </summary>
        public override double GetSkillFactorValue(CBody cTarget, int iFactorIdx) {
            double d = base.GetSkillFactorValue(cTarget, iFactorIdx);
            if(d > 0.0 && !IsSkillValueUseRaw(iFactorIdx)) {
                CSkillFactor cBase = CurSkillFactor(iFactorIdx);
                double dPlus = 0.0;
                bool bBackward = true;
                if((cBase.m_bfGradeStatus & eUNIT_STATUS_B.COST) != 0) {
                    // コストだけはMAX生存レベル基準
                    bBackward = false;
                }
                // Walks the 7 grade thresholds in order and keeps the bonus of the last one met,
                // stopping at the first miss; with thresholds 100, 200 and 300 and a parameter of
                // 250, the bonus of 200 is used. COST grades match when the parameter is at or
                // below the threshold instead.
                if(cBase.m_iPowerGrade > 1) {
                    for(int i = 0; i < 7; i++) {
                        double dParam = GetStatusParam(cBase.m_bfGradeStatus);
                        if(bBackward) {
                            if(dParam >= cBase.m_piGradeValue[i]) {
                                dPlus = cBase.m_pfGradePlus[i];
                                continue;
                            }
                        } else {
                            if(dParam <= cBase.m_piGradeValue[i]) {
                                dPlus = cBase.m_pfGradePlus[i];
                                continue;
                            }
                        }
                        break;
                    }
                }
                d += m_cPotencial.GetTotalSum(this, eUNIT_STATUS.SKILL_POWER, cTarget);
                d += dPlus;
                d *= GetSkillFactorMultiple(iFactorIdx);
            }
            return d;
        }

        /// <summary>
        /// Positive durations are extended by the status and potencial effect-time changes; the
        /// result is never below 0.
        /// </summary>
        public override double GetSkillDurationValue(int iFactorIdx) {
            double d = base.GetSkillDurationValue(iFactorIdx);
            if(d > 0.0) {
                d += m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.SKILL_EFFECT_TIME) + m_cPotencial.GetTotalSum(this, eUNIT_STATUS.SKILL_EFFECT_TIME, null);
            }
            return Mathd.Max(0.0, d);
        }

        /// <summary>
        /// Skill resistance: the quest value in quests, plus the base, status and potencial
        /// resistance, floored at 0.
        /// </summary>
        public override double GetSkillFactorDefence() {
            double fRes;
            if(CMenuMan.Instance.IsQuest()) {
                fRes = m_cParentParty.m_cQuestSet.GetUnitSkillResist(this);
            } else {
                fRes = 0;
            }
            return Mathd.Max(0.0, fRes + base.GetSkillFactorDefence() + m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.SKILL_DAMAGE_RESIST) + m_cPotencial.GetTotalSum(this, eUNIT_STATUS.SKILL_DAMAGE_RESIST, null));
        }

        public override double GetResistPierce() {
            return base.GetResistPierce() + m_cPotencial.GetCategoryValue(ePOTENCIAL_CATEGORY.SKILL_GUARD_PIERCE);
        }

        /// <summary>
        /// NPC parties use the unit data's SkillUse flag, and a quest set overrides that answer
        /// with its own for any party. The debug flags for the current mode disable skills
        /// entirely.
        /// </summary>
        private bool IsUseSkill() {
            // NPCのスキル発動制限DEBUG
            if(!CMenuMan.Instance.IsQuest() &&
            CDebugParam.Instance.NPCNoUseSkill_WB ||
            (CMenuMan.Instance.IsQuest() && CDebugParam.Instance.NPCNoUseSkill_QUEST)
            ){
                return false;
            }

            bool bResult = false;
            if(m_cParentParty.IsNPC()) {
                if(m_cUnitData.SkillUse != 0) { bResult = true; }
            }
            if(m_cParentParty.m_cQuestSet != null) {
                bResult = m_cParentParty.m_cQuestSet.GetUnitUseSkill(this);
            }
            return bResult;
        }

        /// <summary>
        /// Normal defence: the quest value in quests, plus the base and potencial defence, floored
        /// at 0.
        /// </summary>
        public override double GetNormalDefence() {
            double fRes;
            if(CMenuMan.Instance.IsQuest()) {
                fRes = m_cParentParty.m_cQuestSet.GetUnitNormalDefence(this);
            } else {
                fRes = 0;
            }
            return Mathd.Max(0.0, fRes + base.GetNormalDefence() + m_cPotencial.GetTotalSum(this, eUNIT_STATUS.DEFENCE_POWER, null));
        }

        public override double GetGuardPierce() {
            return Mathd.Max(0.0, base.GetGuardPierce() + m_cPotencial.GetCategoryValue(ePOTENCIAL_CATEGORY.GUARD_PIERCE));
        }

        /// <summary>
        /// Movement offset from the quest or master speed plus the status and potencial speed
        /// changes; unlike its neighbours, it has no floor.
        /// </summary>
        public double GetSpeedOfs() {
            return (CMenuMan.Instance.IsQuest() ? m_cParentParty.m_cQuestSet.GetUnitSpeedOfs(this) : m_cUnitMasterData.Speed) + m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.MOVE_SPEED) + m_cPotencial.GetTotalSum(this, eUNIT_STATUS.MOVE_SPEED, null);
        }

        /// <summary>
        /// View range, 0 while not fighting, floored at 0.
        /// </summary>
        public double GetLightIntensity() {
            if(!IsFighting()) { return 0.0; }
            return Mathd.Max(0.0, (CMenuMan.Instance.IsQuest() ? m_cParentParty.m_cQuestSet.GetUnitLightIntensity(this) : m_cUnitMasterData.Visual_field) + m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.VIEW_RANGE) + m_cPotencial.GetTotalSum(this, eUNIT_STATUS.VIEW_RANGE, null));
        }

        /// <summary>
        /// Capture power from the quest or master Hold plus the status and potencial changes,
        /// floored at 0.
        /// </summary>
        public double GetOccupationPower() {
            return Mathd.Max(0.0, (CMenuMan.Instance.IsQuest() ? m_cParentParty.m_cQuestSet.GetUnitOccupationPower(this) : m_cUnitMasterData.Hold) + m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.CAPTURE_ABILITY) + m_cPotencial.GetTotalSum(this, eUNIT_STATUS.CAPTURE_ABILITY, null));
        }

        /// <summary>
        /// Returns the value for the first bit found in the order HP, attack, defence, speed, view,
        /// capture, or 0 when none of these is set.
        /// </summary>
        public double GetStatusParam(eUNIT_STATUS_B bfStatus) {
            if((bfStatus & eUNIT_STATUS_B.HP) != 0) {
                return GetHP();
            } else if((bfStatus & eUNIT_STATUS_B.ATTACK_POWER) != 0) {
                return GetStrength();
            } else if((bfStatus & eUNIT_STATUS_B.DEFENCE_POWER) != 0) {
                return GetNormalDefence();
            } else if((bfStatus & eUNIT_STATUS_B.MOVE_SPEED) != 0) {
                return GetSpeedOfs();
            } else if((bfStatus & eUNIT_STATUS_B.VIEW_RANGE) != 0) {
                return GetLightIntensity();
            } else if((bfStatus & eUNIT_STATUS_B.CAPTURE_ABILITY) != 0) {
                return GetOccupationPower();
            }
            return 0.0;
        }

        /// <summary>
        /// Local player only. Costs are bucketed as 1-3, 4-6 and 7-9, and anything else, including
        /// 0 and 10 or more, falls into the last bucket; the per-cost category caps at 11.
        /// </summary>
        private void AddUnitSummonedScore() {
            if(!IsLocalPlayer()) { return; }
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_SUMMON_TYPE, m_cUnitMasterData.Type, (int)1);
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_SUMMON_COST_SOLO, CMath.Min<int>(GetRawCost(), 11), (int)1);
            switch(GetRawCost()) {
            case 1:
            case 2:
            case 3:
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 2, (int)1);
                break;
            case 4:
            case 5:
            case 6:
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 3, (int)1);
                break;
            case 7:
            case 8:
            case 9:
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 4, (int)1);
                break;
            default:
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 5, (int)1);
                break;
            }
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 20, GetRawCost());
            if(!m_cParentParty.IsOutMyTerritory()) {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 6, (int)1);
            } else {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 7, (int)1);
            }
            for(int iIdx = 0; iIdx < 2; iIdx++) {
                if(m_peRace[iIdx] != eRACE.NONE) {
                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_SUMMON_RACE, (int)m_peRace[iIdx], 1);
                }
            }
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_SUMMON_RARITY, m_cUnitMasterData.Rarity, (int)1);
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_SUMMON_GROWTH, m_cUnitData.Level, (int)1);
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 17, 1);
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.UNITSKIN, m_cUnitSkinData.ID, (int)1);
        }

        /// <summary>
        /// Called on the killing unit with the defeated unit as argument. Battle points go to the
        /// killer's party whichever client is local, and a capture counter bonus is added when the
        /// victim's party occupied within the last 20 ticks. Victim-side statistics use the
        /// killer's attack element; killer-side statistics follow only for the local player.
        /// </summary>
        private void AddUnitDefeatedScore(CUnitBase cTargetUnit, bool bIsSkill) {
            // どの攻撃でも被撃破ボーナス
            m_cParentParty.AddBP(eBATTLEPOINT_NAME.ENEMY_UNIT_DEFEAT, cTargetUnit.ParentParty(), 0.0);
            if(cTargetUnit.ParentParty().m_iOccupationEnemyLastTime + 20 >= CFixTime.AbsTime) {
                m_cParentParty.AddBP(eBATTLEPOINT_NAME.CAPTURE_COUNTER, cTargetUnit.ParentParty().m_cLastOccupationTower, 0.0);
            }
            if(cTargetUnit.IsLocalPlayer()) {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 48, (int)1); // N体撃破
                if(bIsSkill) {
                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 61, (int)1); // スキルで被撃破されました
                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_DEFEAT_SELF_ATTACK_BY_ELEMENT, (int)AttackElement(true), (int)1);
                } else {
                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 62, (int)1); // 通常攻撃で被撃破されました
                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_DEFEAT_SELF_ATTACK_BY_ELEMENT, (int)AttackElement(false), (int)1);
                }
            }
            // ユニット撃破
            if(!IsLocalPlayer()) { return; }
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 16, (int)1);
            if(cTargetUnit.ParentParty().IsPlayer()) {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 91, (int)1);
            }
            if(cTargetUnit.ParentParty().IsNPC()) {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 50, (int)1);
            }
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_DEFEAT_TYPE, cTargetUnit.m_cUnitMasterData.Type, (int)1);
            for(int iIdx = 0; iIdx < 2; iIdx++) {
                if(cTargetUnit.m_peRace[iIdx] != eRACE.NONE) {
                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_DEFEAT_RACE, (int)cTargetUnit.m_peRace[iIdx], (int)1);
                }
            }
            if(bIsSkill) {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 9, (int)1);
            } else {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, 10, (int)1);
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_DEFEAT_ATTACK_ELEMENT, (int)AttackElement(false), (int)1);
            }
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_DEFEAT_COST_SOLO, CMath.Min<int>(cTargetUnit.GetRawCost(), 11), (int)1);
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_DEFEAT_RARITY, cTargetUnit.m_cUnitMasterData.Rarity, (int)1);
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_DEFEAT_GROWTH, cTargetUnit.m_cUnitData.Level, (int)1);
        }

        /// <summary>
        /// Runs per fixed step and subtracts 0.033333 while lifetime use is enabled and the unit is
        /// outside the own territory. Once the value drops below 0, the early return stops further
        /// countdown, so ExecSelfDefeat is tried once per life; Standby restores the lifetime.
        /// </summary>
        public void UpdateLifeTime() {
            if(!CGameParam.Instance.Unit.UseLifeTime || m_fLifeTime < 0.0 || m_cParentParty.IsInMyTerritory()) {
                return;
            }
            m_fLifeTime -= 0.033333f;
            if(m_fLifeTime < 0.0) {
                ExecSelfDefeat();
            }
        }

        /// <summary>
        /// Frame update: draw-skip frames skip the base as well. After the base, the sprite,
        /// skill-ready effect and status icons are refreshed only for a summoned unit.
        /// </summary>
        public override void Update() {
            if(CFixTime.IsDrawSkip()) { return; }
            base.Update();
            if(CDebugParam.Instance.NoUpdateUnit) { return; }
            if(!m_bIsSummoned) { return; }
            UpdateSprite();
            UpdateSkillReadyEffect();
            UpdateStatusIcon();
        }

        /// <summary>
        /// Fixed-step simulation for a summoned unit. The steps run in this order so that the gauge
        /// and auto cast see the target computed in the same step: movement, target, gauge, auto
        /// cast, lifetime, battle log, per-hit potencial effects, then pending damage.
        /// </summary>
        public override void FixedUpdate() {
            if(IsStayFixedUpdate()) { return; }
            base.FixedUpdate();
            if(!m_bIsSummoned) { return; }
            // With the default damper the velocity halves each step: 1.0, then 0.5, then 0.25.
            if(!CMath.IsInfiniteZero(m_vVel.sqrMagnitude)) {
                m_tTransform.position += Vector3d.ToF(m_vVel);
                m_vVel *= m_fDumper;
            }
            UpdateSkillTargetProvisional();
            UpdateSkillGauge();
            UpdateSkillAutoCast();
            UpdateLifeTime();
            UpdateSkillBattleLog();

            // 通常攻撃のカウンター計算
            if(m_iLastNormalAttackCount < m_iNormalAttackCount) {
                double dDelta = m_iNormalAttackCount - m_iLastNormalAttackCount;
                // Hits since the last step multiply the per-hit potencial values: with 2 new
                // attacks and an HP value of -5, the unit reserves 10 damage on itself, while
                // positive values heal. Gauge values are applied as absolute percents, so either
                // sign recharges; 2 attacks at 5 add 0.10.
                double dNAHP = m_cPotencial.IsWhileAttack(this, eUNIT_STATUS.HP, true) * dDelta;
                if(!CMath.IsInfiniteZero(dNAHP)) {
                    if(dNAHP < 0.0) {
                        Vehicle().m_cDamageInfo.ReserveHPDamage(this, this, Mathd.Abs(dNAHP), true, false);
                    } else {
                        RecoverHP(dNAHP, this);
                    }
                }
                double dNASkillGauge = m_cPotencial.IsWhileAttack(this, eUNIT_STATUS.SKILL_CHARGE_SPEED, true) * dDelta;
                if(!CMath.IsInfiniteZero(dNASkillGauge)) {
                    RecoverSkillGauge(Mathd.Abs(dNASkillGauge * 0.01));
                }
                m_iLastNormalAttackCount = m_iNormalAttackCount;
            }
            if(m_iLastNormalDamagedCount < m_iNormalDamagedCount) {
                double dDelta = m_iNormalDamagedCount - m_iLastNormalDamagedCount;
                double dNDHP = m_cPotencial.IsWhileDamaged(this, eUNIT_STATUS.HP, true) * dDelta;
                if(!CMath.IsInfiniteZero(dNDHP)) {
                    if(dNDHP < 0.0) {
                        Vehicle().m_cDamageInfo.ReserveHPDamage(this, this, Mathd.Abs(dNDHP), true, false);
                    } else {
                        RecoverHP(dNDHP, this);
                    }
                }
                double dNDSkillGauge = m_cPotencial.IsWhileDamaged(this, eUNIT_STATUS.SKILL_CHARGE_SPEED, true) * dDelta;
                if(!CMath.IsInfiniteZero(dNDSkillGauge)) {
                    RecoverSkillGauge(Mathd.Abs(dNDSkillGauge * 0.01));
                }
                m_iLastNormalDamagedCount = m_iNormalDamagedCount;
            }
            // ダメージ処理
            if(m_bIsLive && m_lsInjured.Count > 0 && m_fHP > 0.0) {
                double dPreHPPer = GetHPPercent();
                // ユニットDEBUGではダメージ0
                if(CDebugParam.Instance.UnitNoDamage || (CDebugParam.Instance.PlayerNoDamage && IsPlayer()) || (CDebugParam.Instance.NPCNoDamage && !IsPlayer()) || (m_cParentParty.m_cQuestSet != null && m_cParentParty.m_cQuestSet.m_bZeroDamage)) {
                } else {
                    ChangeHP(-m_fAccumDamage);
                    CMapMan.AddLog(string.Format("UT DM {0:0.000} {1:0.000}", m_fAccumDamage, m_fHP));
                }
                // The damage action plays for the local player's unit, or when any pending injury
                // came from a local attacker.
                bool bMeOrMyUnit = false;
                if(CDebugParam.Instance.ForceRelationMe) {
                    bMeOrMyUnit = true;
                } else if(IsLocalPlayer()) {
                    bMeOrMyUnit = true;
                } else if(LastAttackerUnit() != null) {
                    foreach (CBodyDamage cDamage in m_lsInjured) {
                        if(cDamage.m_hAttacker != null && cDamage.m_hAttacker.IsLocalPlayer()) {
                            bMeOrMyUnit = true;
                            break;
                        }
                    }
                }
                if(bMeOrMyUnit) {
                    CRenderManager.PlayDamageAction(m_iRenderUnitNo);
                }
                if(m_lsInjured.Count > 0) {
                    if(LastAttackerBody() != null) {
                        bool bIsSkill = false;
                        foreach(CBodyDamage cDamage in m_lsInjured) {
                            if(cDamage.m_bIsSkill) { bIsSkill = true; break; }
                        }
                        m_cParentParty.AddDispDamage(m_fAccumDamage, bIsSkill, bMeOrMyUnit);
                    }

                    if(CDebugParam.Instance.DispDebugBattle) {
                        COneShotText.Birth(
                            string.Format("{0}", (int)m_fAccumDamage),
                            m_eTeam == eTEAMID.WEST_TEAM ? Color.green : Color.yellow,
                            2.0f, m_tTransform.position, m_tTransform.position + CMenuMan.Instance.GameCamera.transform.up * 2.0f, 1.0f);
                    }
                }
                ClearAccumDamage();
                // 死亡判定
                if(m_fHP <= 0.0) {
                    // The death tolerance potencial, judged on the HP share before this damage,
                    // leaves the unit at 1 HP instead.
                    if(LastAttackerBody() != null && m_cPotencial.IsDeathTolerance(this, dPreHPPer)) {
                        m_fHP = 1.0;
                    } else {
                        m_fHP = 0.0; // 死んだなら0にしとく
                        // Party mates with the DEFEAT_SQUAD_UNIT trigger each request their skill.
                        for(int iParti = 0; iParti < m_cParentParty.m_pUnits.Length; iParti++) {
                            CUnitBase cParti = m_cParentParty.m_pUnits[iParti];
                            if(cParti == null || cParti == this) { continue; }
                            if(cParti.GetSkillTrigger() == eACTIVE.DEFEAT_SQUAD_UNIT) {
                                // 1匹死んだら全員使う事
                                cParti.RequestSkill();
                            }
                        }
                        if(GetSkillTrigger() == eACTIVE.DEFEAT_SELF && IsSkillAvailable()) {
                            // 特攻スキル瞬間発動
                            StartCoroutine("Co_PartingShot_Think");
                        } else {
                            StartCoroutine("Co_Dead_Think");
                        }
                    }
                }
                // The injury list is kept when the unit dies.
                if(m_fHP > 0.0) {
                    m_lsInjured.Clear();
                }
            }
        }

        /// <summary>
        /// Waits m_fSkillDelayTime in fixed time, then calls RequestSkill, which checks
        /// availability again.
        /// </summary>
        IEnumerator Co_TouchSkill_Think() {
            int iNext = CFixTime.AbsTime + CFixTime.FtoI(m_fSkillDelayTime);
            while(CFixTime.IsStay(iNext)) {
                yield return new WaitForFixedUpdate();
            }
            RequestSkill();
        }

        /// <summary>
        /// Parting shot: sets the pending flags directly instead of tapping, waits 0.3 s, and
        /// begins the skill without lag compensation. It then enters PARTING with 0 HP, waits while
        /// a skill request is still pending plus 1.2 s more, and runs the normal death sequence.
        /// </summary>
        IEnumerator Co_PartingShot_Think() {
            // 特攻スキル
            Vehicle().StartEffectSetOne(CurSkillMD.Effect, eEFFECTSET.TRIGGER, Vehicle(), m_cSkillTargetActorProvisional == null ? null : m_cSkillTargetActorProvisional.Vehicle());
            m_bSkillRequestedNow = true;
            m_bSkillJustRequest = true;
            {
                int iNext = CFixTime.AbsTime + CFixTime.FtoI(0.3f);
                while(CFixTime.IsStay(iNext)) {
                    yield return new WaitForFixedUpdate();
                }
            }
            BeginSkill(false);
            m_eLiveStat = eUNITSTAT.PARTING;
            m_fHP = 0.0;
            while(m_bSkillRequestedNow) {
                yield return new WaitForFixedUpdate();
            }
            {
                int iNext = CFixTime.AbsTime + CFixTime.FtoI(1.2f);
                while(CFixTime.IsStay(iNext)) {
                    yield return new WaitForFixedUpdate();
                }
            }
            // 死亡
            StartCoroutine("Co_Dead_Think");
        }

        /// <summary>
        /// Death and replacement sequence. The unit stays summoned for 0.3 s so FixedUpdate applies
        /// the knock-back along the last damage direction, then it is suspended. After NextDrawTime
        /// the card is trashed, retreat draw effects cut cards into line, the next card is drawn,
        /// and Standby with FirstStep readies the same object for it.
        /// </summary>
        IEnumerator Co_Dead_Think() {
            CMapMan.AddLog(string.Format("UT DEAD {0}({1}:{2})", gameObject.name, m_cUnitMasterData.ID, m_sUnitName));
            CCLConnect.BattleLog.AddEvent(new EBUnitDeath((byte)m_iRenderUnitNo));
            m_eLiveStat = eUNITSTAT.DEAD;
            m_fHP = 0.0;
            m_bIsLive = false;
            // Undoes the team counters added by ExecSummon.
            s_piTotalSortieNum[m_iTeam]--;
            s_piTotalSortieCost[m_iTeam] -= GetRawCost();
            CBodyDamage cLastDamage = LastDamage();
            if(cLastDamage != null) {
                m_vVel = CMath.NormalizeXZ(cLastDamage.m_vDir) * 1.0;
            } else {
                m_vVel = Vector3d.zero;
            }

            // Parties that had debuffed this unit earn DECOY_RETREAT points, except the killer's
            // party and the own party.
            List<CPartyAgent> cSurvived = m_cSkillTotal.GetDebuffingPartys();
            foreach(CPartyAgent cAlly in cSurvived) {
                // 自分を殺した部隊は減算無し
                if(LastAttackerUnit() != null && LastAttackerUnit().m_cParentParty == cAlly) { continue; }
                if(cAlly == m_cParentParty) { continue; }
                cAlly.AddBP(eBATTLEPOINT_NAME.DECOY_RETREAT, ParentParty(), 0.0);
            }

            // Only a kill by a unit of another party counts.
            if(LastAttackerUnit() != null && LastAttackerUnit().m_cParentParty != m_cParentParty) {
                LastAttackerUnit().AddUnitDefeatedScore(this, LastDamage().m_bIsSkill);
            }

            DeleteStatusIcon();

            m_cSkillTotal.UpdateSkillTimeout(true);

            // 消滅演出
            if(m_cParentParty.IsVisible()) {
                switch(m_cParentParty.GetBelongParty()) {
                case eBELONGPARTY.PLAYER:
                    StartEffectSetOne("efc_set_death_Green", eEFFECTSET.TRIGGER, this, LastAttackerUnit());
                    break;
                case eBELONGPARTY.FRIEND:
                    StartEffectSetOne("efc_set_death_Blue", eEFFECTSET.TRIGGER, this, LastAttackerUnit());
                    break;
                case eBELONGPARTY.ENEMY:
                    StartEffectSetOne("efc_set_death_Red", eEFFECTSET.TRIGGER, this, LastAttackerUnit());
                    break;
                }
            }
            if(LastAttackerUnit() != null && LastAttackerUnit().ParentParty().IsLocalPlayer()) {
                StartEffectSetOne("efc_set_death_Mark", eEFFECTSET.TRIGGER, this, LastAttackerUnit());
            }
            int iWaitD = CFixTime.AbsTime + CFixTime.FtoI(0.3f);
            while(CFixTime.IsStay(iWaitD)) {
                yield return new WaitForFixedUpdate();
            }
            m_cParentParty.OnDeadUnit(this);
            Suspend();

            int iWait = CFixTime.AbsTime + CFixTime.FtoI(CGameParam.Instance.Unit.NextDrawTime);
            while(CFixTime.IsStay(iWait)) {
                yield return new WaitForFixedUpdate();
            }
            m_cParentParty.m_cDeck.Trash(m_iDeckIndex);
            m_cParentParty.m_cDeck.CutInLine(m_cPotencial.GetRaceRetreatDraw(), m_cPotencial.GetCostRetreatDraw());
            int iNextDeckIndex = m_cParentParty.m_cDeck.Draw();
            Standby(iNextDeckIndex, m_cParentParty.m_cDeck.GetUnitData(iNextDeckIndex));
            FirstStep();
            yield break;
        }

        public override bool IsVisible() {
            return m_cParentParty.IsVisible();
        }

        public override void DispHPGauge() {
            m_cParentParty.DispHPGauge();
        }

        /// <summary>
        /// Sends position, heading, animation (ATTACK while the party animates an attack, otherwise
        /// MOVE), summon state and selection state to the render slot.
        /// </summary>
        public void UpdateSprite() {
            if(m_iRenderUnitNo < 0) { return; }
            CRenderManager.UpdateCharacterData(
                m_iRenderUnitNo,
                m_cParentParty.m_iPartyID, m_iUnitSeat, 1.0f,
                m_tTransform.position, m_tTransform.rotation.eulerAngles.y,
                m_cParentParty.IsAttackingAnim ? eUNITANIMATION.ATTACK : eUNITANIMATION.MOVE,
                1.0f, IsSummoned(), IsSelectedStone(),
                m_cUnitMasterData, m_cUnitSkinData, string.Empty);
            m_bUpdateSprite = true;
        }

        /// <summary>
        /// Sends an empty record with UNKNOWN animation and no data to the render slot.
        /// </summary>
        public void ClearSprite() {
            if(m_iRenderUnitNo < 0) { return; }
            CRenderManager.UpdateCharacterData(m_iRenderUnitNo,
                m_cParentParty.m_iPartyID, m_iUnitSeat, 1.0f, Vector3.zero, 0.0f,
                eUNITANIMATION.UNKNOWN, 1.0f, false, null, null, string.Empty);
            m_bUpdateSprite = false;
        }

        // stand by用
        public void SetDispStatusIcon(bool bNoDispIcon) {
            m_bNoDispStatusIcon = bNoDispIcon;
        }

        /// <summary>
        /// Adds an icon for every active condition from BUFF_ICON_CONDITION up to 28; the
        /// damage-over-time icon is skipped while normal attacks are sealed. The last argument
        /// tells the renderer whether any icon was added. A quest with buff icons disabled removes
        /// the icons instead.
        /// </summary>
        public void UpdateStatusIcon() {
            bool bClearIcon = false;
            if(m_bNoDispStatusIcon) { return; }
            if(CMenuMan.Instance.IsQuest() && CMenuMan.Instance.QuestSetting.m_bNoDrawBuffIcon) {
                DeleteStatusIcon();
                return;
            }
            for(int iCheck = (int)eCONDITION_ICON.BUFF_ICON_CONDITION; iCheck < 29; iCheck++) {
                if(iCheck == (int)eCONDITION_ICON.DAMAGE_OVER_TIME_ICON_CONDITION && m_cSkillTotal.GetConditionFactor(eCONDITION_ICON.SEAL_NORMAL_ATTACK) > 0.0) { continue; }
                if(m_cSkillTotal.GetConditionFactor((eCONDITION_ICON)iCheck) > 0.0) {
                    CRenderManager.FieldObject.AddStatusIcon(m_iRenderUnitNo, (eCONDITION_ICON)iCheck);
                    bClearIcon = true;
                }
            }
            CRenderManager.FieldObject.UpdateStatusIcon(m_iRenderUnitNo, m_cParentParty.m_iPartyID, m_tTransform.position, bClearIcon);
        }

        /// <summary>
        /// Updates the slot with no icons.
        /// </summary>
        public void DeleteStatusIcon() {
            CRenderManager.FieldObject.UpdateStatusIcon(m_iRenderUnitNo, m_cParentParty.m_iPartyID, m_tTransform.position, false);
        }

        /// <summary>
        /// Plays the cue for the condition if one is set.
        /// </summary>
        public void SayVoice(eVOICE_CONDITION eCond) {
            if(m_pcVoiceData[(int)eCond] != null) {
                CSoundMan.Play(m_pcVoiceData[(int)eCond]);
            }
        }
    }
}
