/*
 * Drives the god-level section of the personal battle result screen: it reveals the outcome
 * labels, counts up the gained experience in digit sprites, fills a level gauge that can wrap
 * across level-ups, and then shows a before/after popup. SetPersonalResultData resets the view,
 * stores the before/after levels and experience in fields, and starts StartAnimation. That
 * coroutine chains PlayRankPtAnimation, ActionExpGuage and, on a level-up, ActionLevelUpPopup.
 * PushSkipButton can cut this chain at any point and jump to the same final state. Gauge bounds
 * come from MGodLevelMaster through SetGodLevelGuage, and SetGodGuagePoint maps a raw experience
 * value into that range.
 */
using Ord.Client.Menu;
using UnityEngine;
using Ord.Client.Sound;
using Ord.Common;
using System.Collections;

namespace Ord.Client.Menu
{
    /// <summary>
    /// 戦闘結果 個人リザルト画面 神階スコア
    /// </summary>
    public class CBattleResultPersonalGodLevel : CBattleResultPersonalBase
    {
        // 現在のゲージ上限
        private int m_GuageMaxValue = 1000;

        /// <summary>
        /// UI references resolved once in Awake from the shared result root; the rest of the class
        /// assumes they are non-null.
        /// </summary>
        private UILabel m_lWinLose;
        private UILabel m_lPlayerRank;
        private UILabel m_lTotalBattlePt;
        private UISprite m_spGetExpPtThousand;
        private UISprite m_spGetExpPtHundred;
        private UISprite m_spGetExpPtTen;
        private UISprite m_spGetExpPtOne;
        private UILabel m_lGodLevel;
        private UISprite m_spGodLevelGuage;
        private UILabel m_lNextLevelUpPt;
        private GameObject m_goGuagePosParticle;
        private GameObject m_goGodLevelUpParticle;
        /// <summary>
        /// m_NowGodLevel is advanced one step at a time while the gauge animates. m_BeforeGodLevel
        /// and m_AfterGodLevel stay fixed, and the popup and the skip path read them.
        /// </summary>
        private int m_NowGodLevel;
        private int m_BeforeGodLevel;
        private int m_AfterGodLevel;
        private int m_GetExpPoint;
        private int m_NextLevelExpPoint;
        /// <summary>
        /// Gauge bounds in raw experience units, set by SetGodLevelGuage: the minimum is the
        /// previous level's threshold and the maximum is this level's threshold.
        /// </summary>
        private int m_StartExp;
        private int m_GuageMinValue;
        private GameObject m_goGodLevelUpAnim; // LEVELUP演出オブジェクト
        private GameObject m_goLevelUpPopupWindow; // LevelUP時の他ステータス変動を表示するポップアップオブジェクト
        private UILabel m_BeforeLevelLabel;
        private UILabel m_BeforeTankLabel;
        private UILabel m_BeforeFollowLabel;
        private UILabel m_AfterLevelLabel;
        private UILabel m_AfterTankLabel;
        private UILabel m_AfterFollowLabel;
        private UIButton m_LevelUpPopupCloseButton;
        private Color m_LevelUpPopupDefaultLabelColor;
        private Color m_LevelUpPopupChangedLabelColor;
        /// <summary>
        /// True while the level-up popup is shown; PushSkipButton uses it to decide whether a press
        /// closes the popup or finishes the screen.
        /// </summary>
        private bool m_isOpeningLvUpPopWindow;
        /// <summary>
        /// Kept in a field so PushSkipButton can stop the gauge loop sound started inside
        /// ActionExpGuage.
        /// </summary>
        private CriAtomExPlayback m_GuageUpDownSound = new CriAtomExPlayback(0u);

        public CBattleResultPersonalGodLevel()
        {
        }

        private void Awake()
        {
            // The base setup runs first because ResetPersonalResultView, called at the end, also
            // calls the base reset.
            base.Awake();

            GameObject rootObj = CBattleResultManager.Instance.ResultRootObj;


            m_lWinLose = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/WL/Value").GetComponent<UILabel>();
            m_lPlayerRank = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/Buttlerank/Value").GetComponent<UILabel>();
            m_lTotalBattlePt = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/BP/Value").GetComponent<UILabel>();
            m_spGetExpPtThousand = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GetExpPoints/Value/Point_Thousand").GetComponent<UISprite>();
            m_spGetExpPtHundred = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GetExpPoints/Value/Point_Hundred").GetComponent<UISprite>();
            m_spGetExpPtTen = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GetExpPoints/Value/Point_Ten").GetComponent<UISprite>();
            m_spGetExpPtOne = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GetExpPoints/Value/Point_One").GetComponent<UISprite>();
            m_lGodLevel = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GodLevelGuage/NowLevelLabel").GetComponent<UILabel>();
            m_spGodLevelGuage = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GodLevelGuage/GuageSprite").GetComponent<UISprite>();
            m_lNextLevelUpPt = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GodLevelGuage/NextExpLabel").GetComponent<UILabel>();
            m_goGuagePosParticle = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GodLevelGuage/GuageSprite/PositionParticle").gameObject;
            m_goGodLevelUpParticle = rootObj.transform.FindChild("Personal/GodLevelResult/Evaluate base/GodLevelGuage/RankUpEffect").gameObject;
            m_goLevelUpPopupWindow = rootObj.transform.FindChild("Personal/LvPopUpWindow").gameObject;
            m_goGodLevelUpAnim = rootObj.transform.FindChild("Personal/GodLevelResult/LV_Up").gameObject;
            m_BeforeLevelLabel = rootObj.transform.FindChild("Personal/LvPopUpWindow/Base/Level/Before").GetComponent<UILabel>();
            m_BeforeTankLabel = rootObj.transform.FindChild("Personal/LvPopUpWindow/Base/EnergyTank/Before").GetComponent<UILabel>();
            m_BeforeFollowLabel = rootObj.transform.FindChild("Personal/LvPopUpWindow/Base/Follow/Before").GetComponent<UILabel>();
            m_AfterLevelLabel = rootObj.transform.FindChild("Personal/LvPopUpWindow/Base/Level/After").GetComponent<UILabel>();
            m_AfterTankLabel = rootObj.transform.FindChild("Personal/LvPopUpWindow/Base/EnergyTank/After").GetComponent<UILabel>();
            m_AfterFollowLabel = rootObj.transform.FindChild("Personal/LvPopUpWindow/Base/Follow/After").GetComponent<UILabel>();
            m_LevelUpPopupCloseButton = rootObj.transform.FindChild("Personal/LvPopUpWindow/Base/CloseButton").GetComponent<UIButton>();
            // The popup close button shares CloseLevelUpPopup with the reset and skip paths.
            EventDelegate.Add(m_LevelUpPopupCloseButton.onClick, CloseLevelUpPopup);
            // Both colours are captured from the labels as authored, before any recolouring, so
            // OpenLevelUpPopup can switch the After labels between them.
            m_LevelUpPopupDefaultLabelColor = m_BeforeLevelLabel.color;
            m_LevelUpPopupChangedLabelColor = m_AfterLevelLabel.color;
            ResetPersonalResultView();
        }

        /// <summary>
        /// 個人リザルトを初期化する.
        /// </summary>
        public void ResetPersonalResultView()
        {
            // Hides the three result labels and clears the gained-experience digits to a single
            // zero. It hides any pending level-up effects and popup, and clears m_EndAnimation so
            // a skip press starts from the animating branch again.
            base.ResetPersonalResultView();
            // 各項目非表示
            m_lWinLose.gameObject.SetActive(false);
            m_lPlayerRank.gameObject.SetActive(false);
            m_lTotalBattlePt.gameObject.SetActive(false);

            SetGetExpSprite(0);

            m_goGodLevelUpParticle.SetActive(false);

            // 380 scales the 0..1 fill amount into the particle's local y offset. It is the same
            // factor SetGodGuagePoint uses, so the marker sits at the current fill tip.
            m_goGuagePosParticle.SetActive(true);
            float fillLevelPoint = m_spGodLevelGuage.fillAmount * 380f;
            m_goGuagePosParticle.transform.localPosition = new Vector3(0f, fillLevelPoint, 0f);

            CloseLevelUpPopup();

            m_EndAnimation = false;
        }

        /// <summary>
        /// 個人リザルトのデータを表示.
        /// </summary>
        public void SetPersonalResultData(bool isWin, bool isPerfect, int battlePt, int lastGodLevel = 0, int godLevel = 0, int totalExpPt = 0, int totalExpPtAfter = 0)
        {
            // Resetting first lets the same instance be reused for a new result without leftovers
            // from a previous run.
            ResetPersonalResultView();

            // 勝敗登録
            if (isWin)
            {
                m_lWinLose.text = isPerfect ? "Perfect" : "Victory";
            }
            else
            {
                m_lWinLose.text = "Defeat";
            }

            // バトルランク
            m_lPlayerRank.text = CBattleResultManager.Instance.m_PlayerRank.ToString();

            // 合計バトルpt
            m_lTotalBattlePt.text = battlePt.ToString();

            // 現在経験値(前)
            m_BeforeGodLevel = lastGodLevel;
            m_lGodLevel.text = lastGodLevel.ToString();
            m_NowGodLevel = lastGodLevel;
            m_AfterGodLevel = godLevel;

            // ゲットした経験値
            int getGodExp = totalExpPtAfter - totalExpPt;
            // The gained amount is the difference of the two totals. It may be zero or negative,
            // and the digit display shows its absolute value.
            m_GetExpPoint = getGodExp;

            // 獲得経験値を足す前の経験値
            m_StartExp = totalExpPt;

            // SetGodLevelGuage loads the bounds for the starting level. The next line then
            // overrides m_NextLevelExpPoint with the distance from the starting total to the
            // level's threshold, which is the countdown ActionExpGuage decrements.
            SetGodLevelGuage(m_NowGodLevel);
            m_NextLevelExpPoint = m_GuageMaxValue - m_StartExp;
            m_lNextLevelUpPt.text = m_NextLevelExpPoint.ToString();
            SetGodGuagePoint(m_StartExp);

            // Started by name so PushSkipButton can stop it with StopCoroutine(string).
            StartCoroutine("StartAnimation");
        }

        /// <summary>
        /// スキップボタンが押されたときの処理.
        /// </summary>
        public bool PushSkipButton()
        {
            // First press while animating: stop every named coroutine, force every element into
            // its final state and return false so the caller stays on this screen.
            if (!m_EndAnimation)
            {
                StopCoroutine("StartAnimation");
                StopCoroutine("PlayRankPtAnimation");
                StopCoroutine("ActionExpGuage");
                CSoundMan.Stop(m_GuageUpDownSound, false);

                // Called here because a skip during the first frame of StartAnimation would
                // otherwise never reach its SetMissionData call.
                SetMissionData();

                // 各項目す　べて表示
                m_lWinLose.gameObject.SetActive(true);
                var uiTweenArray = m_lWinLose.transform.GetComponentsInChildren<UITweener>();
                foreach (var tween in uiTweenArray)
                {
                    // Each tween on the label and its children is pinned to its end pose and
                    // disabled, and alpha and scale are forced as well, so a half-played appear
                    // animation cannot leave the label faded or scaled.
                    tween.tweenFactor = 1;
                    tween.enabled = false;
                }
                m_lWinLose.alpha = 1f;
                m_lWinLose.transform.localScale = Vector3.one;

                m_lPlayerRank.gameObject.SetActive(true);
                uiTweenArray = m_lPlayerRank.transform.GetComponentsInChildren<UITweener>();
                foreach (var tween in uiTweenArray)
                {
                    tween.tweenFactor = 1;
                    tween.enabled = false;
                }
                m_lPlayerRank.alpha = 1f;
                m_lPlayerRank.transform.localScale = Vector3.one;

                m_lTotalBattlePt.gameObject.SetActive(true);
                uiTweenArray = m_lTotalBattlePt.transform.GetComponentsInChildren<UITweener>();
                foreach (var tween in uiTweenArray)
                {
                    tween.tweenFactor = 1;
                    tween.enabled = false;
                }
                m_lTotalBattlePt.alpha = 1f;
                m_lTotalBattlePt.transform.localScale = Vector3.one;

                SetGetExpSprite(m_GetExpPoint);

                //最終位置に飛ばす
                m_lGodLevel.text = m_AfterGodLevel.ToString();
                SetGodLevelGuage(m_AfterGodLevel);

                int endExp = m_StartExp + m_GetExpPoint;
                SetGodGuagePoint(endExp);
                m_NextLevelExpPoint = m_GuageMaxValue - endExp;
                m_lNextLevelUpPt.text = m_NextLevelExpPoint.ToString();


                // The popup is opened directly without the LV_Up animation delay, and only when
                // the level actually rose.
                if (m_BeforeGodLevel < m_AfterGodLevel)
                {
                    OpenLevelUpPopup();
                }

                m_EndAnimation = true;

                return false;
            }



            // Second press with the popup open: close it. CloseCompleteWindow re-enters
            // PushSkipButton, which now reaches the refer update below, but this call still
            // returns false.
            if (m_isOpeningLvUpPopWindow)
            {
                CloseLevelUpPopup();
                CloseCompleteWindow();
                return false;
            }

            // ネクストゲージ表示を更新
            CMenuMan.Instance.CurrentSect.CallMethod("SetNextExpRefer", m_NextLevelExpPoint);

            return true;
        }

        /// <summary>
        /// リザルト画面を閉じる.
        /// </summary>
        private void CloseCompleteWindow()
        {
            PushSkipButton();
        }

        /// <summary>
        /// アニメーション開始.
        /// </summary>
        private IEnumerator StartAnimation()
        {
            // 1フレームまって描画順の影響下から脱出する
            yield return new WaitForEndOfFrame();

            // The WaitForEndOfFrame above runs before this call, so the mission data is set after
            // the first frame.
            SetMissionData();

            yield return new WaitForSeconds(1.0f);
            m_lWinLose.gameObject.SetActive(true);
            CSoundMan.Play("SE_b_0071");

            yield return new WaitForSeconds(0.5f);
            m_lPlayerRank.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.2f);
            CSoundMan.Play("SE_b_0071");
            yield return new WaitForSeconds(0.5f);
            m_lTotalBattlePt.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.2f);
            CSoundMan.Play("SE_b_0071");
            yield return new WaitForSeconds(1.0f);
            // Each step is yielded, so the gauge only starts once the digit count-up has finished.
            // m_EndAnimation is set only after the whole chain, including any popup, completes.
            yield return StartCoroutine("PlayRankPtAnimation", m_GetExpPoint);
            yield return StartCoroutine("ActionExpGuage", m_GetExpPoint);

            m_EndAnimation = true;
        }

        /// <summary>
        /// 経験値ゲージアニメーション.
        /// </summary>
        private IEnumerator ActionExpGuage(int getExp)
        {
            // The gauge moves getExp/30 per physics step, so any positive gain takes about 30
            // steps. For example, 300 experience moves 10 per step. A gain of zero or less skips
            // the loop and only snaps to the final values.
            int goalExp = m_StartExp + getExp;
            var nowExp = (float)m_StartExp;
            var up1LoopExp = (float)getExp / 30f;

            float nextLevelExpLeft = m_NextLevelExpPoint;//次のレベルまでの経験値

            CriAtomExPlayback guageUpDownSound;
            if (getExp > 0)
            {
                guageUpDownSound = CSoundMan.Play("SE_b_0074");
            }
            else
            {
                // A zero playback handle stands in when no sound is played, so the Stop calls
                // below and in PushSkipButton have a value to act on.
                guageUpDownSound = new CriAtomExPlayback(0u);
            }
            m_GuageUpDownSound = guageUpDownSound;

            //レベルアップしたら流す演出フラグ
            bool flgLvUp = false;

            while (nowExp < goalExp)
            {
                yield return new WaitForFixedUpdate();

                // ゲージ上昇
                nowExp += up1LoopExp;
                nextLevelExpLeft -= up1LoopExp;

                // Crossing the countdown is treated as one level-up. The gauge is emptied, the
                // level label is bumped, and the effect is flashed for one second. The new level's
                // bounds are loaded and the countdown restarts from that level's full span.
                if (nextLevelExpLeft <= 0f)
                {
                    flgLvUp = true;
                    //レベルが上がり次のレベルまでの経験値を再設定.
                    m_spGodLevelGuage.fillAmount = 0f;
                    StartCoroutine(WaitTime(m_goGodLevelUpParticle, 1f));
                    m_NowGodLevel++;
                    m_lGodLevel.text = m_NowGodLevel.ToString();
                    SetGodLevelGuage(m_NowGodLevel);
                    // m_NextLevelExpPoint here is the span max - min that SetGodLevelGuage just
                    // wrote for the new level.
                    nextLevelExpLeft = m_NextLevelExpPoint;
                }
                m_lNextLevelUpPt.text = ((int)nextLevelExpLeft).ToString();

                // nowExp is still a running total, so with the new level's bounds it maps into the
                // next level's range. For example, with min 1000 and max 1500, a value of 1250
                // gives a fill of 0.5 and a marker at y 190.
                SetGodGuagePoint(nowExp);
            }
            // After the loop the display snaps to the server-given final level and total. This
            // removes float drift from the per-step increments.
            m_lGodLevel.text = m_AfterGodLevel.ToString();
            SetGodLevelGuage(m_AfterGodLevel);
            SetGodGuagePoint(goalExp);
            m_NextLevelExpPoint = m_GuageMaxValue - goalExp;
            m_lNextLevelUpPt.text = m_NextLevelExpPoint.ToString();
            CSoundMan.Stop(guageUpDownSound, false);

            //レベルアップ演出
            if (flgLvUp)
            {
                yield return StartCoroutine("ActionLevelUpPopup");
            }
        }

        private IEnumerator ActionLevelUpPopup()
        {
            // レベルアップ演出表示
            m_goGodLevelUpAnim.SetActive(true);
            // The wait reuses the LV_Up object's own auto-hide time, so the popup appears as the
            // animation disappears.
            yield return new WaitForSeconds(m_goGodLevelUpAnim.GetComponent<CAutoActiveController>().m_FalseTime);
            OpenLevelUpPopup();
        }
        /// <summary>
        /// Reachable from both ActionLevelUpPopup and the skip path. Stopping the coroutine by name
        /// keeps a pending ActionLevelUpPopup from opening the popup a second time.
        /// </summary>
        private void OpenLevelUpPopup()
        {
            // レベルアップ演出非表示
            m_goGodLevelUpAnim.SetActive(false);

            //演出が進行中の可能性があるためストップしておく
            StopCoroutine("ActionLevelUpPopup");
            m_isOpeningLvUpPopWindow = true;

            // それぞれの加算データを検索して取得
            MGodLevelMasterData tmpGlData;
            // The level row gives a key into the soul tank master and the follow value. The
            // lookups' return values are not checked, and the code reads the out data as returned.
            MGodLevelMaster.Instance.TryGetMasterData(m_BeforeGodLevel, out tmpGlData);
            MSoulTankTopMasterData tmpTankData;
            MSoulTankTopMaster.Instance.TryGetMasterData(tmpGlData.Matz_tank_add, out tmpTankData);
            int beforeTank = tmpTankData.Reward_tank;
            int beforeFollow = tmpGlData.Rivall_add;

            // LVレベルポップウィンドウを設定
            m_BeforeLevelLabel.text = m_BeforeGodLevel.ToString();
            m_BeforeTankLabel.text = beforeTank.ToString();
            m_BeforeFollowLabel.text = beforeFollow.ToString();

            // それぞれの加算データを検索して取得
            MGodLevelMaster.Instance.TryGetMasterData(m_AfterGodLevel, out tmpGlData);
            MSoulTankTopMaster.Instance.TryGetMasterData(tmpGlData.Matz_tank_add, out tmpTankData);
            int afterTank = tmpTankData.Reward_tank;
            int afterFollow = tmpGlData.Rivall_add;


            m_AfterLevelLabel.text = m_AfterGodLevel.ToString();
            m_AfterTankLabel.text = afterTank.ToString();
            m_AfterFollowLabel.text = afterFollow.ToString();
            // An After value is drawn in the changed colour only when it differs from the Before
            // value. The level labels keep their authored colours.
            if (beforeTank != afterTank)
            {
                m_AfterTankLabel.color = m_LevelUpPopupChangedLabelColor;
            }
            else
            {
                m_AfterTankLabel.color = m_LevelUpPopupDefaultLabelColor;
            }
            if (beforeFollow != afterFollow)
            {
                m_AfterFollowLabel.color = m_LevelUpPopupChangedLabelColor;
            }
            else
            {
                m_AfterFollowLabel.color = m_LevelUpPopupDefaultLabelColor;
            }

            m_goLevelUpPopupWindow.SetActive(true);
        }

        public void CloseLevelUpPopup()
        {
            // Safe to call when nothing is open. Reset and Awake rely on this to force the popup
            // closed and clear the flag.
            StopCoroutine("ActionLevelUpPopup");
            m_goGodLevelUpAnim.SetActive(false);
            m_goLevelUpPopupWindow.SetActive(false);
            m_isOpeningLvUpPopWindow = false;

        }

        /// <summary>
        /// ランクポイントの推移アニメーション.
        /// </summary>
        private IEnumerator PlayRankPtAnimation(int getPoint)
        {
            // The count-up advances by |getPoint|/60 per physics step, so it takes about 60 steps
            // regardless of size.
            var frameUpPoint = (float)(Mathf.Abs(getPoint) / 60f);
            float nowPoint = 0;
            int targetPoint = Mathf.Abs(getPoint);

            if (getPoint != 0)
            {
                while (nowPoint < targetPoint)
                {
                    // The tick sound plays only when the integer part changes. With 30 points (0.5
                    // per step) it plays every other step; with 120 points (2 per step) it plays
                    // on every step.
                    if ((int)nowPoint != (int)(nowPoint + frameUpPoint))
                    {
                        CSoundMan.Play("SE_b_0073");
                    }
                    nowPoint += frameUpPoint;
                    SetGetExpSprite((int)nowPoint);
                    yield return new WaitForFixedUpdate();
                }
            }
            else
            {
                SetGetExpSprite(0);
            }
            // The last increment can overshoot the target, so the display is set to the exact
            // value afterwards.
            SetGetExpSprite(getPoint);
            CSoundMan.Play("SE_b_0072");
        }

        /// <summary>
        /// 獲得経験値表示を変更.
        /// </summary>
        private void SetGetExpSprite(int exp)
        {
            // Digits use the absolute value, so the sign is never shown. Sprite names are
            // two-digit zero-padded, for example RANK_POINT_07.
            if (Mathf.Abs(exp) < 10)
            {
                m_spGetExpPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", Mathf.Abs(exp));
                m_spGetExpPtTen.enabled = false;
                m_spGetExpPtHundred.enabled = false;
                m_spGetExpPtThousand.enabled = false;
            }
            else
            {
                // Example: 205 gives one 5, ten 0, hundred 2 and thousand 0. Only values of 10000
                // or more wrap in the thousand digit because of the % 10.
                var pointOne = Mathf.Abs(exp) % 10;
                var pointTen = (Mathf.Abs(exp) / 10) % 10;
                var pointHundred = (Mathf.Abs(exp) / 100) % 10;
                var pointThousand = (Mathf.Abs(exp) / 1000) % 10;

                m_spGetExpPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", pointOne);
                m_spGetExpPtTen.spriteName = string.Format("RANK_POINT_{0:D2}", pointTen);
                m_spGetExpPtHundred.spriteName = string.Format("RANK_POINT_{0:D2}", pointHundred);
                m_spGetExpPtThousand.spriteName = string.Format("RANK_POINT_{0:D2}", pointThousand);

                // The leading non-zero digit decides the width: inner zeros such as the ten in 205
                // stay visible because every digit below the leading one is enabled.
                if (pointThousand >= 1)
                {
                    m_spGetExpPtTen.enabled = true;
                    m_spGetExpPtHundred.enabled = true;
                    m_spGetExpPtThousand.enabled = true;
                }
                else if (pointHundred >= 1)
                {
                    m_spGetExpPtTen.enabled = true;
                    m_spGetExpPtHundred.enabled = true;
                }
                else if (pointTen >= 1)
                {
                    m_spGetExpPtTen.enabled = true;
                }
            }
        }

        private void SetGodGuagePoint(float initValue)
        {
            // Normalises a raw total into the current level's range. The result can fall outside
            // 0..1 if the value lies outside the bounds. The denominator is zero if two
            // consecutive thresholds are equal.
            m_spGodLevelGuage.fillAmount = (initValue - m_GuageMinValue) / (m_GuageMaxValue - m_GuageMinValue);
            var fillLevelPoint = m_spGodLevelGuage.fillAmount * 380f;
            m_goGuagePosParticle.transform.localPosition = new Vector3(0f, fillLevelPoint, 0f);
        }

        private void SetGodLevelGuage(int level)
        {
            MGodLevelMasterData preMData;
            int preLvPt = 0;
            // Level 1 and below have no previous row, so their gauge starts at 0.
            if (level > 1)
            {
                MGodLevelMaster.Instance.TryGetMasterData(level - 1, out preMData);
                preLvPt = preMData.Rankup_level_point;
            }

            MGodLevelMasterData mData;
            MGodLevelMaster.Instance.TryGetMasterData(level, out mData);

            int cLvPt = mData.Rankup_level_point;

            m_GuageMinValue = preLvPt;
            m_GuageMaxValue = cLvPt;

            // For example, thresholds of 500 for level 2 and 1200 for level 3 give level 3 a span
            // of 700. Callers may overwrite this with a remainder measured from the current total.
            m_NextLevelExpPoint = m_GuageMaxValue - m_GuageMinValue;
        }

        /// <summary>
        /// Started without a name, so the name-based StopCoroutine calls in the skip path do not
        /// stop it, and the effect still turns off after its delay.
        /// </summary>
        private IEnumerator WaitTime(GameObject offObject, float offTime)
        {
            offObject.SetActive(true);
            yield return new WaitForSeconds(offTime);
            offObject.SetActive(false);
        }
    }
}
