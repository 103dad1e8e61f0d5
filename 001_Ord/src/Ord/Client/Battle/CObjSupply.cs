/*
 * A capturable supply tower that stays on its default team and, when captured, pays battle points
 * and mana to the players involved. ChangeColor watches the occupation gauge cross ±1 and calls
 * OccupationDamage, which sets the tower neutral, rewards the occupying parties and then defers to
 * the base tower. While neutral, ApplyEffective counts up a revive timer and, once it passes the
 * revive time, hands the tower back to its default team through ChangeColor.
 * GetOcccpaidNarrationText computes the announced BP total and text from the same battle point
 * master rows and mana table that OccupationDamage uses.
 */
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Common;
using Ord.Common.Enum;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Ord.Client.Battle
{
    /// <summary>
    /// WO標でマナアップする専用のタワー
    /// </summary>
    public class CObjSupply : CObjTower
    {
        /// <summary>
        /// Size of the mana table; lookups clamp the count to MANAUPCOUNTMAX - 1, so any count of 9
        /// or more reads the last entry.
        /// </summary>
        public const int MANAUPCOUNTMAX = 10;

        /// <summary>
        /// Mana granted per capture, indexed by m_iOccupationCountAlly after clamping; Reset fills
        /// every entry with 1.
        /// </summary>
        public double[] m_pfOccupationMana = new double[MANAUPCOUNTMAX];

        public bool m_bOccupationManaTeamAll = true;

        /// <summary>
        /// Multiplier that OccupationTeamFactor returns for every team other than m_eDefaultTeam;
        /// at the default of 1 such teams get no change.
        /// </summary>
        public double m_fOccupationFactorEnemy = 1f;

        public override void Reset()
        {
            // Base reset runs first, so the gimmick kind, object name and mana values set below
            // are what remain after Reset returns.
            base.Reset();
            m_eGimmick = eMAP_GIMMICK.SUPPLY;
            m_eObjectName = eOBJECT_NAME.MANACRISTAL_MINI;
            for (int i = 0; i < MANAUPCOUNTMAX; i++)
            {
                m_pfOccupationMana[i] = 1f;
            }
        }

        public override void OnEnable()
        {
            // Outside the boot section, the base enable handling is skipped entirely.
            if (!CMenuMan.BootSection())
            {
                return;
            }
            base.OnEnable();
        }

        public override void OnDisable()
        {
            if (!CMenuMan.BootSection())
            {
                // Same boot-section guard as OnEnable, so base disable handling also runs only
                // inside the boot section.
                return;
            }
            base.OnDisable();
        }

        /// <summary>
        /// マップアイコンプレハブの名称
        /// </summary>
        /// <returns>
        /// 使用するプレハブの名称
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override string NarrationIconName()
        {
            return "NarrationGimmick_ManaCrystal";
        }

        /// <summary>
        /// イベント時の倍率補正
        /// </summary>
        protected override double OccupationTeamFactor(eTEAMID eTeam)
        {
            // Any team other than the default, neutral included, gets the event factor instead of
            // the base value.
            if (eTeam != m_eDefaultTeam)
            {
                return m_fOccupationFactorEnemy;
            }
            return base.OccupationTeamFactor(eTeam);
        }

        /// <summary>
        /// 再構築に合わせて変更した占領確定時のナレーションを取得する
        /// </summary>
        /// <param name="eBelong">占領の質問者。味方or敵どっち</param>
        /// <param name="eNewTeam">新たに占領したグループ</param>
        /// <param name="iAddTotalBp">新たに積まれる予定のBP</param>
        /// <param name="eBpName">新たに積まれる予定のBPの種類</param>
        protected override string GetOcccpaidNarrationText(eBELONGPARTY eBelong, eTEAMID eNewTeam,out int iAddTotalBp,out eBATTLEPOINT_NAME eBpName)
        {
            // ナレーションに使う種別を計算する(味方or敵)
            eNARRATION_CONDITION eNarrationCondition;
            // The condition combines who captured (eBelong) with whether the local player is on
            // the default team; if there is no local player, the SEAL conditions are chosen.
            if (eBelong == eBELONGPARTY.ENEMY)
            {
                if (CPartyAgent.GetLocalPlayer() != null &&
                    CPartyAgent.GetLocalPlayer().m_eTeam != m_eDefaultTeam)
                {
                    eNarrationCondition = eNARRATION_CONDITION.ENEMY_OBJ_GAIN;
                }
                else
                {
                    eNarrationCondition = eNARRATION_CONDITION.ENEMY_SEAL_ALLY_MAP_OBJ;
                }
            }
            else
            {
                if (CPartyAgent.GetLocalPlayer() != null &&
                    CPartyAgent.GetLocalPlayer().m_eTeam == m_eDefaultTeam)
                {
                    eNarrationCondition = eNARRATION_CONDITION.ALLY_OBJ_GAIN;
                }
                else
                {
                    eNarrationCondition = eNARRATION_CONDITION.ALLY_SEAL_ENEMY_MAP_OBJ;
                }
            }

            string szText = "";
            MBattlepointMasterData kData;
            switch(eNarrationCondition)
            {
                // 再占領した人
                case eNARRATION_CONDITION.ENEMY_OBJ_GAIN:
                case eNARRATION_CONDITION.ALLY_OBJ_GAIN:
                default:
                    {
                        // The gain conditions and any unlisted condition use the MANA_LIBERATION
                        // row.
                        MBattlepointMaster.Instance.TryGetMasterData((int)eBATTLEPOINT_NAME.MANA_LIBERATION, out kData);
                        // Every occupier gets the full point value, e.g. 50 points with 3
                        // occupiers announces 150.
                        iAddTotalBp = kData.Point * m_plsOccupation[(byte)eNewTeam].Count;

                        // 再占領した人に表示するナレーション
                        szText = TextManager.Instance.GetText(eTEXT.BP_NAME, kData.Bp_name) + "\n" +
                                 string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 563), (int)m_pfOccupationMana[Mathd.Min(m_iOccupationCountAlly, MANAUPCOUNTMAX - 1)]);
                        break;
                    }
                // 再開放した人
                case eNARRATION_CONDITION.ENEMY_SEAL_ALLY_MAP_OBJ:
                case eNARRATION_CONDITION.ALLY_SEAL_ENEMY_MAP_OBJ:
                    {
                        // The seal conditions use the MANA_SEAL row instead.
                        MBattlepointMaster.Instance.TryGetMasterData((int)eBATTLEPOINT_NAME.MANA_SEAL, out kData);
                        // Integer division matches the per-person share from OccupationDamage,
                        // e.g. 100 points over 3 occupiers gives 33 each, so 99 is announced, not
                        // 100.
                        iAddTotalBp = (kData.Point / m_plsOccupation[(byte)eNewTeam].Count) * m_plsOccupation[(byte)eNewTeam].Count;
                        szText = TextManager.Instance.GetText(eTEXT.BP_NAME, kData.Bp_name);
                        break;
                    }
            }

            // The BP kind comes from whichever master row the switch loaded.
            eBpName = (eBATTLEPOINT_NAME)kData.Bp_name;
            return szText;
        }

        /// <summary>
        /// チームの占領可能性
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override bool CanOccupation(eTEAMID eTeam)
        {
            // The eTeam argument is ignored; any team may occupy while the tower is held, and none
            // while it is neutral.
            if (m_eTeam == eTEAMID.NULL_TEAM)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 初期ゲージ
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected override double GetInitialGauge()
        {
            return 0f;
        }

        /// <summary>
        /// 初期ゲージをセットする
        /// </summary>
        protected override void SetInitialGauge()
        {
            base.SetInitialGauge();
            // After the base setup the tower starts owned by its default team, with the gauge at 0
            // from GetInitialGauge.
            m_eTeam = m_eDefaultTeam;
        }

        /// <summary>
        /// カラーを岬修する
        /// </summary>
        protected override void ChangeColor(double fLastOccupationGauge, bool bCanNeutral = false)
        {
            // 中立以外
            if (m_eTeam != eTEAMID.NULL_TEAM)
            {
                // The gauge runs from -1 (west) to +1 (east); a team change is detected only when
                // this update crosses a limit, e.g. last -0.9 and now -1.0 gives WEST_TEAM.
                eTEAMID eNewTeam = eTEAMID.NULL_TEAM;

                // 赤になった
                if (fLastOccupationGauge > -1d
                    && m_fOccupationGauge <= -1d)
                {
                    eNewTeam = eTEAMID.WEST_TEAM;
                }
                // 青になった
                if (fLastOccupationGauge < 1d
                    && m_fOccupationGauge >= 1d)
                {
                    eNewTeam = eTEAMID.EAST_TEAM;
                }
                // チームが変わった
                if (eNewTeam != eTEAMID.NULL_TEAM)
                {
                    // チーム別占領数を減らす
                    s_piNowOccupiedNum[(int)m_eTeam]--;
                    // OccupationDamage sets m_eTeam to neutral, so later calls take the neutral
                    // branch below until the tower is revived.
                    OccupationDamage(eNewTeam);
                }
                return;
            } 
            // Reached while neutral, for example from the revive in ApplyEffective; the neutral
            // count is decremented and ownership goes back to the default team.
            s_piNowOccupiedNum[(int)eTEAMID.NULL_TEAM]--;
            m_eTeam = m_eDefaultTeam;
        }

        /// <summary>
        /// ワールド標
        /// </summary>
        public override void ApplyEffective()
        {
            // 中立のとき
            if (m_eTeam == eTEAMID.NULL_TEAM)
            {
                // 占領維持秒数
                m_fContinueOccupationTime += 0.033333f;
            }
            // リザレクト発生秒数に達したとき
            if (m_fOccupationReviveTime > 0
                && m_fContinueOccupationTime > m_fOccupationReviveTime)
            {
                // The gauge is pushed to the default team's limit before ChangeColor; since the
                // tower is neutral, ChangeColor only restores the default team.
                if (m_eDefaultTeam == eTEAMID.EAST_TEAM)
                {
                    m_fOccupationGauge = 1d;
                }
                else if (m_eDefaultTeam == eTEAMID.WEST_TEAM)
                {
                    m_fOccupationGauge = -1d;
                }
                else
                {
                    m_fOccupationGauge = 0d;
                }
                // カラーを変更する
                ChangeColor(m_fOccupationGauge, true);

                // 初期化
                m_fOccupationGauge = 0f;
                // Gauge and timer are both zeroed so the next neutral period counts from the start
                // again.
                m_fContinueOccupationTime = 0f;
                // 復活モーション
                CRenderManager.MapGimmick.PlayRefleshAction(ControlID());
            }
        }

        /// <summary>
        /// 占領ダメージ
        /// </summary>
        protected override void OccupationDamage(eTEAMID eNewTeam)
        {
            // 変更後チーム
            int iNewTeam = (int)eNewTeam;

            // 変更前のチーム
            m_eTeam = eTEAMID.NULL_TEAM;

            // 占領している人
            double fAddMana = m_pfOccupationMana[Mathd.Min(m_iOccupationCountAlly, MANAUPCOUNTMAX - 1)];
            // The MANA_SEAL points are split evenly among a non-default capturing team, e.g. 100
            // over 3 is 33 each; otherwise the value stays 0.
            int iAddBpValue = 0;
            if (eNewTeam != m_eDefaultTeam && m_plsOccupation[iNewTeam].Count > 0)
            {
                // 追加BP取得
                MBattlepointMasterData kBpData;
                MBattlepointMaster.Instance.TryGetMasterData((int)eBATTLEPOINT_NAME.MANA_SEAL, out kBpData);
                iAddBpValue = kBpData.Point / m_plsOccupation[iNewTeam].Count;
            }
            // 各人員
            for (int i = 0; i < m_plsOccupation[iNewTeam].Count; ++i)
            {
                // Each occupier of the new team is looked up by party ID, and entries whose party
                // cannot be found are skipped.
                var kParty = CPartyAgent.GetParty(m_plsOccupation[iNewTeam][i].m_iPartyID);
                // 人が存在する
                if (kParty)
                {
                    // Default-team members get MANA_LIBERATION with no explicit value, while the
                    // others get the divided MANA_SEAL share.
                    if (kParty.m_eTeam == m_eDefaultTeam)
                    {
                        // 再度攻略した人間BP
                        // WO奪還
                        kParty.AddBP(eBATTLEPOINT_NAME.MANA_LIBERATION, this);
                    }
                    else
                    {
                        // 再度攻略した人間以外BP
                        // WO攻略
                        kParty.AddBP(eBATTLEPOINT_NAME.MANA_SEAL, this, iAddBpValue);
                    }
                }
            }
            // Mana goes only to agents whose m_iTeam is the capturing team and whose m_eTeam is
            // the default team, so a capture by a non-default team pays out no mana here.
            if (fAddMana > 0)
            {
                foreach (var player in CPartyAgent.s_dtAgentsAll.Values)
                {
                    if (player != null && player.m_iTeam == iNewTeam)
                    {
                        // タワーの種類
                        if (IsGimmick(eMAP_GIMMICK.SUPPLY))
                        {
                            // 味方のみ
                            if (player.m_eTeam == m_eDefaultTeam)
                            {
                                player.AddCost(fAddMana);

                                // Only the local player's copy records the mana-up count in the
                                // map log.
                                if (player.IsLocalPlayer())
                                {
                                    // マナを加算する
                                    CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eMANAUP_LOGDATA.MANAUP_WO, 1);
                                }
                            }
                        }
                    }
                }
            }

            // 影響を加える
            base.OccupationDamage(eNewTeam);
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            // 更新
            base.Update();
        }

        /// <summary>
        /// 固定フレーム更新
        /// </summary>
        public override void FixedUpdate()
        {
            // 更新を通さない
            if (IsStayFixedUpdate())
            {
                // Frames that IsStayFixedUpdate holds back skip the entire base fixed update.
                return;
            }
            // FixedUpdate
            base.FixedUpdate();
        }

        /// <summary>
        /// オブジェクトのカラー # 14238
        /// </summary>
        protected override void SetModelColor()
        {
            // 省略フレーム
            if (CFixTime.IsDrawSkip())
            {
                // Frames that are skipped for drawing leave the model color unchanged.
                return;
            }
            // カラー演出有り
            bool bKickEnable = m_fKickGaugeTime > Time.realtimeSinceStartup ? true : false;
            // カラー演出値
            eTEAMID eTeam = eTEAMID.NULL_TEAM;
            // カラー演出発動
            if (bKickEnable)
            {
                // カラー演出用チームを記憶
                eTeam = m_eLastKickTeam;
            }
            // ロケーターをもとにカラー設定
            CRenderManager.MapGimmick.UpdateGimmick(ControlID(), m_eDefaultTeam, eTeam, LastOccupationByLocalPlayer());
        }

        /// <summary>
        /// 削除演出
        /// </summary>
        protected override void DispOccupationText()
        {
        }
    }
}
