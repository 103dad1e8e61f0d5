/*
 * Implements an orb on top of CObjTower. When captured, it follows the nearest capturing party and
 * casts its buffs only on that carrier. FirstStep can delay activation through the absolute time
 * m_iAwakeAT, and ApplyEffective waits for that time and then resets the orb. A gauge crossing ±1
 * in ChangeColor leads to OccupationDamage, which picks the carrier and sets m_bIsBall. While the
 * orb is carried, ApplyEffective adds to m_fContinueBallTime and fires timed buffs. Once the carry
 * time passes m_fOccupationReviveTime, the orb drops, returns to its first position and either
 * waits m_fRefreshTime or resets at once.
 */
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;

namespace Ord.Client.Battle
{
    /// <summary>容魂側マップのゲート</summary>
    public class CObjOrb : CObjTower
    {
        /// <summary>
        /// Delay before the orb reactivates after a carry expires, added to CFixTime.AbsTime via
        /// FtoI. Zero or less resets it immediately instead.
        /// </summary>
        public double m_fRefreshTime = 3;
        /// <summary>
        /// A positive value delays the first activation by this amount from FirstStep.
        /// </summary>
        public double m_fAppearTime;
        /// <summary>初めて誰かがなった。</summary>
        int m_iAwakeAT;

        /// <summary>
        /// Set on capture when a carrier is found; cleared only by Reflesh with bReset true.
        /// </summary>
        public bool m_bIsBall = false;
        /// <summary>
        /// Grows by a fixed 0.033333 per ApplyEffective call while m_bIsBall is set, and is
        /// compared against m_fOccupationReviveTime.
        /// </summary>
        public double m_fContinueBallTime = 0;

        /// <summary>バフインターバル（秒）</summary>
        public double m_fBuffInterval = 5;
        /// <summary>次のバフ時間。</summary>
        int m_iNextBuffAT = 0;

        /// <summary>リセット。</summary>
        public override void Reset()
        {
            base.Reset();
            this.m_eGimmick = eMAP_GIMMICK.ORB;
            this.m_eObjectName = eOBJECT_NAME.ORB;
        }

        /// <summary>初期化。</summary>
        public override void FirstStep()
        {
            base.FirstStep();
            if (m_fAppearTime > 0)
            {
                // m_iAwakeAT is an absolute time. A positive value also makes CanOccupation refuse
                // capture until ApplyEffective sets it to -1.
                m_iAwakeAT = CFixTime.AbsTime + CFixTime.FtoI(m_fAppearTime);

                CRenderManager.MapGimmick.PlayCompleteOccupationAction(ControlID());
            }
            else
            {
                m_iAwakeAT = -1;
            }

            // Zero lets the first buff check pass at once. OccupationDamage also resets this to
            // the capture time.
            m_iNextBuffAT = 0;
        }

        /// <summary>魂が入ったとき。バフを掛ける。</summary>
        public override bool IsSkillOwner()
        {
            return true;
        }

        /// <summary>バフを掛ける条件はOK</summary>
        public override bool CanFollow()
        {
            return true;
        }

        /// <summary>一時的な拠点抑制状態。</summary>
        protected override bool IsSealedIn()
        {
            // While someone carries the orb it counts as sealed.
            if (GetOwner() != null)
            {//魂持ち中は封印
                return true;
            }
            return false;
        }

        /// <summary>アイコンの指定。</summary>
        public override string NarrationIconName()
        {
            return "NarrationGimmick_Orb";
        }

        /// <summary>魂持ち。</summary>
        protected override int FindSkillTargetParties(int iFact, eTARGET_B bfTarget)
        {
            // The skill target list is only ever the single owner, or empty with no owner.
            if (GetOwner() != null)
            {
                this.m_iSKNum = 1;
                this.m_pcSKAgents[0] = GetOwner();
                return m_iSKNum;
            }
            return 0;
        }
        /// <summary>魂が持ちのみスキル届く。</summary>
        protected override bool InRangeSkillBB(int iFactor)
        {
            if (GetOwner() == null)
            {
                m_iBCNum = 0;
                return false;
            }

            m_iBCNum = 1;
            return true;
        }

        /// <summary>封印中か。</summary>
        protected override bool CanOccupation(eTEAMID eTeam)
        {
            // Only a neutral, awake orb can be captured.
            if (m_eTeam != eTEAMID.NULL_TEAM || m_iAwakeAT >0)
            {
                return false;
            }
            return true;
        }

        /// <summary>魂持ち中は無視</summary>
        protected override bool IsOccupationTarget(CPartyAgent cParty)
        {
            // Parties that already have a follower do not count toward capturing the orb.
            if (cParty.GetFollower() != null)
            {
                return false;
            }

            return base.IsOccupationTarget(cParty);
        }

        /// <summary>状態変化。</summary>
        protected override void ChangeColor(double fLastOccupationGauge, bool bCanNeutral = false)
        {
            if (m_eTeam == eTEAMID.NULL_TEAM) //まだ占有されていない。
            {
                //ゲージによって色を変える。
                eTEAMID eNewOccupationTeam = eTEAMID.NULL_TEAM;
#region // 占拠状態の変更 // ======================
                // Capture fires only when the gauge crosses ±1 between calls. For example, 0.97 to
                // 1.02 gives east, while staying at 1.02 triggers nothing again.
                if (fLastOccupationGauge > -1 && m_fOccupationGauge <= -1)
                {//チーム A を占拠
                    eNewOccupationTeam = eTEAMID.WEST_TEAM;
                }
                if (fLastOccupationGauge < 1 && m_fOccupationGauge >= 1)
                {//チームBを占拠
                    eNewOccupationTeam = eTEAMID.EAST_TEAM;
                }
                if (eNewOccupationTeam != eTEAMID.NULL_TEAM)
                {
                    OccupationDamage(eNewOccupationTeam);
                }
#endregion
            }
            else //既に占有されている。
            {
                // Once owned, each later call sets m_eTeam back to m_eDefaultTeam. Reflesh relies
                // on this to drop ownership.
                m_eTeam = m_eDefaultTeam;
            }
        }

        /// <summary>追従化を解除する。</summary>
        public override void EndFollow()
        {
            base.EndFollow();

            if (m_bIsBall)
            {//魂化中の中断は所持状態に入る。
                // Ending the follow before the carry time expires, or with no expiry set, resets
                // the gauge and team but keeps m_bIsBall and the accumulated carry time.
                if (this.m_fOccupationReviveTime <= 0 || m_fContinueBallTime <= this.m_fOccupationReviveTime)
                {
                    Reflesh(false);
                }
            }
        }

        /// <summary>オーブをデフォルト設定にする。</summary>
        void Reflesh(bool bReset = true)
        {
            m_fOccupationGauge = 0;
            // Passing a last gauge of 0 with a gauge of 0 cannot trigger a capture, so this call
            // only reverts an existing owner to the default team.
            ChangeColor(m_fOccupationGauge, true);

            //演出呼出
            CRenderManager.MapGimmick.PlayRefleshAction(ControlID());
            if (bReset)
            {
                m_bIsBall = false;
                m_fContinueBallTime = 0;
            }
        }

        /// <summary>拠点復活を判定。</summary>
        public override void ApplyEffective()
        {
            //---------初起動処理---------//

            if (m_iAwakeAT > 0)
            {
                // While waiting to awaken, every call returns here and nothing below runs. Once
                // the time passes, the orb fully resets and is marked awake with -1.
                if (m_iAwakeAT < CFixTime.AbsTime)
                {
                    Reflesh();
                    m_iAwakeAT = -1;
                }
                return;
            }

            //---------占拠条件---------//

            if (m_bIsBall)
            {
                m_fContinueBallTime += 0.033333f;
            }
            //---------バフ---------//

            if (m_eTeam != eTEAMID.NULL_TEAM)
            {
                // A buff fires only with a carrier, configured skills and a positive interval. The
                // order is pick a random skill, choose targets (which resolve to the carrier),
                // then apply.
                if (GetOwner() != null && m_cNormalSkills.m_iSettings > 0 && m_fBuffInterval > 0 && m_iNextBuffAT <= CFixTime.AbsTime)
                {
                    m_iNextBuffAT = CFixTime.AbsTime + CFixTime.FtoI(m_fBuffInterval);

                    m_cNormalSkills.RandomCurrent();
                    DecideSkillTarget(false);
                    StickSkillTarget(false);
                }
                m_fContinueOccupationTime += 0.033333f;
            }

            //---------所持消滅---------//

            if (m_fOccupationReviveTime > 0 && m_fContinueBallTime > this.m_fOccupationReviveTime)
            {
                // Carry expiry: EndFollow does not call Reflesh here, because the carry time
                // already exceeds the revive limit. The orb then goes back to its first position.
                EndFollow();
                ReturnFirstPos();
                if (m_fRefreshTime > 0)
                {
                    // With a refresh delay the orb sleeps again like at start, and both timers are
                    // zeroed.
                    m_iAwakeAT = CFixTime.AbsTime + CFixTime.FtoI(m_fRefreshTime);
                    m_fContinueBallTime = 0;
                    m_fContinueOccupationTime = 0;

                    //演出呼出
                    CRenderManager.MapGimmick.PlayCompleteOccupationAction(ControlID());
                }
                else
                {
                    Reflesh();
                }
            }
        }

        /// <summary>完全占拠されやがった・・・。</summary>
        /// <param name="eNewTeam">占拠したTeam</param>
        protected override void OccupationDamage(eTEAMID eNewTeam)
        {
#region // 魂持ちの決定。 // ======================
            int iNewTeam = (int)eNewTeam;
            this.m_eTeam = eNewTeam;
            CPartyAgent cFollower = null;
            // Every occupying party of the new team earns ORB_GET, but only the nearest one
            // without a follower, by squared XZ distance, becomes the carrier.
            double fFollowerRange =  double.PositiveInfinity;

            //色のついた更新後にするので、オーブをGetOwner()できない。
            for (int iCnt = 0; iCnt < m_plsOccupation[iNewTeam].Count; iCnt++)
            {
                CPartyAgent cParty = CPartyAgent.GetParty(m_plsOccupation[iNewTeam][iCnt].m_iPartyID);
                if (cParty)
                {
                    cParty.AddBP(CapturedBattlePointName(), this);
                    if (cParty.GetFollower() == null)
                    {
                        double fSqDist = CMath.sqDistanceXZ(cParty.m_vPositiond, this.m_vPositiond);
                        if (fSqDist < fFollowerRange)
                        {
                            cFollower = cParty;
                            fFollowerRange = fSqDist;
                        }
                    }
                }
            }
            if (cFollower != null)
            {
                // If no eligible party exists, the team is still set but the orb neither follows
                // anyone nor becomes a ball.
                StartFollow(cFollower);

                // Scheduling the buff at the capture time makes the first buff fire on the next
                // ApplyEffective.
                m_iNextBuffAT = CFixTime.AbsTime;

                m_bIsBall = true;
            }

#endregion
            base.OccupationDamage(eNewTeam);
        }

        /// <summary>加算するポイントの指定。</summary>
        protected override eBATTLEPOINT_NAME CapturedBattlePointName()
        {
            return eBATTLEPOINT_NAME.ORB_GET;
        }

        /// <summary>表示変化。</summary>
        protected override void DispOccupationText()
        {
            //モデルで見えるので現在は不要。
        }

        //-- Last Line -----------------------------------------------------------------
    }
}
