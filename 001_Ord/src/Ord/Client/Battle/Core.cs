/*
 * Models a battle actor's skill: which setting is active, where its area marker sits, who it hits,
 * and how each hit lands. CSkillSelects holds up to five skill settings and picks the current one,
 * either directly or by a weighted roll. CBaseCaster builds the marker geometry from that setting
 * in SetupSkill. It then runs an area query and a shape test to fill an agent list, turns those
 * agents into a pool of unit and factor pairs in DecideSkillTarget, and applies each pooled entry
 * in StickSkillTarget. The target list, the pools and the counter-caster link are instance state
 * that these calls pass along, so they must run in that order.
 */
using System.Collections;

using dtInt = System.Int32;

using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Battle
{
    // Skill Settings
    [System.Serializable]
    public class CSkillSelects
    {
        /// <summary>
        /// Five slots are always allocated, and the constructor fills all five with the same skill
        /// number. RandomCurrent, PreSettingAll and MakeBitMaskAll scan all five slots and filter
        /// on m_bEnable. SetCurrent, CalcTriggerPercent and LotterySkillPair only look below
        /// m_iSettings.
        /// </summary>
        public CSkillSetting[] m_pcSettings = new CSkillSetting[5];

        /// <summary>
        /// Number of slots counted as in use. AddSetting increments it first and then writes the
        /// new setting at index m_iSettings - 1.
        /// </summary>
        public int m_iSettings = 1;
        /// <summary>
        /// Index of the active slot. CBaseCaster.CurSkillSet, and everything built on it, reads the
        /// setting at this index.
        /// </summary>
        public int m_iCurIdx;

        /// <summary>
        /// Stays null until PreSettingAll creates it. CBaseCaster.CurSkillMarker returns this
        /// object, so SetupSkill and the range queries need PreSettingAll to have run.
        /// </summary>
        public CPrimMarker m_cMarker = null;
        public bool m_bShapeDisplay = false;

        /// <summary>
        /// Each slot gets its own CSkillSetting for iSkillNo, linked to the caster through
        /// ReferenceSkill. Only slot 0 is counted, because m_iSettings is 1.
        /// </summary>
        public CSkillSelects(CBaseCaster cParentCaster,int iSkillNo)
        {
            for (int i = 0; i < 5; i++)
            {
                m_pcSettings[i] = new CSkillSetting(iSkillNo);
                m_pcSettings[i].ReferenceSkill(cParentCaster);
            }

            m_iSettings = 1;

            m_iCurIdx = 0;
        }

        /// <summary>
        /// Fails and leaves m_iCurIdx unchanged when the index is at or past the counted settings,
        /// or when that slot is disabled. For example, with m_iSettings 1, SetCurrent(1) returns
        /// false.
        /// </summary>
        public bool SetCurrent(int iIdx)
        {
            if (m_iSettings <= iIdx || m_pcSettings[iIdx].m_bEnable == false)
            {
                return false;
            }

            m_iCurIdx = iIdx;
            return true;
        }

        // Add Skill Effect By Skill.
        public void AddSetting(CBaseCaster cParentCaster, int iSkillNo)
        {
            // Appends after the counted slots and replaces whatever the constructor left there.
            m_iSettings++;

            int iIdx = m_iSettings - 1;

            m_pcSettings[iIdx] = new CSkillSetting(iSkillNo);
            m_pcSettings[iIdx].ReferenceSkill(cParentCaster);

            // A paired skill is appended right after the setting that names it, by a recursive
            // call. One call can therefore add several slots in a chain.
            if (m_pcSettings[iIdx].HaveSkillPair())
            {
                AddSetting(cParentCaster, m_pcSettings[iIdx].SkillPairID());
            }
        }

        /// <summary>
        /// Walks the slots in order and takes the first enabled one whose cumulative threshold
        /// reaches the roll. The thresholds must come from CalcTriggerPercent first. For example,
        /// with thresholds 0.25 and 1.0 and a roll of 0.5, slot 0 fails (0.25 &lt; 0.5) and slot 1
        /// is chosen.
        /// </summary>
        public int RandomCurrent()
        {
            double fRandom = CMath.RandOne();

            for (int i = 0; i < 5; i++)
            {
                if (m_pcSettings[i].m_bEnable == true && m_pcSettings[i].m_fRollThreshold >= fRandom)
                {
                    m_iCurIdx = i;
                    return m_iCurIdx;
                }
            }

            // Falls back to slot 0 when no enabled threshold reaches the roll. This happens, for
            // instance, when every threshold is still 0.
            m_iCurIdx = 0;
            return 0;
        }

        /// <summary>
        /// Prepares both factors of every enabled slot, then replaces the marker with a new one
        /// parented to tFlatParent and hides the shape. SetupSkill calls this before it writes the
        /// marker geometry.
        /// </summary>
        public void PreSettingAll(CBaseCaster cParentCaster, UnityEngine.Transform tFlatParent)
        {
            for (int i = 0; i < 5; i++)
            {
                // skip disabled settings
                if (m_pcSettings[i].m_bEnable == false)
                {
                    continue;
                }

                // Every setting carries exactly two factors, indexed 0 and 1, here and throughout
                // CBaseCaster.
                for (int j = 0; j < 2; j++)
                {
                    m_pcSettings[i].m_psFactor[j].PreSetting(cParentCaster);
                }
            }

            // A new marker is created on each call, so geometry from an earlier SetupSkill does
            // not carry over.
            m_cMarker = new CPrimMarker(tFlatParent);
            m_bShapeDisplay = false;
        }

        /// <summary>
        /// Builds the target bitmask of each enabled slot's two factors. InRangeSkillBB passes
        /// these masks to the map query, so this runs before SetupSkill in FirstStep and
        /// ChangeSkillID.
        /// </summary>
        public void MakeBitMaskAll(CBaseCaster cParentCaster)
        {
            for (int i = 0; i < 5; i++)
            {
                // skip disabled settings
                if (m_pcSettings[i].m_bEnable == false)
                {
                    continue;
                }

                for (int j = 0; j < 2; j++)
                {
                    m_pcSettings[i].m_psFactor[j].MakeBitMask();
                }
            }
        }

        /// <summary>
        /// Calculate trigger percent for random skill
        /// </summary>
        public void CalcTriggerPercent()
        {
            // Calculate effective priority sum
            double FPriorityTotal = 0;
            // Only enabled counted slots add to the total. When the total is zero or negative,
            // nothing is changed, so earlier percents and thresholds stay as they were.
            for (int i = 0; i < m_iSettings; i++)
            {
                if (m_pcSettings[i].m_bEnable)
                {
                    FPriorityTotal += m_pcSettings[i].m_fPriority;
                }
            }

            // Enabled priority check
            if (FPriorityTotal <= 0)
            {
                return;
            }

            // Set percentage for random select
            double FRollAt = 0;
            for (int i = 0; i < m_iSettings; i++)
            {
                if (m_pcSettings[i].m_bEnable)
                {
                    // Each enabled slot's share is its priority divided by the total, and its
                    // threshold is the running sum. For example, priorities 1 and 3 give percents
                    // 0.25 and 0.75, with thresholds 0.25 and 1.0.
                    m_pcSettings[i].m_fPercent = m_pcSettings[i].m_fPriority / FPriorityTotal;

                    FRollAt += m_pcSettings[i].m_fPercent;

                    m_pcSettings[i].m_fRollThreshold = FRollAt;
                }
                else
                {
                    // Disabled slots get a threshold of 0, so they can never match in
                    // RandomCurrent, which also checks m_bEnable.
                    m_pcSettings[i].m_fPercent = m_pcSettings[i].m_fRollThreshold = 0;
                }
            }

            // Find last enable and set 100% for rollThreshold
            for (int i = m_iSettings - 1; i > 0; i--)
            {
                if (m_pcSettings[i].m_bEnable)
                {
                    // Forcing the last enabled threshold to exactly 1.0 keeps rounding in the
                    // running sum from leaving a top sliver of rolls unmatched.
                    m_pcSettings[i].m_fRollThreshold = 1.0f;
                    break;
                }
            }
        }

        /// <summary>
        /// Draws a random slot index bounded by the counted settings and returns it without
        /// changing m_iCurIdx.
        /// </summary>
        public int LotterySkillPair()
        {
            int iIdx = CMath.RandRange(0, m_iSettings);
            return iIdx;
        }
    }


    /// <summary>
    /// Base for actors that cast skills. It owns the skill selection, the range-query buffers and
    /// the target pools, and it leaves range search, pool digestion and readiness to overrides.
    /// </summary>
    public class CBaseCaster : CBaseActor
    {
        /// <summary>
        /// Replaced on Reset and on ChangeSkillID. Every Cur* accessor below reads through it.
        /// </summary>
        public CSkillSelects m_cNormalSkills;
        public Vector3d m_vInitialShapeOrigin;

        public double m_fInitialRangeDistance;
        public double m_fInitialAttackRange;

        /// <summary>
        /// Fill count of m_pcPoolSkillTargets. DecideSkillTarget builds the pool and
        /// StickSkillTarget consumes it and resets the count to 0.
        /// </summary>
        public int m_iPoolSkillTargets = 0;
        /// <summary>
        /// Bit set of party IDs, filled only when DecideSkillTarget runs with bPartyBit and read by
        /// IsInSkillTarget.
        /// </summary>
        protected ePARTYSELECT m_eSkillInRangeParty = 0;

        /// <summary>
        /// m_bfPoolSkillRaces holds one bit per race found among the pooled units, and
        /// m_iPoolSkillRaces counts those bits. Both are recomputed at the end of
        /// DecideSkillTarget.
        /// </summary>
        public int m_iPoolSkillRaces = 0;
        public uint m_bfPoolSkillRaces = 0;

        public int m_iPoolTempTargets = 0;

        /// <summary>
        /// Both pools hold 123 reusable entries that SetupSkill allocates. Entries are overwritten
        /// in place through Set, and the count fields mark how many are current.
        /// </summary>
        public CBaseCaster.COneSkillTarget[] m_pcPoolSkillTargets = new CBaseCaster.COneSkillTarget[123];
        public CBaseCaster.COneSkillTarget[] m_pcPoolTempTargets = new CBaseCaster.COneSkillTarget[123];

        /// <summary>
        /// Result of UpdateSkillTargetProvisional. It is either this caster or one body found in
        /// range, and null when nothing qualified.
        /// </summary>
        public CBaseActor m_cSkillTargetActorProvisional;

        /// <summary>
        /// Set on a target unit by TargetSkillStick when it answers with a counter skill.
        /// DecideSkillTarget then aims TARGET_PARTY and ALL_UNIT factors at this caster.
        /// </summary>
        public CBaseCaster m_cCounterCaster = null;

        /// <summary>
        /// m_pcBCAgents and m_pfBCDists receive the map query results, counted by m_iBCNum.
        /// m_pcSKAgents holds the subset that passes the shape test, counted by m_iSKNum. All three
        /// arrays have 33 entries.
        /// </summary>
        protected CBaseActor[] m_pcSKAgents = new CBaseActor[33];
        protected CBaseActor[] m_pcBCAgents = new CBaseActor[33];
        protected double[] m_pfBCDists = new double[33];
        protected int m_iSKNum, m_iBCNum;
        /// <summary>
        /// Fixed time of the last main skill use. 0 means none since SetupSkill, which IsSkillUsed
        /// treats as unused.
        /// </summary>
        int m_iLastSkillUsedAT = 0;

        /// <summary>
        /// One pool entry: a body plus the factor index (0 or 1) that selected it. TargetSkillStick
        /// uses that index to pick the factor to apply.
        /// </summary>
        public class COneSkillTarget
        {
            public CBody m_cTargetBody = null;
            public int m_iFactorIdx = 0;

            public COneSkillTarget()
            {
            }

            public void Set(CBody cTargetBody, int iFactorIdx)
            {
                m_cTargetBody = cTargetBody;
                m_iFactorIdx = iFactorIdx;
            }
        }

        public virtual CSkillSetting GetSkillSet(int iSet)
        {
            return m_cNormalSkills.m_pcSettings[iSet];
        }

        /// <summary>
        /// Reads the slot chosen by m_iCurIdx, so calling SetCurrent or RandomCurrent changes what
        /// every skill method below works on.
        /// </summary>
        public virtual CSkillSetting CurSkillSet { get { return m_cNormalSkills.m_pcSettings[m_cNormalSkills.m_iCurIdx]; } }
        public virtual MSkillMasterData CurSkillMD { get { return CurSkillSet.SkillMD; } }
        public virtual CSkillFactor CurSkillFactor(int iFact) { return CurSkillSet.m_psFactor[iFact]; }

        public virtual CPrimMarker CurSkillMarker { get { return m_cNormalSkills.m_cMarker; } }
        public virtual bool CurSkillDisplay { get { return m_cNormalSkills.m_bShapeDisplay; } set { m_cNormalSkills.m_bShapeDisplay = value; } }

        /// <summary>
        /// The hit origin sits on the local Z axis at the setting's m_fShapeValue3.
        /// GetSkillRangeCenter converts it to world space through the caster's transform.
        /// </summary>
        public virtual Vector3d SkillHitOrigin() { return new Vector3d(0, 0, CurSkillSet.m_fShapeValue3); }
        public virtual Vector3d SkillWorldPos() { return this.CurSkillMarker.Circle.GetWorldPos(); }
        public virtual double SkillRadius() { return this.CurSkillMarker.Circle.GetRadius(); }

        public override void OnSpawned()
        {
            base.OnSpawned();
        }

        public override void OnDespawned()
        {
            base.OnDespawned();
        }

        public virtual void PreCalc()
        {
            SetupSkill();
        }

        /// <summary>
        /// Target bitmasks are built before PreCalc runs SetupSkill, so the factor data is prepared
        /// before the pools and marker are set up.
        /// </summary>
        public override void FirstStep()
        {
            base.FirstStep();

            m_cNormalSkills.MakeBitMaskAll(this);

            PreCalc();
        }

        /// <summary>
        /// Swaps in a fresh selection for the new skill and repeats the FirstStep preparation:
        /// bitmasks, then SetupSkill. The pools and the last-use time reset as a result.
        /// </summary>
        public virtual void ChangeSkillID(int iNewSkillID)
        {
            m_cNormalSkills = new CSkillSelects(this, iNewSkillID);
            m_cNormalSkills.MakeBitMaskAll(this);
            SetupSkill();
        }

        public override void Reset()
        {
            base.Reset();

            // Reset leaves a fresh selection for skill 2 with bitmasks and marker not yet built;
            // FirstStep does that later.
            m_cNormalSkills = new CSkillSelects(this, 2);
        }

        public override void FixedUpdate()
        {
            // When the stay check passes, the base update, the marker expansion and pool digestion
            // are all skipped for this tick.
            if (this.IsStayFixedUpdate())
            {
                return;
            }
            
            base.FixedUpdate();

            if (this.CurSkillMarker != null)
            {
                // The marker grows by the global battle expansion plus any per-caster bonus from
                // GetSkillRangePlus, which is 0 in this class.
                this.CurSkillMarker.Expand = CGameParam.Instance.Battle.SkillRangeExpand + this.GetSkillRangePlus();
            }

            // Does nothing in this class; the hook runs after the base update on each tick that is
            // not skipped.
            DigestPoolSkill();
        }

        /// <summary>
        /// Starts the READY effect only when the skill is ready, the caster is visible, and the
        /// effect is not already attached. It ends the effect when either condition fails. Repeated
        /// calls therefore neither stack nor restart it.
        /// </summary>
        public virtual void UpdateSkillReadyEffect()
        {
            Ord.Client.Render.Effect.CSkillEffectSet.CSkillEffectData cSet = GetSkillEffectSetOne(eEFFECTSET.READY);

            if (null == cSet)
            {
                return;
            }

            bool bCanShow = false;

            if (IsSkillReady() && IsVisible())
            {
                bCanShow = true;
            }

            if (bCanShow)
            {
                if (false == IsEffectSetOneSticked(cSet))
                {
                    StartEffectSetOne(CurSkillSet.m_sEffectSet, eEFFECTSET.READY, this, this);
                }
            }
            else
            {
                if (IsEffectSetOneSticked(cSet))
                {
                    EndEffectSetOne(cSet.m_Effect.name);
                }
            }
        }

        public virtual bool IsSkillOwner()
        {
            return false;
        }

        public eACTIVE GetSkillTrigger()
        {
            return CurSkillSet.m_eEffectTrigger;
        }

        /// <summary>
        /// Allocates fresh pool entries and empties both pools, rebuilds the marker, clears the
        /// last-use time, and then writes the marker shapes for the current setting. Shapes are
        /// drawn around SkillHitOrigin, which offsets from the caster along Z by ShapeValue3.
        /// </summary>
        protected virtual void SetupSkill()
        {
            for (int i = 0; i < 123; i++)
            {
                m_pcPoolSkillTargets[i] = new CBaseCaster.COneSkillTarget();
            }
            m_iPoolSkillTargets = 0;

            for (int i = 0; i < 123; i++)
            {
                m_pcPoolTempTargets[i] = new CBaseCaster.COneSkillTarget();
            }
            m_iPoolTempTargets = 0;

            // Creates the marker that the CurSkillMarker calls below rely on.
            m_cNormalSkills.PreSettingAll(this, GetFlatParent());

            m_iLastSkillUsedAT = 0;

            CurSkillMarker.AllReset();

            // shape display
            UnityEngine.Color cShapeColor = new UnityEngine.Color(1f, 0.5f, 0.5f, 0.6f);
            // For every shape kind, the Circle is also set to a radius that encloses the shape.
            // InRangeSkillBB queries that circle and InRangeSkillBodys then tests the exact shape,
            // so the circle must cover it.
            switch (CurSkillSet.m_eShapeKind)
            {
                case eSHAPE.FRONT_OUGI:
                case eSHAPE.BACK_OUGI:
                    {
                        // bIsArc is false for FRONT_OUGI and true for BACK_OUGI. The fan is drawn
                        // with this flag, and the enclosing circle is flipped to the back when it
                        // is set.
                        bool bIsArc = (CurSkillSet.m_eShapeKind == eSHAPE.FRONT_OUGI) ? false : true;

                        if (Mathd.Abs(CurSkillSet.ShapeValue3) > 0)
                        {
                            CurSkillMarker.Line.Set(CurSkillDisplay, UnityEngine.Color.white, Vector3d.zero, SkillHitOrigin());
                        }

                        // 判定点をＹ軸に揃える
                        if (CurSkillSet.ShapeValue2 < 180)
                        {
                            // ShapeValue2 is the fan angle in degrees, converted with 0.01745329
                            // (pi/180). fDeg is pi/2 minus half that angle, which is the direction
                            // of the fan's edge. For example, 90 degrees gives fDeg = pi/4.
                            double fDeg = 1.5707965 - CurSkillSet.ShapeValue2 * 0.01745329 * 0.5;

                            if (bIsArc)
                            {
                                // Adding pi mirrors both edge points to the negative Z side,
                                // behind the caster.
                                fDeg += 3.141593;
                            }

                            // These are the two edge tips at radius ShapeValue1, one on each side
                            // of the Z axis. With radius 10, 90 degrees and the origin at 0, the
                            // tips are at about (-7.07, 0, 7.07) and (7.07, 0, 7.07).
                            Vector3d cRectSecOrigin = new Vector3d(-CurSkillSet.ShapeValue1 * Mathd.Cos(fDeg), 0d, CurSkillSet.ShapeValue1 * Mathd.Sin(fDeg)) + SkillHitOrigin();
                            Vector3d cRectSecOrigin2 = new Vector3d(CurSkillSet.ShapeValue1 * Mathd.Cos(fDeg), 0d, CurSkillSet.ShapeValue1 * Mathd.Sin(fDeg)) + SkillHitOrigin();

                            // The circle is centred on the centroid of the origin and the two
                            // tips. In the 90-degree example that is about (0, 0, 4.71), and the
                            // radius is the larger of 4.71 and the roughly 7.45 distance to a tip.
                            Vector3d cCircleOrigin = (SkillHitOrigin() + cRectSecOrigin + cRectSecOrigin2) / 3d;

                            CurSkillMarker.Circle.Set(CurSkillDisplay, cShapeColor, cCircleOrigin, Vector3d.up,
                                                  Mathd.Max(CMath.DistanceXZ(cCircleOrigin, SkillHitOrigin()), CMath.DistanceXZ(cCircleOrigin, cRectSecOrigin)));
                        }
                        else
                        {
                            // From 180 degrees up the triangle no longer bounds the fan, so the
                            // full radius around the hit origin is used instead.
                            CurSkillMarker.Circle.Set(CurSkillDisplay, cShapeColor, SkillHitOrigin(), Vector3d.up, CurSkillSet.ShapeValue1);
                        }

                        // The fan itself is what IsPointIntersectXZ tests in InRangeSkillBodys for
                        // both fan kinds.
                        CurSkillMarker.Fan.Set(CurSkillDisplay, UnityEngine.Color.white, SkillHitOrigin(), CurSkillSet.ShapeValue2, CurSkillSet.ShapeValue1, bIsArc);

                        break;
                    }
                case eSHAPE.CIRCLE:
                    // A line from the caster to the hit origin is drawn only when the origin is
                    // moved forward. Here that means only a positive ShapeValue3, while the other
                    // shapes accept any nonzero value.
                    if (CurSkillSet.ShapeValue3 > 0)
                    {
                        CurSkillMarker.Line.Set(CurSkillDisplay, UnityEngine.Color.white, Vector3d.zero, SkillHitOrigin());
                    }

                    CurSkillMarker.Circle.Set(CurSkillDisplay, UnityEngine.Color.white, SkillHitOrigin(), Vector3d.up, CurSkillSet.ShapeValue1);
                    break;
                case eSHAPE.SQUARE:
                    if (Mathd.Abs(CurSkillSet.ShapeValue3) > 0)
                    {
                        CurSkillMarker.Line.Set(CurSkillDisplay, UnityEngine.Color.white, Vector3d.zero, SkillHitOrigin());
                    }

                    // The enclosing radius is half the rectangle's diagonal. For example, sides 6
                    // and 8 give a magnitude of 10 and a radius of 5.
                    CurSkillMarker.Circle.Set(CurSkillDisplay, cShapeColor, SkillHitOrigin(), Vector3d.up, (new Vector2d(CurSkillSet.ShapeValue2, CurSkillSet.ShapeValue1)).magnitude * 0.5);
                    CurSkillMarker.Rectangle.Set(CurSkillDisplay, UnityEngine.Color.white, SkillHitOrigin(), CurSkillSet.ShapeValue2, CurSkillSet.ShapeValue1);
                    break;
                case eSHAPE.ELLIPSE:
                    if (Mathd.Abs(CurSkillSet.ShapeValue3) > 0)
                    {
                        CurSkillMarker.Line.Set(CurSkillDisplay, UnityEngine.Color.white, Vector3d.zero, SkillHitOrigin());
                    }

                    // The larger semi-axis bounds the ellipse, so it becomes the circle radius.
                    CurSkillMarker.Circle.Set(CurSkillDisplay, cShapeColor, SkillHitOrigin(), Vector3d.up, Mathd.Max(CurSkillSet.ShapeValue1, CurSkillSet.ShapeValue2));
                    CurSkillMarker.Ellipse.Set(CurSkillDisplay, UnityEngine.Color.white, SkillHitOrigin(), CurSkillSet.ShapeValue2, CurSkillSet.ShapeValue1);
                    break;
                default:
                    break;
            }
        }

        protected virtual bool InRangeSkillBB(int iFactor)
        {
            // Area query around the marker circle's world position, filtered by the factor's
            // bitmask. The radius is clamped to at least 0.1. Results fill m_pcBCAgents,
            // m_pfBCDists and m_iBCNum, which InRangeSkillBodys reads next, so it must be called
            // first.
            m_iBCNum = CMapMan.FindInnerCircle(this.SkillWorldPos(), Mathd.Max(0.1, this.SkillRadius()), CurSkillSet.m_psFactor[iFactor].m_cBitMask, ref m_pcBCAgents, ref m_pfBCDists);

            if (m_iBCNum <= 0)
            {
                return false;
            }

            return true;
        }

        protected bool InRangeSkillBodys(int iFactor, bool bOnlyOne)
        {
            // Resets the narrowed count first, so m_iSKNum is 0 after any early false return.
            m_iSKNum = 0;

            if (m_iBCNum <= 0)
            {
                return false;
            }

            for (int i = 0; i < m_iBCNum; i++)
            {
                if (m_pcBCAgents[i].GetSkillConformBodys(this, iFactor, false) == 0)
                {
                    continue;
                }

                // When the factor may target the caster itself, the caster's own vehicle is
                // accepted without a shape test.
                if ((CurSkillSet.m_psFactor[iFactor].m_bfTargetKind & eTARGET_B.SELF) != 0 &&
                    m_pcBCAgents[i] == Vehicle())
                {
                    m_pcSKAgents[m_iSKNum++] = m_pcBCAgents[i];
                }
                else
                {
                    switch (CurSkillSet.m_eShapeKind)
                    {
                        case eSHAPE.FRONT_OUGI:
                        case eSHAPE.BACK_OUGI:
                            if (CurSkillMarker.Fan.IsPointIntersectXZ(m_pcBCAgents[i].m_vPositiond))
                            {
                                m_pcSKAgents[m_iSKNum++] = m_pcBCAgents[i];
                            }

                            break;
                        case eSHAPE.CIRCLE:
                        default:
                            // The circle kind and unknown kinds take every query hit unchanged,
                            // because the query already used the circle.
                            m_pcSKAgents[m_iSKNum++] = m_pcBCAgents[i];
                            break;
                        case eSHAPE.SQUARE:
                            if (CurSkillMarker.Rectangle.IsPointIntersectXZ(m_pcBCAgents[i].m_vPositiond))
                            {
                                m_pcSKAgents[m_iSKNum++] = m_pcBCAgents[i];
                            }

                            break;
                        case eSHAPE.ELLIPSE:
                            if (CurSkillMarker.Ellipse.IsPointIntersectXZ(m_pcBCAgents[i].m_vPositiond))
                            {
                                m_pcSKAgents[m_iSKNum++] = m_pcBCAgents[i];
                            }

                            break;
                    }
                }

                // With bOnlyOne, the scan stops at the first accepted agent, so only
                // m_pcSKAgents[0] is meaningful.
                if (bOnlyOne == true && m_iSKNum > 0)
                {
                    return true;
                }
            }

            if (m_iSKNum > 0)
            {
                return true;
            }

            return false;
        }

        public virtual bool IsSkillAvailable() { return true; }

        public virtual bool IsSkillReady() { return true; }

        public virtual bool IsCounterSkill(CBaseCaster cAttacker) { return false; }

        public virtual bool IsSkillUsed()
        {
            // Counts as used for fewer than 3 fixed-time units after StickSkillTarget. For
            // example, with a last use at 100, the result is true at 102 and false at 103.
            if (m_iLastSkillUsedAT > 0 && Mathd.Abs(m_iLastSkillUsedAT - CFixTime.AbsTime) < 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries factor 0 and then factor 1, stopping at the first match. RING_ALL, or a SELF
        /// factor whose own vehicle has conforming bodies and is not LIFE_HURT, makes the caster
        /// its own provisional target. Otherwise the first body in range is used.
        /// </summary>
        public virtual void UpdateSkillTargetProvisional()
        {
            m_cSkillTargetActorProvisional = null;

            for (int i = 0; i < 2; i++)
            {
                eTARGET_B bfTargetKind = CurSkillSet.m_psFactor[i].m_bfTargetKind;

                if ((bfTargetKind & eTARGET_B.RING_ALL) != 0)
                {
                    m_cSkillTargetActorProvisional = this;
                    return;
                }

                if ((bfTargetKind & eTARGET_B.SELF) != 0 && Vehicle().GetSkillConformBodys(this, i, false) > 0 &&
                    CurSkillSet.m_psFactor[i].m_eSpecialPromise != eSPECIAL_SKILL_EFFECT.LIFE_HURT)
                {
                    m_cSkillTargetActorProvisional = this;
                    return;
                }

                // The area query and the narrowing run as a pair, in this order, with a single hit
                // requested.
                InRangeSkillBB(i);
                InRangeSkillBodys(i, true);

                if (m_iSKNum > 0)
                {
                    m_cSkillTargetActorProvisional = m_pcSKAgents[0].GetConformBodyOne(this, i);
                    return;
                }
            }
        }

        /// <summary>
        /// In this class no agents are found, so the search branch of DecideSkillTarget adds
        /// nothing unless an override fills m_pcSKAgents and m_iSKNum.
        /// </summary>
        protected virtual int FindSkillTargetParties(int iFact, eTARGET_B bfTargetKind)
        {
            m_iSKNum = 0;
            return m_iSKNum;
        }

        public virtual Vector3d GetSkillRangeCenter()
        {
            return new Vector3d(m_tTransform.TransformPoint(Vector3d.ToF(this.SkillHitOrigin())));
        }

        public virtual UnityEngine.Transform GetFlatParent()
        {
            return m_tTransform;
        }

        /// <summary>
        /// A set bit marks something to exclude. Each kind the skill does not target (self, ally,
        /// enemy) ORs in the caster's matching ignore mask. BitArray.Or changes cBitMask in place
        /// and returns it.
        /// </summary>
        public virtual System.Collections.BitArray GetSkillTargetMask(eTARGET_B bfTargetKind)
        {
            System.Collections.BitArray cBitMask = new System.Collections.BitArray(33);

            if ((bfTargetKind & eTARGET_B.SELF) == 0)
            {
                cBitMask = cBitMask.Or(this.m_cIgnoreMine);
            }
            if ((bfTargetKind & eTARGET_B.ALLY) == 0)
            {
                cBitMask = cBitMask.Or(this.m_cIgnoreFriends);
            }
            if ((bfTargetKind & eTARGET_B.ENEMY) == 0)
            {
                cBitMask = cBitMask.Or(this.m_cIgnoreEnemies);
            }

            return cBitMask;
        }

        public virtual int DecideSkillTarget(bool bPartyBit = false)
        {
            int iBlessed = 0;

            // The pool and the party bits are rebuilt from scratch on every call, so targets from
            // an earlier decision are dropped even if they were never applied.
            m_iPoolSkillTargets = 0;
            m_eSkillInRangeParty = 0;

            for (int i = 0; i < 2; i++)
            {
                eTARGET_B bfTargetKind = CurSkillSet.m_psFactor[i].m_bfTargetKind;

                // Factors with no target kind, or with OTHER, add no targets and leave iBlessed
                // unchanged.
                if (bfTargetKind == eTARGET_B.NONE || bfTargetKind == eTARGET_B.OTHER)
                {
                    continue;
                }

                // The effective factor reuses the targets already pooled by the earlier factor,
                // keeping those that still fight and also conform to this factor.
                if (i == (int)eSKINDEX.EFFECTIVE && (bfTargetKind & eTARGET_B.SAME_TARGET_AS_TARGET1) != 0)
                {
                    // Matches are staged in the temporary pool first. Appending to the main pool
                    // inside the loop would raise m_iPoolSkillTargets, which is the loop bound,
                    // and would rescan the new entries.
                    m_iPoolTempTargets = 0;

                    // filtering by use factor
                    for (int j = 0; j < m_iPoolSkillTargets; j++)
                    {
                        CBody cUnit = m_pcPoolSkillTargets[j].m_cTargetBody;

                        if (cUnit.IsFighting() && cUnit.IsSkillFactorConform(this, i))
                        {
                            m_pcPoolTempTargets[m_iPoolTempTargets++].Set(cUnit, i);
                        }
                    }

                    // add units
                    for (int k = 0; k < m_iPoolTempTargets; k++)
                    {
                        m_pcPoolSkillTargets[m_iPoolSkillTargets++].Set(m_pcPoolTempTargets[k].m_cTargetBody, m_pcPoolTempTargets[k].m_iFactorIdx);
                    }
                }
                else if (CurSkillSet.m_psFactor[i].m_eTargetNum == eTARGET_NUMBER.TARGET_PARTY ||
                         CurSkillSet.m_psFactor[i].m_eTargetNum == eTARGET_NUMBER.ALL_UNIT )
                {
                    // 対象は全て固定
                    if (null != m_cCounterCaster )
                    {
                        // Targets here come only from the counter caster stored by
                        // TargetSkillStick. When it is null or not a CUnitBase, this factor adds
                        // nothing.
                        CUnitBase cUnit = m_cCounterCaster as CUnitBase;

                        if (null != cUnit)
                        {
                            if (CurSkillSet.m_psFactor[i].m_eTargetNum == eTARGET_NUMBER.TARGET_PARTY)
                            {
                                if (cUnit.IsFighting())
                                {
                                    m_pcPoolSkillTargets[m_iPoolSkillTargets++].Set(cUnit, i);
                                    ++iBlessed;
                                }
                            }
                            else
                            {
                                // ALL_UNIT hits every fighting unit in the counter caster's party,
                                // and iBlessed counts each one.
                                for (int p = 0; p < cUnit.ParentParty().m_pUnits.Length; ++p)
                                {
                                    if( cUnit.ParentParty().m_pUnits[p].IsFighting())
                                    {
                                        m_pcPoolSkillTargets[m_iPoolSkillTargets++].Set(cUnit.ParentParty().m_pUnits[p], i);
                                        ++iBlessed;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    FindSkillTargetParties(i, bfTargetKind);

                    if (m_iSKNum > 0)
                    {
                        // In party mode no units are pooled. Instead, each party that has a
                        // fighting, conforming crew member sets its bit, for IsInSkillTarget to
                        // read later.
                        if (bPartyBit)
                        {
                            for (int j = 0; j < m_iSKNum; j++)
                            {
                                for (int k = 0; k < m_pcSKAgents[j].CrewNum(); k++)
                                {
                                    CUnitBase cUnit = m_pcSKAgents[j].Crew(k) as CUnitBase;

                                    if (null == cUnit)
                                    {
                                        continue;
                                    }

                                    if (cUnit.IsFighting() && cUnit.IsSkillFactorConform(this, i))
                                    {
                                        // The bit position is the party ID. For example, party 3
                                        // sets the value 8.
                                        m_eSkillInRangeParty |= (ePARTYSELECT)((int)1 << cUnit.ParentParty().m_iPartyID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // dont user target filter
                            if ((bfTargetKind & eTARGET_B.UNFILTERED) != 0)
                            {
                                // An unfiltered factor pools the caster itself once, whatever the
                                // search found.
                                m_pcPoolSkillTargets[m_iPoolSkillTargets++].Set(this as CBody, i);
                                ++iBlessed;
                            }
                            else
                            {
                                switch (CurSkillSet.m_psFactor[i].m_eTargetNum)
                                {
                                    case eTARGET_NUMBER.OWN_UNIT:
                                        m_pcPoolSkillTargets[m_iPoolSkillTargets++].Set(this as CBody, i);
                                        ++iBlessed;
                                        break;
                                    case eTARGET_NUMBER.TARGET_UNIT:
                                        m_iPoolTempTargets = 0;

                                        // add filtered units in the pool
                                        for (int j = 0; j < m_iSKNum; j++)
                                        {
                                            for (int k = 0; k < m_pcSKAgents[j].CrewNum(); k++)
                                            {
                                                CBody cUnit = m_pcSKAgents[j].Crew(k) as CBody;

                                                if (cUnit.IsFighting() && cUnit.IsSkillFactorConform(this, i))
                                                {
                                                    m_pcPoolTempTargets[m_iPoolTempTargets++].Set(cUnit, i);
                                                }
                                            }
                                        }

                                        // Takes at most m_iPersons of the candidates. For example,
                                        // m_iPersons 2 with 5 candidates takes 2, and with 1
                                        // candidate takes 1.
                                        int iTargets = System.Math.Min(CurSkillSet.m_psFactor[i].m_iPersons, m_iPoolTempTargets);

                                        // The first iTargets entries of the random index array
                                        // choose which staged candidates go into the main pool.
                                        int[] piTemp = CMath.RandArray(m_iPoolTempTargets);

                                        for (int j = 0; j < iTargets; j++)
                                        {
                                            CBaseCaster.COneSkillTarget cTarget = m_pcPoolTempTargets[piTemp[j]];

                                            m_pcPoolSkillTargets[m_iPoolSkillTargets++].Set(cTarget.m_cTargetBody, cTarget.m_iFactorIdx);
                                        }

                                        // This case counts one in iBlessed for the whole factor,
                                        // not one per target, even when no candidate was picked.
                                        ++iBlessed;
                                        break;
                                    case eTARGET_NUMBER.TARGET_PARTY:

                                        // Picks up to m_iPersons parties at random from the agents
                                        // found. Every fighting, conforming crew member of each
                                        // chosen party is pooled and counted.
                                        int iParties = System.Math.Min(CurSkillSet.m_psFactor[i].m_iPersons, m_iSKNum);

                                        int[] piParties = CMath.RandArray(m_iSKNum);

                                        for (int j = 0; j < iParties; j++)
                                        {
                                            int iSel = piParties[j];

                                            for (int k = 0; k < m_pcSKAgents[iSel].CrewNum(); k++)
                                            {
                                                CBody cUnit = m_pcSKAgents[iSel].Crew(k) as CBody;

                                                if (cUnit.IsFighting() && cUnit.IsSkillFactorConform(this, i))
                                                {
                                                    m_pcPoolSkillTargets[m_iPoolSkillTargets++].Set(cUnit, i);
                                                    ++iBlessed;
                                                }
                                            }
                                        }
                                        break;
                                    case eTARGET_NUMBER.ALL_UNIT:
                                    case eTARGET_NUMBER.CONFORM_ALL_MECH:

                                        // Every fighting, conforming crew member of every agent
                                        // found is pooled, each counted once in iBlessed.
                                        for (int j = 0; j < m_iSKNum; j++)
                                        {
                                            for (int k = 0; k < m_pcSKAgents[j].CrewNum(); k++)
                                            {
                                                CBody cUnit = m_pcSKAgents[j].Crew(k) as CBody;

                                                if (cUnit.IsFighting() && cUnit.IsSkillFactorConform(this, i))
                                                {
                                                    m_pcPoolSkillTargets[m_iPoolSkillTargets++].Set(cUnit, i);
                                                    ++iBlessed;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // Each pooled unit has two race slots. A race value r other than NONE sets bit r - 1,
            // and then the set bits among the low 19 are counted. For example, races 1 and 3 give
            // the mask 5 and a count of 2.
            m_iPoolSkillRaces = 0; m_bfPoolSkillRaces = 0;
            for (int i = 0; i < m_iPoolSkillTargets; ++i)
            {
                CUnitBase cUnit = m_pcPoolSkillTargets[i].m_cTargetBody as CUnitBase;

                if (null == cUnit)
                {
                    continue;
                }
                for (int j = 0; j < 2; ++j)
                {
                    if (cUnit.m_peRace[j] != eRACE.NONE)
                    {
                        m_bfPoolSkillRaces |= 1u << ((int)cUnit.m_peRace[j] - 1);
                    }
                }
            }

            if (0 != m_bfPoolSkillRaces)
            {
                for (int i = 0; i < 19; i++)
                {
                    if ((m_bfPoolSkillRaces & 1u << i) != 0)
                    {
                        m_iPoolSkillRaces++;
                    }
                }
            }

            // The debug log records the skill ID, the caster's XZ position, the marker parent's XZ
            // position and the marker circle's world XZ.
            if (CDebugParam.Instance.WriteGameLog)
            {
                var cCir = this.CurSkillMarker.Circle.GetWorldPos();
                CMapMan.AddLog(string.Format("D {0} {1} {2} {3} {4} {5} {6}", this.CurSkillSet.m_iID,
                    m_vPositiond.x, m_vPositiond.z,
                    this.CurSkillMarker.m_tParent.position.x, this.CurSkillMarker.m_tParent.position.z,
                    cCir.x, cCir.z));
            }

            // Returns the number of additions counted above, which follows the per-case counting
            // rules rather than always matching m_iPoolSkillTargets.
            return iBlessed;
        }

        /// <summary>
        /// Applies one pooled entry to its body. It returns false, with nothing applied, when the
        /// body no longer fights or is in a safety area and the factor's icon is in the list below.
        /// Otherwise the effect is added, possibly marked as evaded, and it returns true.
        /// </summary>
        protected virtual bool TargetSkillStick(CBaseCaster.COneSkillTarget cSkillTarget)
        {
            CBody cTargetBody = cSkillTarget.m_cTargetBody;

            if (false == cTargetBody.IsFighting())
            {
                return false;
            }

            bool bInSafetyArea = cTargetBody.IsInSafetyArea();

            bool bIsEvade = false;

            bool bIsCounterSkill = false;

            //封印の罠が仕掛けられていたら取り除く
            if (this.CurSkillFactor(cSkillTarget.m_iFactorIdx).m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.SKILL_EFFECT_MAKER)
            {
                // Before a SKILL_EFFECT_MAKER factor lands, any trap already installed on the
                // target is removed, so the new one takes its place.
                CSkillStick trap = cTargetBody.m_cSkillTotal.GetInstalledTrap();

                if (null != trap)
                {
                    cTargetBody.m_cSkillTotal.RemoveStatus_HaveSpecialPromise(eSPECIAL_SKILL_EFFECT.SKILL_EFFECT_MAKER);
                }
            }

            // The target counters only when it reports a counter against this caster and its own
            // skill is available.
            if (cTargetBody.IsCounterSkill(this) && cTargetBody.IsSkillAvailable())
            {
                bIsCounterSkill = true;
            }

            // Reflection, the safety area and counter only matter for the condition icons listed
            // here. Any other icon goes straight to AddEffective with no evade.
            if (1 <= cTargetBody.m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.SKILL_REFLECTION) ||
                bInSafetyArea || bIsCounterSkill)
            {
                switch (this.CurSkillFactor(cSkillTarget.m_iFactorIdx).m_eContidionIcon)
                {
                    case eCONDITION_ICON.HERO_OTHER:
                    case eCONDITION_ICON.LIFE_HURT:
                    case eCONDITION_ICON.LIFE_HURT2:
                    case eCONDITION_ICON.MIND_HURT:
                    case eCONDITION_ICON.TIME_DOWN:
                    case eCONDITION_ICON.ATTACK_DRAIN:
                    case eCONDITION_ICON.DEFFENCE_DRAIN:
                    case eCONDITION_ICON.SPEED_DRAIN:
                    case eCONDITION_ICON.KNOCKBACK:
                    case eCONDITION_ICON.REFLECT:
                    case eCONDITION_ICON.DEADLY_WOUND:
                    case eCONDITION_ICON.BUFF_DRAIN:
                    case eCONDITION_ICON.DEBUFF_IMMUNE:
                    case eCONDITION_ICON.UP_AVOID:
                    case eCONDITION_ICON.N_DEF_BUFF:
                    case eCONDITION_ICON.NATK_DEBUFF:
                    case eCONDITION_ICON.N_DEF_DEBUFF:
                        //ステルス状態はすべての攻撃的スキル、アイテムを避ける
                         if (bInSafetyArea == true)
                         {
                            return false;
                         }

                        // Each reflected hit spends one point of the target's SKILL_REFLECTION
                        // status and shows the hit effect set. The effect is still added, but
                        // flagged as evaded.
                        if (1 <= cTargetBody.m_cSkillTotal.GetStatusFactor(eUNIT_STATUS.SKILL_REFLECTION))
                        {
                            // カウンター使用
                            cTargetBody.m_cSkillTotal.UseStatusFactor(eUNIT_STATUS.SKILL_REFLECTION, 1);

                            CUnitEffect.Birth(Ord.Client.Render.CRenderManager.GetSkillEffectSet("efc_set_0009"), eEFFECTSET.HIT, this, cTargetBody.Vehicle(), Vector3d.zero);

                            bIsEvade = true;
                        }

                        if (bIsCounterSkill)
                        {
                            // A target whose trigger is COUNTER_TAGET_SKILL evades the hit itself,
                            // unless reflection already did.
                            if (cTargetBody.GetSkillTrigger() == eACTIVE.COUNTER_TAGET_SKILL && !bIsEvade)
                            {
                                CUnitEffect.Birth(Ord.Client.Render.CRenderManager.GetSkillEffectSet("efc_set_0009"), eEFFECTSET.HIT, this, cTargetBody.Vehicle(), Vector3d.zero);

                                bIsEvade = true;
                            }

                            CUnitBase cTargetUnit = cTargetBody as CUnitBase;

                            if (null != cTargetUnit)
                            {
                                // Any counter-capable unit target, evading or not, records this
                                // caster and requests its own skill. Its DecideSkillTarget then
                                // aims TARGET_PARTY and ALL_UNIT factors back at this caster.
                                cTargetUnit.m_cCounterCaster = this;
                                cTargetUnit.RequestSkill();
                            }
                        }
                        break;
                }
            }

            cTargetBody.m_cSkillTotal.AddEffective(this, cTargetBody, cSkillTarget.m_iFactorIdx, bIsEvade);
            return true;
        }

        /// <summary>
        /// Applies every pooled entry in order and returns how many landed, then empties the pool.
        /// Entries added again by a counter during this loop are not seen here, because the counter
        /// target uses its own pool.
        /// </summary>
        protected virtual int StickSkillTarget(bool bIsSubSkill = false)
        {
            int iStickNo = 0;

            for (int i = 0; i < m_iPoolSkillTargets; i++)
            {
                if (TargetSkillStick(m_pcPoolSkillTargets[i]))
                {
                    ++iStickNo;
                }
            }

            m_iPoolSkillTargets = 0;

            Ord.Client.Render.Effect.CSkillEffectSet.CSkillEffectData cSet = GetSkillEffectSetOne(eEFFECTSET.EFFECTIVE);

            // A single-shot EFFECTIVE effect plays once per use, not per target, at the skill
            // range centre or at the caster's vehicle, depending on its target setting.
            if (null != cSet && cSet.m_isSingle)
            {
                CUnitEffect.Birth(cSet, cSet.m_eEffectTarget == Ord.Client.Render.eEFFECT_TARGET.SKILLRANGE_CENTER ? this : Vehicle(), Vehicle(), Vector3d.zero);
            }

            if (!bIsSubSkill)
            {
                // Sub-skills leave the last-use time alone, so IsSkillUsed reflects only main
                // uses.
                m_iLastSkillUsedAT = CFixTime.AbsTime;
            }

            return iStickNo;
        }

        public virtual void AddPoolSkill(int iSet)
        {
        }

        public virtual void DigestPoolSkill()
        {
        }

        public bool IsInSkillTarget(CPartyAgent cTargetParty)
        {
            // Tests the party's bit in the mask that DecideSkillTarget filled in party mode. When
            // the last decision ran without bPartyBit, the mask is 0 and this returns false.
            if (((1 << cTargetParty.m_iPartyID) & (long)m_eSkillInRangeParty) != 0)
            {
                return true;
            }

            return false;
        }

        public Ord.Client.Render.Effect.CSkillEffectSet GetSkillEffectSet()
        {
            return Ord.Client.Render.CRenderManager.GetSkillEffectSet(CurSkillSet.m_sEffectSet);
        }

        public Ord.Client.Render.Effect.CSkillEffectSet.CSkillEffectData GetSkillEffectSetOne(eEFFECTSET eSet)
        {
            return GetEffectSetOne(CurSkillSet.m_sEffectSet, eSet);
        }

        public virtual eELEMENT AttackElement(bool bIsSkill) { return eELEMENT.NONE; }
        public virtual double GetSkillFactorValue(CBody cTarget, dtInt iFactorIdx)
        {
            CSkillFactor cSkillF = this.CurSkillFactor(iFactorIdx);
            // The base value is rolled between the factor's minimum and maximum on each call, so
            // repeated calls for the same target can differ.
            double fValue = CMath.RandRange(cSkillF.m_fValueMin, cSkillF.m_fValueMax);

            return fValue;
        }
        /// <summary>
        /// そのスキルのStatus値範囲を整数回復にするか
        /// </summary>
        /// <param name="iFactorIdx"></param>
        /// <returns></returns>
        public bool IsSkillValueUseRaw(int iFactorIdx)
        {
            // True for the SMITE, LIFE_HURT, TIME_DOWN, ATTACK_DRAIN and SKILL_EFFECT_MAKER
            // promises, and for any factor whose status-change bits include IGNOR_SKILL_EFFECT_UP.
            if (CurSkillFactor(iFactorIdx).m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.SMITE ||
                CurSkillFactor(iFactorIdx).m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.LIFE_HURT
                || CurSkillFactor(iFactorIdx).m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.TIME_DOWN
                || CurSkillFactor(iFactorIdx).m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.ATTACK_DRAIN
                || CurSkillFactor(iFactorIdx).m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.SKILL_EFFECT_MAKER
                || 0 != (eUNIT_STATUS_B.IGNOR_SKILL_EFFECT_UP & CurSkillFactor(iFactorIdx).m_bfChangeStatus))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the factor's configured duration unchanged. Overrides may adjust it.
        /// </summary>
        public virtual double GetSkillDurationValue(int iFactorIdx)
        {
            return CurSkillFactor(iFactorIdx).m_fDuration;
        }

        public virtual double GetSkillFactorDefence()
        {
            return 0;
        }

        public virtual double GetResistPierce()
        {
            return 0;
        }

        /// <summary>
        /// Extra marker expansion that FixedUpdate adds on every tick. It is 0 here, so only the
        /// global battle value applies unless an override adds more.
        /// </summary>
        public virtual double GetSkillRangePlus()
        {
            return 0;
        }
    }

}
