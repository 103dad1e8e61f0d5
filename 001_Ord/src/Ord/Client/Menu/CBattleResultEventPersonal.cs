/*
 * Drives the event personal result screen and its rematch follow-up. Awake caches UI labels,
 * sprites and objects found by path under CBattleResultManager's result root, then resets the
 * view. SetEventPersonalResultData stores the win or loss, battle points, gained event points and
 * previous best scores, then starts StartAnimation. StartAnimation reveals the labels with sounds
 * and counts the event points up on digit sprites. PushSkipButton jumps straight to the finished
 * state. ExitPersonalResultSection switches to the rematch view, where NewRecordCheck merges the
 * new score into the best list and highlights new records, and the best total is drawn on five
 * digit sprites.
 */
using Ord.Client.Sound;
using System.Collections;
using UnityEngine;
using Ord.Component.GameSystem;

namespace Ord.Client.Menu
{
    // リザルト表示
    public class CBattleResultEventPersonal : MonoBehaviour
    {
        /// <summary>
        /// ポイント表示
        /// </summary>
        private UISprite m_spPtOne;
        /// <summary>
        /// These and m_spPtOne show one decimal digit each, from ones up to ten-thousands, through
        /// a sprite named after that digit. They are rebound to the personal view's or the rematch
        /// view's sprites by whichever SetPointSpriteComponent method ran last.
        /// </summary>
        private UISprite m_spPtTen;
        private UISprite m_spPtHundred;
        private UISprite m_spPtThousand;
        private UISprite m_spPtTenThousand;

        // 未AWAKE時アクセス用.
        private UnityEngine.GameObject m_goEventEvaluationRoot;
        /// <summary>
        /// Shown by ResetPersonalResultView and hidden by ExitPersonalResultSection.
        /// </summary>
        private UnityEngine.GameObject m_goSkipButton;

        // パーソナル
        private UILabel m_lWinLose;
        private UILabel m_lPlayerRank;
        private UILabel m_lTotalBattlePt;
        /// <summary>
        /// The event points gained this battle. The count-up animation shows this value, and
        /// NewRecordCheck compares it against the best list.
        /// </summary>
        private int m_GetEventPoint;
        /// <summary>
        /// False from ResetPersonalResultView until StartAnimation finishes or PushSkipButton
        /// forces the end. PushSkipButton reads it to choose its return value.
        /// </summary>
        private bool m_EndAnimation;

        // リマッチ
        private UnityEngine.GameObject m_goEventRematchRoot;
        /// <summary>
        /// Only one of the Best3 and Best5 containers is active at a time, as chosen by
        /// SetBestPointLabel.
        /// </summary>
        private UnityEngine.GameObject m_goBest3Point;
        private UnityEngine.GameObject m_goBest5Point;
        private UnityEngine.GameObject m_goNewRecordParticle;
        private UnityEngine.GameObject m_goNewRecordPtFrame;
        private UnityEngine.GameObject m_goNewRecordTotalPtFrame;
        /// <summary>
        /// Labels 1 to 3 are re-pointed into whichever container is active. Labels 4 and 5 always
        /// stay bound to Best5's children.
        /// </summary>
        private UILabel m_lBestPt1;
        private UILabel m_lBestPt2;
        private UILabel m_lBestPt3;
        private UILabel m_lBestPt4;
        private UILabel m_lBestPt5;
        private UISprite m_spEvaluationIcon;
        private UISprite m_spEvaluationIconFrame;
        /// <summary>
        /// Previous best scores in the order they were passed in. The fourth and fifth are stored
        /// as 0 in three-best mode.
        /// </summary>
        private int m_LastBestPt1;
        private int m_LastBestPt2;
        private int m_LastBestPt3;
        private int m_LastBestPt4;
        private int m_LastBestPt5;
        /// <summary>
        /// Sum of the best scores after NewRecordCheck has merged in the new score.
        /// StartEventResultRematch draws it on the rematch digits.
        /// </summary>
        private int m_EventPtTotal;

        // 特殊モード用
        private bool m_isBest3PointMode;

        // 初期化
        private void Awake()
        {
            // Every lookup below needs CBattleResultManager.Instance and its ResultRootObj to
            // exist already when this component awakes. All paths are relative to that root.
            UnityEngine.GameObject root = CBattleResultManager.Instance.ResultRootObj;

            // パーソナル部分
            m_goEventEvaluationRoot = root.transform.FindChild("EventPersonal/PersonalView").gameObject;
            m_lWinLose = root.transform.FindChild("EventPersonal/PersonalView/WL/Value").GetComponent<UILabel>();
            m_lPlayerRank = root.transform.FindChild("EventPersonal/PersonalView/Buttlerank/Value").GetComponent<UILabel>();
            m_lTotalBattlePt = root.transform.FindChild("EventPersonal/PersonalView/BP/Value").GetComponent<UILabel>();

            // リマッチ部分
            m_goEventRematchRoot = root.transform.FindChild("EventPersonal/Rematch").gameObject;
            m_goNewRecordParticle = root.transform.FindChild("EventPersonal/Rematch/New_Record").gameObject;
            m_goNewRecordPtFrame = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Best_Point/Best3/Rank1/HighScoresFrame").gameObject;
            m_goNewRecordTotalPtFrame = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Events_Point/HighScoresFrame").gameObject;

            m_goBest3Point = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Best_Point/Best3").gameObject;
            m_goBest5Point = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Best_Point/Best5").gameObject;

            // The initial binding takes ranks 1 to 3 from Best3. SetBestPointLabel may rebind them
            // to Best5 later.
            m_lBestPt1 = m_goBest3Point.transform.FindChild("Rank1/Point").GetComponent<UILabel>();
            m_lBestPt2 = m_goBest3Point.transform.FindChild("Rank2/Point").GetComponent<UILabel>();
            m_lBestPt3 = m_goBest3Point.transform.FindChild("Rank3/Point").GetComponent<UILabel>();
            m_lBestPt4 = m_goBest5Point.transform.FindChild("Rank4/Point").GetComponent<UILabel>();
            m_lBestPt5 = m_goBest5Point.transform.FindChild("Rank5/Point").GetComponent<UILabel>();
            m_spEvaluationIcon = root.transform.FindChild("EventPersonal/Rematch/Evaluation/Evaluation").GetComponent<UISprite>();
            m_spEvaluationIconFrame = root.transform.FindChild("EventPersonal/Rematch/Evaluation/Evaluation/HighScoresFrame").GetComponent<UISprite>();
            // ResetPersonalResultView runs only after every field it touches has been found.
            m_goSkipButton = root.transform.FindChild("Header/SkipButton").gameObject;
            // 初期化
            ResetPersonalResultView();
        }

        // パーソナル用スプライト取得＆表示
        private void SetPointSpriteComponent_Personal()
        {
            // Binds the digit fields to the personal view's event point sprites.
            UnityEngine.GameObject root = CBattleResultManager.Instance.ResultRootObj;
            m_spPtOne = root.transform.FindChild("EventPersonal/PersonalView/Godranking/Value/RankPoint_One").GetComponent<UISprite>();
            m_spPtTen = root.transform.FindChild("EventPersonal/PersonalView/Godranking/Value/RankPoint_Ten").GetComponent<UISprite>();
            m_spPtHundred = root.transform.FindChild("EventPersonal/PersonalView/Godranking/Value/RankPoint_Hundred").GetComponent<UISprite>();
            m_spPtThousand = root.transform.FindChild("EventPersonal/PersonalView/Godranking/Value/RankPoint_Thousand ").GetComponent<UISprite>();
            m_spPtTenThousand = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Events_Point/Value/RankPoint_TenThousand ").GetComponent<UISprite>();

            // Hides leading digits until the count reaches them.
            SetPointSpriteComponentFalseEnable();
        }

        // リマッチ用スプライト取得＆表示
        private void SetPointSpriteComponent_Rematch()
        {
            UnityEngine.GameObject root = CBattleResultManager.Instance.ResultRootObj;
            m_spPtOne = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Events_Point/Value/RankPoint_One").GetComponent<UISprite>();
            m_spPtTen = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Events_Point/Value/RankPoint_Ten").GetComponent<UISprite>();
            m_spPtHundred = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Events_Point/Value/RankPoint_Hundred").GetComponent<UISprite>();
            m_spPtThousand = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Events_Point/Value/RankPoint_Thousand ").GetComponent<UISprite>();
            m_spPtTenThousand = root.transform.FindChild("EventPersonal/Rematch/Total_Point/Events_Point/Value/RankPoint_TenThousand ").GetComponent<UISprite>();

            SetPointSpriteComponentFalseEnable();
        }

        // スプライト表示用Enableパラメータは1桁目以外はfalse
        private void SetPointSpriteComponentFalseEnable()
        {
            // The ones digit stays visible, so a zero value shows as a single "00" sprite with no
            // leading zeros.
            m_spPtOne.enabled = true;
            m_spPtTen.enabled = false;
            m_spPtHundred.enabled = false;
            m_spPtThousand.enabled = false;
            m_spPtTenThousand.enabled = false;
        }

        // 上位表示モードの設定
        private void SetBestPointLabel(bool isBest3)
        {
            // Rebinds labels 1 to 3 to the visible container, so the label fields and the shown
            // ranks match.
            if (isBest3)
            {
                m_isBest3PointMode = true;
                m_goBest3Point.SetActive(true);
                m_goBest5Point.SetActive(false);
                m_lBestPt1 = m_goBest3Point.transform.FindChild("Rank1/Point").GetComponent<UILabel>();
                m_lBestPt2 = m_goBest3Point.transform.FindChild("Rank2/Point").GetComponent<UILabel>();
                m_lBestPt3 = m_goBest3Point.transform.FindChild("Rank3/Point").GetComponent<UILabel>();
            }
            else
            {
                m_isBest3PointMode = false;
                m_goBest3Point.SetActive(false);
                m_goBest5Point.SetActive(true);
                m_lBestPt1 = m_goBest5Point.transform.FindChild("Rank1/Point").GetComponent<UILabel>();
                m_lBestPt2 = m_goBest5Point.transform.FindChild("Rank2/Point").GetComponent<UILabel>();
                m_lBestPt3 = m_goBest5Point.transform.FindChild("Rank3/Point").GetComponent<UILabel>();
            }
        }

        // 初期化
        public void ResetPersonalResultView()
        {
            // Shows the personal root and hides the three result labels until the animation
            // reveals them. Also rebinds the digits to the personal view showing 0, clears every
            // new-record highlight and hides the rematch root. Called from Awake and again at the
            // start of StartAnimation.
            m_goEventEvaluationRoot.SetActive(true);
            m_lWinLose.gameObject.SetActive(false);
            m_lPlayerRank.gameObject.SetActive(false);
            m_lTotalBattlePt.gameObject.SetActive(false);
            SetPointSpriteComponent_Personal();
            // D2 pads the digit to two places, so digit 0 gives "RANK_POINT_00" and digit 7 gives
            // "RANK_POINT_07".
            m_spPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", 0);

            m_goNewRecordParticle.SetActive(false);
            m_goNewRecordPtFrame.gameObject.SetActive(false);
            m_goNewRecordTotalPtFrame.gameObject.SetActive(false);

            m_spEvaluationIconFrame.gameObject.SetActive(false);
            m_goEventRematchRoot.SetActive(false);
            m_goSkipButton.SetActive(true);

            m_EndAnimation = false;
        }

        // パーソナル表示：初期化
        // 取得自分とBattlePointの表示
        public void SetEventPersonalResultData(bool isWin, bool isPerfect, int battlePt, int getEventPt, int lastBestPoint1, int lastBestPoint2,
            int lastBestPoint3, int lastBestPoint4, int lastBestPoint5)
        {
            // isPerfect is read only when isWin is true.
            if (isWin)
            {
                m_lWinLose.text = isPerfect ? "Perfect" : "Victory";
            }
            else
            {
                m_lWinLose.text = "Defeat";
            }

            // The rank comes from the manager, not from a parameter.
            m_lPlayerRank.text = CBattleResultManager.Instance.m_PlayerRank.ToString();
            m_lTotalBattlePt.text = battlePt.ToString();
            m_GetEventPoint = getEventPt;
            m_LastBestPt1 = lastBestPoint1;
            m_LastBestPt2 = lastBestPoint2;
            m_LastBestPt3 = lastBestPoint3;
            // A negative fourth best selects three-best mode. The fourth and fifth entries are
            // then stored as 0 and lastBestPoint5 is ignored; for example, (-1, 9) stores 0 and 0.
            if (lastBestPoint4 < 0)
            {
                SetBestPointLabel(true);
                m_LastBestPt4 = 0;
                m_LastBestPt5 = 0;
            }
            else
            {
                SetBestPointLabel(false);
                m_LastBestPt4 = lastBestPoint4;
                m_LastBestPt5 = lastBestPoint5;
            }
            // Started by name so that PushSkipButton can stop it with StopCoroutine(string).
            StartCoroutine("StartAnimation");
        }

        // パーソナルからリマッチに遷移
        public void ExitPersonalResultSection()
        {
            // Swaps the personal root for the rematch root, then fills the rematch view.
            m_goSkipButton.SetActive(false);
            m_goEventEvaluationRoot.SetActive(false);
            m_goEventRematchRoot.SetActive(true);
            StartEventResultRematch();
        }

        // SkipButton押下
        public bool PushSkipButton()
        {
            // While the animation is running, the skip stops both coroutines, forces every element
            // into its final state, marks the animation ended and returns false. Once the
            // animation has ended, the method only returns true.
            if (!m_EndAnimation)
            {
                // Both coroutines were started by name, so the string overload can stop them.
                // StartAnimation started PlayEventPtAnimation from inside itself.
                StopCoroutine("StartAnimation");
                StopCoroutine("PlayEventPtAnimation");
                m_lWinLose.gameObject.SetActive(true);
                // Each tweener is set to its end factor and disabled so it stops animating. The
                // label's alpha and scale are then set to their final values directly.
                var wl = m_lWinLose.transform.GetComponentsInChildren<UITweener>();
                foreach (var e in wl)
                {
                    e.tweenFactor = 1f;
                    e.enabled = false;
                }
                m_lWinLose.alpha = 1f;
                m_lWinLose.transform.localScale = UnityEngine.Vector3.one;

                m_lPlayerRank.gameObject.SetActive(true);
                var pr = m_lPlayerRank.transform.GetComponentsInChildren<UITweener>();
                foreach (var e in pr)
                {
                    e.tweenFactor = 1f;
                    e.enabled = false;
                }
                m_lPlayerRank.alpha = 1f;
                m_lPlayerRank.transform.localScale = UnityEngine.Vector3.one;

                m_lTotalBattlePt.gameObject.SetActive(true);
                var bp = m_lTotalBattlePt.transform.GetComponentsInChildren<UITweener>();
                foreach (var e in bp)
                {
                    e.tweenFactor = 1f;
                    e.enabled = false;
                }
                m_lTotalBattlePt.alpha = 1f;
                m_lTotalBattlePt.transform.localScale = UnityEngine.Vector3.one;

                // Splits the absolute gained points into digits. For example, 1234 gives one=4,
                // ten=3, hun=2, tho=1. The sign is dropped, and values above 9999 show only their
                // lowest four digits.
                var one = UnityEngine.Mathf.Abs(m_GetEventPoint) % 10;
                var ten = (UnityEngine.Mathf.Abs(m_GetEventPoint) / 10) % 10;
                var hun = (UnityEngine.Mathf.Abs(m_GetEventPoint) / 100) % 10;
                var tho = (UnityEngine.Mathf.Abs(m_GetEventPoint) / 1000) % 10;
                m_spPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", one);
                m_spPtTen.spriteName = string.Format("RANK_POINT_{0:D2}", ten);
                m_spPtHundred.spriteName = string.Format("RANK_POINT_{0:D2}", hun);
                m_spPtThousand.spriteName = string.Format("RANK_POINT_{0:D2}", tho);
                // Enables the highest nonzero digit and every digit below it, so inner zeros still
                // show. For example, 305 gives hun=3, which enables the ten and hundred sprites,
                // and the display reads 305.
                if (tho >= 1)
                {
                    m_spPtTen.enabled = m_spPtHundred.enabled = m_spPtThousand.enabled = true;
                }
                else if (hun >= 1)
                {
                    m_spPtTen.enabled = m_spPtHundred.enabled = true;
                }
                else if (ten >= 1)
                {
                    m_spPtTen.enabled = true;
                }
                m_EndAnimation = true;
                // False tells the caller the press was used up by skipping the animation.
                return false;
            }
            else
            {
                return true;
            }
        }

        // パーソナルアニメーション開始
        private IEnumerator StartAnimation()
        {
            // Resetting first means a repeated call starts again from hidden labels and a zero.
            ResetPersonalResultView();

            // Timing: the win or loss label appears after 1 s, the rank 0.5 s later, the battle
            // points 0.7 s after that, and the count-up starts 1.2 s later, 3.4 s in total. Each
            // label gets the same sound effect.
            yield return new UnityEngine.WaitForSeconds(1.0f);
            m_lWinLose.gameObject.SetActive(true);
            CSoundMan.Play("SE_b_0071");

            yield return new UnityEngine.WaitForSeconds(0.5f);
            m_lPlayerRank.gameObject.SetActive(true);

            yield return new UnityEngine.WaitForSeconds(0.2f);
            CSoundMan.Play("SE_b_0071");

            yield return new UnityEngine.WaitForSeconds(0.5f);
            m_lTotalBattlePt.gameObject.SetActive(true);

            yield return new UnityEngine.WaitForSeconds(0.2f);
            CSoundMan.Play("SE_b_0071");

            yield return new UnityEngine.WaitForSeconds(1.0f);
            m_spPtOne.enabled = true;

            // Waits for the count-up to finish before marking the animation ended. It is started
            // by name so that the skip can stop it.
            yield return StartCoroutine("PlayEventPtAnimation", m_GetEventPoint);

            m_EndAnimation = true;
        }

        // EventPt専用アニメーション
        private IEnumerator PlayEventPtAnimation(int getPoint)
        {
            // Each tick adds |getPoint|/60, so the count reaches the target in about 60
            // WaitForFixedUpdate ticks. For example, 150 points adds 2.5 per tick.
            var frameUpPoint = UnityEngine.Mathf.Abs(getPoint) / (60 * 1.0f);
            var nowPoint = 0.0f;
            var targetPoint = UnityEngine.Mathf.Abs(getPoint);
            if (getPoint != 0)
            {
                while (nowPoint < targetPoint)
                {
                    // The tick sound plays only when the integer part changes. At 2.5 per tick it
                    // plays on every tick; at 0.5 per tick (30 points) it plays on every other
                    // tick.
                    if ((int)nowPoint != (int)(nowPoint + frameUpPoint))
                    {
                        CSoundMan.Play("SE_b_0073");
                    }
                    nowPoint += frameUpPoint;
                    var one = UnityEngine.Mathf.Abs((int)nowPoint) % 10;
                    var ten = (UnityEngine.Mathf.Abs((int)nowPoint) / 10) % 10;
                    var hun = (UnityEngine.Mathf.Abs((int)nowPoint) / 100) % 10;
                    var tho = (UnityEngine.Mathf.Abs((int)nowPoint) / 1000) % 10;
                    m_spPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", one);
                    m_spPtTen.spriteName = string.Format("RANK_POINT_{0:D2}", ten);
                    m_spPtHundred.spriteName = string.Format("RANK_POINT_{0:D2}", hun);
                    m_spPtThousand.spriteName = string.Format("RANK_POINT_{0:D2}", tho);
                    // Digits are only ever switched on here, so once a leading digit is reached it
                    // stays visible.
                    if (ten >= 1 && !m_spPtTen.enabled) { m_spPtTen.enabled = true; }
                    if (hun >= 1 && !m_spPtHundred.enabled) { m_spPtHundred.enabled = true; }
                    if (tho >= 1 && !m_spPtThousand.enabled) { m_spPtThousand.enabled = true; }
                    yield return new UnityEngine.WaitForFixedUpdate();
                }

                // Writes the exact target's digits after the loop, so the display ends on
                // targetPoint whatever the last float step showed.
                var one_ = UnityEngine.Mathf.Abs(targetPoint) % 10;
                var ten_ = (UnityEngine.Mathf.Abs(targetPoint) / 10) % 10;
                var hun_ = (UnityEngine.Mathf.Abs(targetPoint) / 100) % 10;
                var tho_ = (UnityEngine.Mathf.Abs(targetPoint) / 1000) % 10;
                m_spPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", one_);
                m_spPtTen.spriteName = string.Format("RANK_POINT_{0:D2}", ten_);
                m_spPtHundred.spriteName = string.Format("RANK_POINT_{0:D2}", hun_);
                m_spPtThousand.spriteName = string.Format("RANK_POINT_{0:D2}", tho_);
            }
            else
            {
                // With zero points there is no count, and the ones digit shows 00.
                m_spPtOne.spriteName = "RANK_POINT_00";
            }
            // The finishing sound plays in both branches.
            CSoundMan.Play("SE_b_0072");
        }

        // リマッチ開始
        private void StartEventResultRematch()
        {
            // Must run first because it sets m_EventPtTotal, which is drawn below.
            NewRecordCheck();

            // Rebinds the digits to the rematch view's sprites and hides all but the ones digit.
            SetPointSpriteComponent_Rematch();
            var one = UnityEngine.Mathf.Abs(m_EventPtTotal) % 10;
            var ten = (UnityEngine.Mathf.Abs(m_EventPtTotal) / 10) % 10;
            var hun = (UnityEngine.Mathf.Abs(m_EventPtTotal) / 100) % 10;
            var tho = (UnityEngine.Mathf.Abs(m_EventPtTotal) / 1000) % 10;
            // Five digits are used here. For example, 12345 gives too=1 and one=5; totals above
            // 99999 show only their lowest five digits.
            var too = (UnityEngine.Mathf.Abs(m_EventPtTotal) / 10000) % 10;
            m_spPtOne.spriteName = string.Format("RANK_POINT_{0:D2}", one);
            m_spPtTen.spriteName = string.Format("RANK_POINT_{0:D2}", ten);
            m_spPtHundred.spriteName = string.Format("RANK_POINT_{0:D2}", hun);
            m_spPtThousand.spriteName = string.Format("RANK_POINT_{0:D2}", tho);
            m_spPtTenThousand.spriteName = string.Format("RANK_POINT_{0:D2}", too);
            // Same cascade as the skip path, extended to the ten-thousands sprite.
            if (too >= 1)
            {
                m_spPtTen.enabled = m_spPtHundred.enabled = m_spPtThousand.enabled = m_spPtTenThousand.enabled = true;
            }
            else if (tho >= 1)
            {
                m_spPtTen.enabled = m_spPtHundred.enabled = m_spPtThousand.enabled = true;
            }
            else if (hun >= 1)
            {
                m_spPtTen.enabled = m_spPtHundred.enabled = true;
            }
            else if (ten >= 1)
            {
                m_spPtTen.enabled = true;
            }
        }

        /// <summary>
        /// Merges the gained points into a local copy of the best list, which is read as
        /// descending. Lower entries shift down and the last one drops. The rank the score lands on
        /// is highlighted, and then the labels, the total, the new-record effects and the
        /// evaluation icon are updated. Comparisons are strict, so a score equal to an existing
        /// entry is not inserted.
        /// </summary>
        private void NewRecordCheck()
        {
            var bestPoint1 = m_LastBestPt1;
            var bestPoint2 = m_LastBestPt2;
            var bestPoint3 = m_LastBestPt3;
            var bestPoint4 = m_LastBestPt4;
            var bestPoint5 = m_LastBestPt5;

            // Clears all highlights before deciding which ones to show.
            m_goNewRecordPtFrame.SetActive(false);
            m_goNewRecordParticle.SetActive(false);
            m_goNewRecordTotalPtFrame.SetActive(false);
            m_spEvaluationIconFrame.gameObject.SetActive(false);

            var events = m_isBest3PointMode ? m_goBest3Point : m_goBest5Point;

            // Example: bests 50,40,30,20,10 with a gain of 35 become 50,40,35,30,20, and the Rank3
            // frame is shown.
            if (m_GetEventPoint > bestPoint1)
            {
                bestPoint5 = bestPoint4;
                bestPoint4 = bestPoint3;
                bestPoint3 = bestPoint2;
                bestPoint2 = bestPoint1;
                bestPoint1 = m_GetEventPoint;
                // Re-points the frame field to the frame of the rank reached, so later resets hide
                // that frame.
                m_goNewRecordPtFrame = events.transform.FindChild("Rank1/HighScoresFrame").gameObject;
                m_goNewRecordPtFrame.SetActive(true);
            }
            else if (m_GetEventPoint > bestPoint2)
            {
                bestPoint5 = bestPoint4;
                bestPoint4 = bestPoint3;
                bestPoint3 = bestPoint2;
                bestPoint2 = m_GetEventPoint;
                m_goNewRecordPtFrame = events.transform.FindChild("Rank2/HighScoresFrame").gameObject;
                m_goNewRecordPtFrame.SetActive(true);
            }
            else if (m_GetEventPoint > bestPoint3)
            {
                bestPoint5 = bestPoint4;
                bestPoint4 = bestPoint3;
                bestPoint3 = m_GetEventPoint;
                m_goNewRecordPtFrame = events.transform.FindChild("Rank3/HighScoresFrame").gameObject;
                m_goNewRecordPtFrame.SetActive(true);
            }
            else if (!m_isBest3PointMode && m_GetEventPoint > bestPoint4)
            {
                bestPoint5 = bestPoint4;
                bestPoint4 = m_GetEventPoint;
                m_goNewRecordPtFrame = events.transform.FindChild("Rank4/HighScoresFrame").gameObject;
                m_goNewRecordPtFrame.SetActive(true);
            }
            else if (!m_isBest3PointMode && m_GetEventPoint > bestPoint5)
            {
                bestPoint5 = m_GetEventPoint;
                m_goNewRecordPtFrame = events.transform.FindChild("Rank5/HighScoresFrame").gameObject;
                m_goNewRecordPtFrame.SetActive(true);
            }

            // In three-best mode, entries pushed down to fourth or fifth are discarded, so both
            // totals count three entries only.
            if (m_isBest3PointMode) { m_LastBestPt4 = 0; m_LastBestPt5 = 0; bestPoint4 = 0; bestPoint5 = 0; }

            m_lBestPt1.text = bestPoint1.ToString();
            m_lBestPt2.text = bestPoint2.ToString();
            m_lBestPt3.text = bestPoint3.ToString();
            // Labels 4 and 5 belong to Best5, which is hidden in three-best mode.
            m_lBestPt4.text = bestPoint4.ToString();
            m_lBestPt5.text = bestPoint5.ToString();

            // With the example above, before is 150 and after is 175. The total rises only when
            // the gain was inserted into the list.
            var beforeTotalPt = m_LastBestPt1 + m_LastBestPt2 + m_LastBestPt3 + m_LastBestPt4 + m_LastBestPt5;
            var afterTotalPt = bestPoint1 + bestPoint2 + bestPoint3 + bestPoint4 + bestPoint5;

            m_EventPtTotal = afterTotalPt;

            if (afterTotalPt > beforeTotalPt)
            {
                m_goNewRecordParticle.SetActive(true);
                m_goNewRecordTotalPtFrame.SetActive(true);
            }

            // Both ranks come from PointCalculator.CalcEventRank, which is applied to the old and
            // the new totals.
            int befEvaluation = PointCalculator.CalcEventRank(beforeTotalPt);
            int nowEvaluation = PointCalculator.CalcEventRank(afterTotalPt);

            string eventSpriteName = string.Empty;
            // Ranks 5 down to 2 map to the S, A, B and C sprites. Any other rank leaves the sprite
            // name empty.
            switch (nowEvaluation)
            {
                case 5:
                    eventSpriteName = "Evaluation_S";
                    break;
                case 4:
                    eventSpriteName = "Evaluation_A";
                    break;
                case 3:
                    eventSpriteName = "Evaluation_B";
                    break;
                case 2:
                    eventSpriteName = "Evaluation_C";
                    break;
            }
            m_spEvaluationIcon.spriteName = eventSpriteName;

            // The highlighted frame is shown when the rank went up, or when there was no previous
            // total, and it uses the same sprite as the icon.
            if (nowEvaluation > befEvaluation || beforeTotalPt == 0)
            {
                m_spEvaluationIconFrame.gameObject.SetActive(true);
                m_spEvaluationIconFrame.spriteName = eventSpriteName;
            }
        }
    }
}
