/*
 * Implements a capturable area on top of CObjTower. Holding it past a scheduled time pays a keep
 * bonus to the owning team, raises the area's level and, if enabled, its max HP. After a revive
 * time it can fall back to its default team. ApplyMonopoly is static and runs once per frame
 * before gauge updates; it tracks how long one team has held every TOWER gimmick. OccupationDamage
 * arms the keep schedule and the revive deadline on capture, and ApplyEffective compares both
 * against m_fContinueOccupationTime. While a revive deadline is pending, IsSealedIn blocks
 * capture, the keep bonus and the countdown display.
 */
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Client.Render;

namespace Ord.Client.Battle
{
    /// <summary>支配エリア</summary>
    public class CObjArea : CObjTower
    {
        /// <summary>チームカラー</summary>
        public static eTEAMID s_eAllOccupaidTeam = eTEAMID.NULL_TEAM;
        /// <summary>連続して独占の加点条件を満たした時間（秒）</summary>
        public static int s_iAllOccupaidCount = 0;

        /// <summary>必要拠点維持時間のリスト</summary>
        public int[] m_piNeedKeepTime = new int[10];
        /// <summary>ミニエリア化登録</summary>
        public bool m_bIsMiniArea;

        /// <summary>次に拠点維持の加点をもらえる時間。(秒)</summary>
        int m_iNextTowerKeepTime = 0;
        /// <summary>次に拠点が復活する時間。(秒)</summary>
        int m_iNextOccupationReviveTime = 0;

        /// <summary>制圧ゲージ更新前処理（フレームの最初に一回だけ呼ばれる）</summary>
        public static void ApplyMonopoly()
        {
            // Cleared at the start of every call, so it names a team only while that team holds
            // every tower this frame.
            s_eAllOccupaidTeam = eTEAMID.NULL_TEAM;
            // Without this guard a map with no towers would give 0 == 0, and the checks below
            // would mark a team as holding everything.
            if (s_piGimmickNum[(int)eMAP_GIMMICK.TOWER] > 0)
            {
                if (s_ppiGimmickOccupiedNum[(int)eTEAMID.EAST_TEAM, (int)eMAP_GIMMICK.TOWER] == s_piGimmickNum[(int)eMAP_GIMMICK.TOWER])
                {
                    s_eAllOccupaidTeam = eTEAMID.EAST_TEAM;
                }
                if (s_ppiGimmickOccupiedNum[(int)eTEAMID.WEST_TEAM, (int)eMAP_GIMMICK.TOWER] == s_piGimmickNum[(int)eMAP_GIMMICK.TOWER])
                {
                    s_eAllOccupaidTeam = eTEAMID.WEST_TEAM;
                }
            }
            if (s_eAllOccupaidTeam != eTEAMID.NULL_TEAM)
            {
                // Counts consecutive calls with one team holding every tower. Past the need time
                // it wraps instead of growing: with a need time of 30 it runs 1..30, then 31
                // becomes 1.
                s_iAllOccupaidCount += 1;
                int iNeedTime = CFixTime.FtoI(CGameParam.Instance.BP.NeedMonopolyTime);
                if (s_iAllOccupaidCount > iNeedTime)
                {
                    s_iAllOccupaidCount -= iNeedTime;
                }
            }
            else
            {
                // Any call without a full monopoly restarts the count from zero.
                s_iAllOccupaidCount = 0;
            }
        }

        /// <summary>リセット。</summary>
        public override void Reset()
        {
            // Areas register under the TOWER gimmick slot. ApplyMonopoly and OccupationDamage read
            // that slot in the shared counts.
            base.Reset();
            this.m_eGimmick = eMAP_GIMMICK.TOWER;
            this.m_eObjectName = eOBJECT_NAME.TEAM_AREA;
            this.m_bIsMiniArea = false;
            // All 10 level slots start with the same global keep time. m_iOccupationLevel is
            // clamped to 0..9 in ApplyEffective, so it always indexes inside this array.
            for (int i = 0; i < 10; i++)
            {
                m_piNeedKeepTime[i] = CFixTime.FtoI(CGameParam.Instance.BP.NeedTowerKeepTime);
            }
        }

        /// <summary>初期ゲージアップ</summary>
        protected override void SetInitialGauge()
        {
            base.SetInitialGauge();
            // The first keep bonus is one interval away. A revive deadline of 0 means the area
            // starts unsealed.
            m_iNextTowerKeepTime = NeedTowerKeepTime();
            m_iNextOccupationReviveTime = 0;
        }

        public override void OnEnable()
        {
            // Outside the boot section the base enable and disable steps are skipped entirely.
            if (CMenuMan.BootSection() == false)
            {
                return;
            }
            base.OnEnable();
        }

        public override void OnDisable()
        {
            if (CMenuMan.BootSection() == false)
            {
                return;
            }
            base.OnDisable();
        }

        /// <summary>アイコンの指定。</summary>
        public override string NarrationIconName()
        {
            return "NarrationGimmick_Area";
        }

        /// <summary>拠点維持条件 1タワーあたりのレベルによる。</summary>
        protected int NeedTowerKeepTime()
        {
            // In level mode the interval comes from the slot for the current level; otherwise it
            // is the global parameter.
            if (m_bUseOccupationLevel)
            {
                return CFixTime.FtoI(m_piNeedKeepTime[m_iOccupationLevel]);
            }
            else
            {
                return CFixTime.FtoI(CGameParam.Instance.BP.NeedTowerKeepTime);
            }
        }

        /// <summary>占有ポイントの入る。</summary>
        /// <param name="cParty">占有者。</param>
        /// <param name="fOccupationOneParty">占有ゲージ解析のため。</param>
        protected override void AddCapturePoint_PerSec(CPartyAgent cParty, double fOccupationOneParty)
        {
            if (cParty == null)
            {
                return;
            }
            // The gauge sign marks the side (the revive block sets +1 for east and -1 for west),
            // so the absolute value makes the points positive for either team.
            cParty.AddBP(eBATTLEPOINT_NAME.CAPTURE_POINT_PER_SEC, this, Mathd.Abs(fOccupationOneParty));
        }

        public override void ApplyEffective()
        {
            bool bTowerEffectiveOK = true;
            // CaptureKeepRule decides whether the base tower effect applies this tick. Rule 0 and
            // unknown values always apply it. Rule 1 blocks it when the last occupation power
            // pushes against the owner, and rule 2 blocks it when any occupation power is present.
            // Rule 3 blocks it when the gauge sits on the enemy side, and rule 4 when the gauge
            // magnitude is below 1.
            switch (CGameParam.Instance.Tower.CaptureKeepRule)
            {
                default:
                case 0:
                    break;
                case 1:
                    if (this.m_eTeam == eTEAMID.EAST_TEAM && m_fLastOccupationPower < 0)
                    {
                        bTowerEffectiveOK = false;
                    }
                    if (this.m_eTeam == eTEAMID.WEST_TEAM && m_fLastOccupationPower > 0)
                    {
                        bTowerEffectiveOK = false;
                    }
                    break;
                case 2:
                    if (CMath.IsInfiniteZero(m_fLastOccupationPower) == false)
                    {
                        bTowerEffectiveOK = false;
                    }
                    break;
                case 3:
                    if (this.m_eTeam == eTEAMID.EAST_TEAM && m_fOccupationGauge < 0)
                    {
                        bTowerEffectiveOK = false;
                    }
                    if (this.m_eTeam == eTEAMID.WEST_TEAM && m_fOccupationGauge > 0)
                    {
                        bTowerEffectiveOK = false;
                    }
                    break;
                case 4:
                    if (Mathd.Abs(m_fOccupationGauge) < 1.0)
                    {
                        bTowerEffectiveOK = false;
                    }
                    break;
            }

            if (bTowerEffectiveOK)
            {
                // Only the base effect depends on the rule. The keep bonus and revive steps below
                // run in either case.
                base.ApplyEffective();
            }
            
            // A sealed area pays no keep bonus and gains no level. Example with integer times:
            // next = 10, so the bonus fires once FtoI of the continuous time reaches 11, and next
            // becomes 20.
            if (IsSealedIn() == false)
            {
                //--------- お手入れボーナス ---------//
                if (m_iNextTowerKeepTime > 0
                    && m_iNextTowerKeepTime < CFixTime.FtoI(m_fContinueOccupationTime)) //次の時間が来た。
                {
                    // The interval is read before the level is raised below, so the next gap uses
                    // the level the area had when this bonus fired.
                    m_iNextTowerKeepTime += NeedTowerKeepTime();

                    //BPボーナス!!
                    int iDone = 0;
                    // Every party agent on the owning team gets CAPTURE_KEEP, wherever it stands.
                    // iDone counts them for the telop.
                    foreach (CPartyAgent cParty in CPartyAgent.s_dtAgentsAll.Values)
                    {
                        if (cParty != null && cParty.m_eTeam == this.m_eTeam)
                        {
                            cParty.AddBP(eBATTLEPOINT_NAME.CAPTURE_KEEP, cParty);
                            iDone++;
                        }
                    }

                    //演出
                    eBELONGPARTY eBelong = CPartyAgent.GetLocalBelong(m_eTeam);
                    if (eBelong != eBELONGPARTY.UNKNOWN)
                    {
                        eNARRATION_CONDITION eCondition = eNARRATION_CONDITION.ALLY_AREA_HOLD_GET;
                        if (eBelong == eBELONGPARTY.ENEMY)
                        {
                            eCondition = eNARRATION_CONDITION.ENEMY_AREA_HOLD_GET;
                        }
                        MBattlepointMasterData oBG;
                        MBattlepointMaster.Instance.TryGetMasterData((int)eBATTLEPOINT_NAME.CAPTURE_KEEP, out oBG);
                        // The telop shows the team total, which is parties awarded times the
                        // master point value: 3 parties at 50 points show 150.
                        CRenderManager.FieldObject.Field2DObjectMan.PlayGimmickBPTelop(ControlID(), eBATTLEPOINT_CATEGORY.CAPTURE_POINT, iDone * oBG.Point, TextManager.Instance.GetText(eTEXT.BP_NAME, (int)eBATTLEPOINT_NAME.CAPTURE_KEEP), m_eTeam);
                    }

                    // The level rises once per bonus and stops at 9, the last index of
                    // m_piNeedKeepTime.
                    m_iOccupationLevel += 1;
                    m_iOccupationLevel = Mathd.Clamp(m_iOccupationLevel, 0, 9);

                    ChangeLevel(true);
                    // In level mode, level 0 uses the override HP and other levels use m_piMaxHP
                    // capped at index 8. Otherwise the total occupation count picks the slot,
                    // capped at index 9.
                    if (m_bGrowthHP)
                    {
                        if (m_bUseOccupationLevel)
                        {
                            if (m_iOccupationLevel == 0)
                            {
                                m_fMaxHP = m_fOverrideTowerHP;
                            }
                            else
                            {
                                m_fMaxHP = m_piMaxHP[Mathd.Min(m_iOccupationLevel, 8)];
                            }
                        }
                        else
                        {
                            if (m_iOccupationCountAll == 0)
                            {
                                m_fMaxHP = m_fOverrideTowerHP;
                            }
                            else
                            {
                                m_fMaxHP = m_piMaxHP[Mathd.Min(m_iOccupationCountAll, 9)];
                            }
                        }
                    }
                }
            }

            //--------- 復活処理 ---------//
            if (m_fContinueOccupationTime > 0 && m_eTeam != m_eDefaultTeam
                && m_fOccupationReviveTime > 0 && m_iNextOccupationReviveTime > 0
                && CFixTime.FtoI(m_fContinueOccupationTime) > m_iNextOccupationReviveTime) //次の時間が来た。
            {
                // Revive: once a team other than the default has held the area past the revive
                // deadline, the area returns to its default team. Its keep schedule restarts, and
                // setting the deadline to 0 ends the seal.
                m_iNextTowerKeepTime = NeedTowerKeepTime();

                m_iNextOccupationReviveTime = 0;

                m_fContinueOccupationTime = 0;

                // The gauge is set to the default team's full side: +1 for east, -1 for west, 0
                // with no default team.
                if (m_eDefaultTeam == eTEAMID.EAST_TEAM)
                {
                    m_fOccupationGauge = 1;
                }
                else if(m_eDefaultTeam == eTEAMID.WEST_TEAM)
                {
                    m_fOccupationGauge = -1;
                }
                else
                {
                    m_fOccupationGauge = 0;
                }

                //演出呼出
                CRenderManager.MapGimmick.PlayRefleshAction(ControlID());

                //チーム数更新
                s_piTeamOccupiedNum[(int)m_eTeam]--;
                // The decrement above must use the previous owner before m_eTeam is overwritten,
                // or the wrong team's count would drop.
                m_eTeam = m_eDefaultTeam;
                s_piTeamOccupiedNum[(int)m_eTeam]++;
            }
        }

        protected override void OccupationDamage(eTEAMID eNewTeam)
        {
            int iNewTeam = (int)eNewTeam;
            // The previous team is read before m_eTeam is replaced, because the full-capture test
            // needs it.
            int iOldTeam = (int)this.m_eTeam;
            this.m_eTeam = eNewTeam;
            bool bOldFullCapture = false;

            // Each capture restarts the keep schedule and arms the revive deadline. When
            // m_fOccupationReviveTime is positive this seals the area until the revive step runs.
            m_iNextTowerKeepTime = NeedTowerKeepTime();
            m_iNextOccupationReviveTime = CFixTime.FtoI(m_fOccupationReviveTime);

            if (iOldTeam != (int)eTEAMID.NULL_TEAM
                && s_ppiGimmickOccupiedNum[iOldTeam, (int)eMAP_GIMMICK.TOWER] == (s_piGimmickNum[(int)eMAP_GIMMICK.TOWER] - 1))
            {
                bOldFullCapture = true;
            }

            // Every party listed as occupying for the new team earns the capture points before the
            // base capture step runs.
            for (int iCnt = 0; iCnt < m_plsOccupation[iNewTeam].Count; iCnt++)
            {
                CPartyAgent cParty = CPartyAgent.GetParty(m_plsOccupation[iNewTeam][iCnt].m_iPartyID);
                if (cParty)
                {
                    cParty.AddBP(CapturedBattlePointName(), this);
                }
            }
            // The base step runs with m_eTeam already set to the new team. The full-capture test
            // below reads the shared counts after it.
            base.OccupationDamage(eNewTeam);

            if (s_ppiGimmickOccupiedNum[iNewTeam, (int)eMAP_GIMMICK.TOWER] == s_piGimmickNum[(int)eMAP_GIMMICK.TOWER])
            {
                eBELONGPARTY eBelong = CPartyAgent.GetLocalBelong(eNewTeam);
                if (eBelong != eBELONGPARTY.UNKNOWN)
                {
                    eNARRATION_CONDITION eCondition = eNARRATION_CONDITION.ALLY_CAPTURE_ALL_AREA;
                    if (eBelong == eBELONGPARTY.ENEMY)
                    {
                        eCondition = eNARRATION_CONDITION.ENEMY_CAPTURE_ALL_AREA;
                    }
                }
            }
        }

        protected override eBATTLEPOINT_NAME CapturedBattlePointName()
        {
            if (m_bIsMiniArea)
            {
                return eBATTLEPOINT_NAME.CAPTURE_SUCCESS;
            }
            return eBATTLEPOINT_NAME.CAPTURE_SUCCESS;
        }

        protected override bool CanOccupation(eTEAMID eTeam)
        {
            // A sealed area refuses every team before the base rules are consulted.
            if (IsSealedIn()) //一時的な無効。
            {
                return false;
            }
            return base.CanOccupation(eTeam);
        }

        /// <summary>一時的な拠点抑制状態。</summary>
        protected override bool IsSealedIn()
        {
            // Sealed only while the revive feature is configured and a deadline is pending.
            // SetInitialGauge and the revive step clear that deadline to 0.
            if (m_fOccupationReviveTime > 0 && m_iNextOccupationReviveTime > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>所属チームを返す。</summary>
        public override eTEAMID GetBelongTeam()
        {
            //復活すれば、本来のチーム。
            if (m_fOccupationReviveTime > 0 && m_eDefaultTeam != eTEAMID.NULL_TEAM) //設定あり。
            {
                // With revive configured, the area reports its default team even while another
                // team holds it.
                return m_eDefaultTeam;
            }
            return m_eTeam; //普通。自分のチームを返す。
        }

        public override void Update()
        {
            base.Update();
        }

        public override void FixedUpdate()
        {
            // FixedUpdate skips the whole base step while IsStayFixedUpdate is true.
            if (IsStayFixedUpdate())
            {
                return;
            }
            base.FixedUpdate();
        }

        protected override void SetModelColor()
        {
            base.SetModelColor();

            //基本的にフレーム表示中のみ実行する。
            if (CFixTime.IsDrawSkip())
            {
                return;
            }

#region // 拠点の視覚的変化(必須) // ======================
            // Model strength is 1 while sealed. Otherwise it is the occupation count plus 1,
            // capped at 3: count 0 gives 1, and count 5 gives 3.
            if (m_bGrowthHP)
            {
                if (IsSealedIn())
                {//封印中
                    CRenderManager.FieldObject.Field2DObjectMan.SetGimmickStrength(ControlID(), 1, false);
                }
                else
                {//封印無し
                    CRenderManager.FieldObject.Field2DObjectMan.SetGimmickStrength(ControlID(), Mathd.Min(m_iOccupationCountAll + 1, 3), true);
                }
            }
#endregion
        }

        protected override void DispOccupationText()
        {
            //基本的にフレーム表示中のみ実行する。
            if (CFixTime.IsDrawSkip())
            {
                return;
            }

#region // 占有カウントダウン(必須) // ======================
            //これは、ゲージ表示ではなく数値アップ表示。

            if (m_fContinueOccupationTime <= 0 || IsSealedIn())
            {//反応距離内に誰もいないので設定完了時間は無し。
                // With no continuous holder or while sealed, the countdown is zero and hidden.
                CRenderManager.FieldObject.Field2DObjectMan.UpdateGimmickTime(ControlID(), 0f, false);
            }
            else
            {//反応距離内に誰かいるので設定完了時間あり。
                // Remaining time to the next keep bonus is the scheduled mark converted back by
                // ItoF minus the elapsed hold, clamped to 0..300. A mark of 20 with 12.5 elapsed
                // shows 7.5.
                CRenderManager.FieldObject.Field2DObjectMan.UpdateGimmickTime(ControlID()
                    , (float)Mathd.Clamp((CFixTime.ItoF(m_iNextTowerKeepTime) -  m_fContinueOccupationTime), 0d ,300d)
                    , true);
            }
#endregion
        }

        //-- Last Line -----------------------------------------------------------------
    }
}
