/*
 * Plays the unit-making presentation and runs the disassembly and growth screens of the craft
 * menu. coMakeUnitPerformance drives the presentation: a sound cue, tweens and particles, an
 * optional EX potential stage and a voice. It steps its helper coroutines by calling MoveNext and
 * yielding null once a frame, so each value an inner coroutine yields is not handed to Unity. The
 * first stage can be skipped once by a tap, through a fade. A tap during the EX stage triggers a
 * full skip. The three playback handles m_cPlaybackPerform, m_cPlaybackPerform2 and
 * m_cPlaybackPerform3 are shared so the skip paths can stop them. Disassembly sends the selected
 * unit IDs to the server, waits for the reply, then fades and destroys the units and updates
 * material counts, all keyed off CCraftUnit.s_dicSelect and m_eCraftState.
 */
using Ord.Client.Common;
using Ord.Client.Render;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Sound;
using Ord.Common;
using Ord.Common.Enum;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Menu
{
    public partial class CCraft : MonoBehaviour
    {
        /// <summary>
        ///ユニットの製造演出
        /// </summary>
        /// <param name="canSkipTime"></param>
        /// <returns></returns>
        IEnumerator coMakeUnitPerformance(float canSkipTime, string voiceName)
        {
            // スキップされなかったら演出再生
            CSoundMan.SetStartTime(MAKE_UNIT_PERFORMACE_SE_NAME,0);                       //演出開始前に時間をリセット
            // The cue is reset to time 0 first, so a replay starts from the beginning rather than
            // from any skip offset set by coInitFirstSkipMakeUnitPerformance.
            m_cPlaybackPerform = CSoundMan.Play(MAKE_UNIT_PERFORMACE_SE_NAME);          //演出開始

            // Visuals start only once the playback has left the Prep status, so tweens and
            // particles begin in step with the sound.
            while( m_cPlaybackPerform.GetStatus() == CriAtomExPlayback.Status.Prep)      //徴収完了まで待つ
            {
                yield return null;
            }

            // 初期演出開始
            InitAndStartMakeUnitTween(m_aryTweenerPerformance, m_aryDurationPerformance, m_aryDelayPerformance);

            // ユニット製造演出のパーティクル開始
            InitAndStartMakeUnitParticle(m_oCraftPerformance.GetComponentsInChildren<ParticleSystem>(true), m_aryCreatePerformanceParticleDelay);

            // 強化後ポテンシャルの非表示
            m_oCraftPotencial.SetActive(false);
            // 演出エフェクトの表示
            m_oPerformanceEffect.SetActive(true);
            // ユニット生成後の表示
            m_oCraftPerformance.SetActive(true);

            // この演出中に上キーを押した時にスキップする場合は加算していく
            float canFirstSkipCnt = canSkipTime;

            // With skip time 0, this is the largest delay plus duration over all presentation
            // tweens. Example: tweens of (delay 0.5, duration 2) and (delay 1, duration 1.2) give
            // 2.5 seconds.
            float waitCnt = GetTweenPerformanceWaitTime(m_aryTweenerPerformance, m_aryDelayPerformance, 0);
            CLogMan.Log($"WaitCount:{waitCnt}");
            while (0 < waitCnt)
            {
                // Both counters fall by the frame time. A tap skips only while canFirstSkipCnt is
                // still positive, that is, within canSkipTime seconds of the start.
                canFirstSkipCnt -= Time.deltaTime;
                waitCnt -= Time.deltaTime;
                if (CInputMan.Instance.IsJustPush(0))
                {
                    // 演出スキップ可能時間内であればスキップ
                    if (0 < canFirstSkipCnt)
                    {
                        CLogMan.Log($"初期演出スキップ");
                        // 演出終了時の表示変更などのために待つ
                        var coInitFirstSkipMakeUnitPerf = coInitFirstSkipMakeUnitPerformance();
                        // The fade-out, restart and fade-in run to completion before the countdown
                        // resumes.
                        while (coInitFirstSkipMakeUnitPerf.MoveNext())
                        {
                            yield return null;
                        }

                        // 計算にスキップされた時間を入れてもう一回取る
                        waitCnt = GetTweenPerformanceWaitTime(m_aryTweenerPerformance, m_aryDelayPerformance, m_fMakeUnitPerformanceSkipTime);
                        // 二回目のスキップを行えないようにマイナスにして判定する
                        canFirstSkipCnt = -1;
                    }
                    
                }
                // The loop yields once a frame, so the tap is checked on every frame.
                yield return null;
            }

            CLogMan.Log($"初期演出終了");

            // Without an EX potential the end flag is set before the voice plays. The call below
            // at the end is harmless, because OnEndMakeUnitPerformance returns early once the flag
            // is set.
            if (!m_bExPotential)
            {
                OnEndMakeUnitPerformance();
            }

            // ボイスの再生
            if (voiceName != string.Empty)
            {
                var coPlayVoice = coPlayMakeUnitPerformanceVoice(voiceName);
                while (coPlayVoice.MoveNext())
                {
                    yield return null;
                }
            }

            // The EX stage runs after the voice has finished or been skipped.
            if (m_bExPotential)
            {
                bool isSkip = false;
                // exポテンシャルの演出間スキップでアクションを指定
                var coPlayEx = coPlayMakeUnitExPerformance(() =>
                {
                    isSkip = true;
                });

                while (coPlayEx.MoveNext())
                {
                    yield return null;
                }

                // 全演出スキップ
                if (isSkip)
                {
                    var coSkipMakeUnitPerf = coSkipMakeUnitPerformanceAll();
                    while (coSkipMakeUnitPerf.MoveNext())
                    {
                        yield return null;
                    }
                }
            }

            // This is reached on every path, with or without an EX potential or a skip.
            OnEndMakeUnitPerformance();
            
            CLogMan.Log($"演出終了");
        }

        /// <summary>
        /// パーティクルの初期化から開始
        /// </summary>
        /// <param name="particle"></param>
        /// <param name="delayAry"></param>
        private static void InitAndStartMakeUnitParticle(ParticleSystem[] Particle, float[] delayAry)
        {
            // delayAry is indexed in parallel with Particle, so it needs at least as many entries
            // as there are particle systems.
            for (int i = 0; i < Particle.Length; i++)
            {
                // 初期状態では表示がOFFなので存在チェック　不要なはず
                ParticleSystem.EmissionModule psem = Particle[i].emission;
                // Emission is turned back on because the skip paths disable it.
                psem.enabled = true;
                Particle[i].startDelay = delayAry[i];
                Particle[i].Play();
            }
        }
        /// <summary>
        /// Tween演出を設定して開始
        /// </summary>
        /// <param name="TweenAry"></param>
        /// <param name="durationAry"></param>
        /// <param name="delayAry"></param>
        private static void InitAndStartMakeUnitTween(UITweener[] TweenAry, float[] durationAry, float[] delayAry)
        {
            // durationAry and delayAry are parallel to TweenAry. Each tween is reset before
            // PlayForward so a replay starts from its first frame.
            for (int i = 0; i < TweenAry.Length; i++)
            {
                TweenAry[i].duration = durationAry[i];
                TweenAry[i].delay = delayAry[i];
                TweenAry[i].ResetToBeginning();
                TweenAry[i].PlayForward();
            }
        }

        /// <summary>
        /// 演出のすべてをスキップ
        /// </summary>
        /// <returns></returns>
        IEnumerator coSkipMakeUnitPerformanceAll()
        {
            // Stops all three cues, fades out, puts the visuals into their end state while the
            // screen is dark, then fades back in.
            CLogMan.Log("全演出スキップ開始");

            // SoundStop
            CSoundMan.Stop(m_cPlaybackPerform, false);
            CSoundMan.Stop(m_cPlaybackPerform2, false);
            CSoundMan.Stop(m_cPlaybackPerform3, false);

            // フェードアウト
            CFadeManager.FadeOut(MAKE_UNIT_FADE_TIME);
            // フェード待ち
            var coTimeCnt = coTimeCount(MAKE_UNIT_FADE_TIME);
            while (coTimeCnt.MoveNext())
            {
                yield return null;
            }

            // The upgraded potential display is shown before the fade-in, so it is already visible
            // when the screen returns.
            if (m_bExPotential)
            {
                // EXポテ強化反映
                m_oCraftPotencial.SetActive(true);
            }

            //画面が見えないうちにパーティクル、Tweenのクリア
            var forceEndParticleAndTween = ForceEndMakeUnitParticleAndTween();
            while (forceEndParticleAndTween.MoveNext())
            {
                yield return null;
            }

            // フェードイン
            CFadeManager.FadeIn(MAKE_UNIT_FADE_TIME);
            // フェード待ち
            coTimeCnt = coTimeCount(MAKE_UNIT_FADE_TIME);
            while (coTimeCnt.MoveNext())
            {
                yield return null;
            }

            CLogMan.Log("全演出スキップ終了");
        }
        /// <summary>
        /// パーティクルとTweenを強制クリア
        /// </summary>
        /// <returns></returns>
        IEnumerator ForceEndMakeUnitParticleAndTween()
        {
            // パーティクルとTweenの強制クリア
            ForceEndMakeUnitPerformanceParticle(m_oCraftPerformance.GetComponentsInChildren<ParticleSystem>(true));
            // The tweens are forced to their end with zero duration. The wait lets them apply
            // their end values before the real timings are restored below.
            ForceEndMakeUnitPerformanceTween(m_aryTweenerPerformance);
            yield return new WaitForSeconds(0.1f);

            // Durationの再調整
            for (int i = 0; i < m_aryTweenerPerformance.Length; i++)
            {
                // ForceEndMakeUnitPerformanceTween overwrote duration and delay. They are restored
                // from the stored arrays so the next presentation plays at normal speed.
                m_aryTweenerPerformance[i].duration = m_aryDurationPerformance[i];
                m_aryTweenerPerformance[i].delay = m_aryDelayPerformance[i];
            }

            m_oPerformanceEffect.SetActive(false);  // 演出エフェクトの非表示
        }
        /// <summary>
        /// 生成演出のパーティクルを強制的に停止
        /// </summary>
        /// <param name="particleAry"></param>
        private static void ForceEndMakeUnitPerformanceParticle(ParticleSystem[] particleAry)
        {
            // Particles are stopped and cleared whether they are playing or not. Disabling
            // emission keeps them from emitting again until InitAndStartMakeUnitParticle turns it
            // back on.
            for (int i = 0; i < particleAry.Length; i++)
            {
                // 演出中かに関わらずクリア
                ParticleSystem.EmissionModule psem = particleAry[i].emission;
                psem.enabled = false;
                particleAry[i].Stop();
                particleAry[i].Clear();
            }
        }
        /// <summary>
        /// 生成演出のTweenを強制的に停止
        /// </summary>
        /// <param name="tweenAry"></param>
        private static void ForceEndMakeUnitPerformanceTween(UITweener[] tweenAry)
        {
            // A zero duration with the delay cut to 0 or 0.001 makes each tween run to its end
            // value almost at once. The tween state keeps whether it had a delay at all.
            for (int i = 0; i < tweenAry.Length; i++)
            {
                // ボーダーが発生しないように超小さな値を入れる
                if (0 < tweenAry[i].delay)
                {
                    tweenAry[i].delay = 0.001f;
                }
                else
                {
                    tweenAry[i].delay = 0;
                }
                // The caller restores the real durations afterwards.
                tweenAry[i].duration = 0;
                tweenAry[i].ResetToBeginning();
                tweenAry[i].PlayForward();
            }
        }

        /// <summary>
        /// ユニット製造演出中のボイス再生
        /// </summary>
        /// <param name="voiceName"></param>
        /// <returns></returns>
        IEnumerator coPlayMakeUnitPerformanceVoice(string voiceName)
        {
            if (voiceName != string.Empty)
            {
                // The handle is stored in a field so coSkipMakeUnitPerformanceAll can stop the
                // voice too.
                m_cPlaybackPerform3 = CSoundMan.Play(voiceName);    // 同期ボイスの再生
                CLogMan.Log("ボイス再生開始");
                // This waits until the cue is removed. Stopping it on a tap lets the status reach
                // Removed, which ends the loop.
                while (m_cPlaybackPerform3.GetStatus() != CriAtomExPlayback.Status.Removed)
                {             // ボイス再生終了まで待つ
                    //FastChallengeUp
                    if (CInputMan.Instance.IsJustPush(0))
                    {
                        CLogMan.Log("ボイス再生スキップ");
                        // Stopping is not immediate. The loop keeps yielding until the status
                        // reports Removed.
                        CSoundMan.Stop(m_cPlaybackPerform3, false);
                    }
                    yield return null;
                }
                CLogMan.Log("ボイス再生終了");
            }
        }

        /// <summary>
        /// ユニット製造のExポテ再生演出
        /// </summary>
        /// <param name="skipAct">そのまま放置で演出が終わった場合はnull　その前にスキップされたら不要な演出をスキップする処理を入れる</param>
        /// <returns></returns>
        IEnumerator coPlayMakeUnitExPerformance(Action skipAct)
        {
            // Waits a fixed pause, starts the potential tweens, particles and sound, then waits
            // for the longest potential tween. A tap during that wait calls skipAct and stops the
            // coroutine at once.
            CLogMan.Log("EX再生開始");

            // 最初は間を開けてから
            float waitCnt = MAKE_UNIT_EX_PRE_WAIT_TIME;
            // The pause before the EX stage cannot be skipped; taps are not checked here.
            while (0 < waitCnt)
            {
                waitCnt -= Time.deltaTime;
                yield return null;
            }

            // Particle systems and tweens are both collected including inactive ones.
            ParticleSystem[] particleAry = m_oCraftPotencial.GetComponentsInChildren<ParticleSystem>(true);
            UITweener[] tweenAry = m_oCraftPotencial.GetComponentsInChildren<UITweener>(true);

            // The ref argument stores the new playback in m_cPlaybackPerform2, so the skip paths
            // can stop the EX sound.
            PlayExPotentialPerformance(m_oCraftPotencial, tweenAry, particleAry, ref m_cPlaybackPerform2);

            // The wait is the largest delay plus duration among the potential tweens, read from
            // their current values.
            waitCnt = GetTweenPerfomanceWaitTime(m_oCraftPotencial.GetComponentsInChildren<UITweener>(true));
            while (0 < waitCnt)
            {
                waitCnt -= Time.deltaTime;

                // 演出途中でのスキップ
                if (CInputMan.Instance.IsJustPush(0))
                {
                    CLogMan.Log("Skip EX");
                    // skipAct is called without a null check, so callers need to pass an action.
                    skipAct();
                    yield break;
                }

                yield return null;
            }

            CLogMan.Log("EX終了");
        }
        /// <summary>
        /// 強化したExポテの演出を再生
        /// </summary>
        /// <param name="potentialRoot"></param>
        /// <param name="tweenAry"></param>
        /// <param name="particleAry"></param>
        /// <param name="cPlayerbackPerform2"></param>
        private static void PlayExPotentialPerformance(GameObject potentialRoot, UITweener[] tweenAry, ParticleSystem[] particleAry, ref CriAtomExPlayback cPlayerbackPerform2)
        {
            // 強化後の表記のポテンシャルエフェクトを見えるようにする
            potentialRoot.SetActive(true);

            // Each potential tween restarts from its first frame.
            for (int i = 0; i < tweenAry.Length; i++)
            {
                tweenAry[i].ResetToBeginning();
                tweenAry[i].PlayForward();
            }
            // Only emission is enabled here; the particle systems are not told to Play, and start
            // when their object becomes active.
            for (int i = 0; i < particleAry.Length; i++)
            {
                ParticleSystem.EmissionModule em = particleAry[i].emission;
                em.enabled = true;
            }

            // The start time is reset so the EX sound always plays from its beginning.
            CSoundMan.SetStartTime(MAKE_UNIT_EXPOTENTIAL_SE_NAME, 0);                     //演出開始前に時間をリセット
            cPlayerbackPerform2 = CSoundMan.Play(MAKE_UNIT_EXPOTENTIAL_SE_NAME);        //演出開始
        }

        /// <summary>
        /// ユニット生成演出の初期演出をスキップした時
        /// </summary>
        /// <returns></returns>
        IEnumerator coInitFirstSkipMakeUnitPerformance()
        {
            // フェードアウト
            CFadeManager.FadeOut(MAKE_UNIT_FADE_TIME);
            // フェード待ち
            var coTimeCnt = coTimeCount(MAKE_UNIT_FADE_TIME);
            // The screen is fully dark before anything is stopped or hidden, so the switch is not
            // seen.
            while (coTimeCnt.MoveNext())
            {
                yield return null;
            }

            // Soundを止める
            CSoundMan.Stop(m_cPlaybackPerform, false);
            // The voice handle m_cPlaybackPerform3 is not stopped here, because the voice has not
            // started yet at this stage.
            CSoundMan.Stop(m_cPlaybackPerform2, false);

            // スキップ前の演出を非表示にする
            ParticleSystem[] Particle = m_oCraftPerformance.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < Particle.Length; i++)
            {
                ParticleSystem.EmissionModule em = Particle[i].emission;
                em.enabled = false;
            }

            // One frame passes after emission is disabled, before the effect object is hidden.
            yield return 0;

            m_oPerformanceEffect.SetActive(false);  // 演出エフェクトの非表示

            // The potential tweens are collected only so they can be left out of the restart
            // below.
            UITweener[] tweenAry = m_oCraftPotencial.GetComponentsInChildren<UITweener>(true);       // 新ポテンシャルのTweenを除外

            // スキップ時に演出を始める際のパラメータを再設定する
            SetCreatePerformanceParamWhenSkip(tweenAry);

            // 声なしで再生
            CSoundMan.SetStartTime(MAKE_UNIT_PERFORMACE_SE_NAME, (long)(m_fMakeUnitPerformanceSkipTime * 1000));
            // SetStartTime takes milliseconds, so a skip time of 2.5 seconds becomes 2500 and the
            // cue resumes from that point.
            m_cPlaybackPerform = CSoundMan.Play(MAKE_UNIT_PERFORMACE_SE_NAME);

            // フェードイン
            CFadeManager.FadeIn(MAKE_UNIT_FADE_TIME);
            // フェード待ち
            coTimeCnt = coTimeCount(MAKE_UNIT_FADE_TIME);
            while (coTimeCnt.MoveNext())
            {
                yield return null;
            }
        }
        /// <summary>
        /// 演出中にスキップした時のパラメータ再設定
        /// </summary>
        /// <param name="exPoteTweener"></param>
        private void SetCreatePerformanceParamWhenSkip(UITweener[] exPoteTweener)
        {
            // A HashSet gives a constant-time lookup for each presentation tween in the exclusion
            // test.
            HashSet<UITweener> exPoteHash = new HashSet<UITweener>(exPoteTweener);

            // TweenはTime.timeScaleの影響を受けないので理論上は演出スキップタイムが速いほどDelay値はそのまま使える
            // それをやってしまうと最初の演出はDuration全部動くので良くないのでそこを調整する
            for (int i = 0; i < m_aryTweenerPerformance.Length; i++)
            {
                // Exポテンシャルの部分は演出必要ないので除外
                if (exPoteHash.Contains(m_aryTweenerPerformance[i]))
                {
                    continue;
                }

                // 前準備
                m_aryTweenerPerformance[i].ResetToBeginning();

                //Delayを調整
                float adjustDelay = m_aryDelayPerformance[i] - m_fMakeUnitPerformanceSkipTime;
                // The delay is moved back by the skip time and clamped at 0. Example: delay 3,
                // skip 2 gives delay 1; delay 1, skip 2 gives delay 0 and an adjustDelay of -1.
                m_aryTweenerPerformance[i].delay = Mathf.Max(0, adjustDelay);
                m_aryTweenerPerformance[i].duration = m_aryDurationPerformance[i];

                // マイナスはDelayタイムのアニメーションをスキップした分の割合
                // -adjustDelay➗Time(このアニメ演出にかかる総時間)=演出スキップを始める割合
                if (0 > adjustDelay)
                {
                    // When the skip point falls inside the tween, it starts part way. Example:
                    // adjustDelay -1 with duration 4 gives a factor of 0.25. The tween is sampled
                    // there, and tweenFactor is set so PlayForward carries on from 25% rather than
                    // from 0.
                    float adjustAbsDelay = -adjustDelay;
                    // 経過割合
                    float skipFactor = adjustAbsDelay / m_aryDurationPerformance[i];
                    // 経過した任意の時間をサンプリング
                    m_aryTweenerPerformance[i].Sample(skipFactor, false);
                    m_aryTweenerPerformance[i].tweenFactor = skipFactor;

                }

                // Tweens with a remaining delay play from the start after that delay; clipped ones
                // continue from their sampled factor.
                m_aryTweenerPerformance[i].PlayForward();
            }

            //Delayを調整2
            for (int i = 0; i < m_aryCreateParticeWhenSkip.Length; i++)
            {
                // startDelay is cut by the skip time and written back to the particle system, so
                // the particle's own value changes. Example: 1.5 with skip 1.0 becomes 0.5; 0.8
                // becomes 0.
                float adjustDelay = m_aryCreateParticeWhenSkip[i].startDelay - m_fMakeUnitPerformanceSkipTime;
                m_aryCreateParticeWhenSkip[i].startDelay = Mathf.Max(0, adjustDelay);

                var psem = m_aryCreateParticeWhenSkip[i].emission;
                psem.enabled = true;

                // このPlayだとエミッションが無効化されるのでエミッションを開く
                m_aryCreateParticeWhenSkip[i].Play(true);
            }
        }
        /// <summary>
        /// 1回だけスキップ
        /// </summary>
        /// <param name="tweenAry"></param>
        /// <param name="delayTimeAry"></param>
        /// <param name="performanceSkipTime"></param>
        /// <returns></returns>
        static float GetTweenPerformanceWaitTime(UITweener[] tweenAry, float[] delayTimeAry, float performanceSkipTime)
        {
            // Returns the longest remaining time over all tweens, counting delay and duration,
            // with the given skip time taken off. Example: delay 1.0, duration 2.0, skip 0 gives
            // 3.0; skip 1.5 gives adjustDelay -0.5, factor 1-0.5/2=0.75, so 2*0.75=1.5.
            float maxWaitTime = 0;
            for (int i = 0; i < tweenAry.Length; i++)
            {
                // Delays come from the passed array, while durations are read from the tweens'
                // current values.
                float adjustDelay = delayTimeAry[i] - performanceSkipTime;
                float tweendurationFactor = 1;
                //マイナスはDelayタイムのアニメーションをスキップした分の割合
                //-adjustDelay➗Time(このアニメ演出にかかる総時間)=演出スキップを始める割合
                //1-演出スキップを始める割合=実質の演出時間
                //実質の演出時間＊Tween演出全体時間+Delay幅-スキップ時間=演出時間
                if (0 > adjustDelay)
                {
                    //現在の演出スキップ時間の割合
                    tweendurationFactor = 1 - -adjustDelay / tweenAry[i].duration;
                }
                // When adjustDelay is negative, duration*factor already equals
                // duration+adjustDelay, so only a positive adjustDelay is added.
                // Example: duration 2, adjustDelay -0.5 gives 1.5.
                float tweenWaitTime = tweenAry[i].duration * tweendurationFactor + Mathf.Max(0, adjustDelay);
                // An empty array returns 0, which makes the caller's wait loop end on its first
                // check.
                if (maxWaitTime < tweenWaitTime)
                {
                    maxWaitTime = tweenWaitTime;
                }
            }
            return maxWaitTime;
        }
        /// <summary>
        /// Unlike GetTweenPerformanceWaitTime, this takes no skip time and reads each tween's own
        /// delay. Example: delay 0.5 and duration 1.5 give 2.0.
        /// </summary>
        static float GetTweenPerfomanceWaitTime(UITweener[] tweenAry)
        {
            float maxTime = 0;
            for (int i = 0; i < tweenAry.Length; i++)
            {
                float waitTime = tweenAry[i].duration + tweenAry[i].delay;
                if (maxTime < waitTime)
                {
                    maxTime = waitTime;
                }
            }
            return maxTime;
        }

        /// <summary>
        /// 時間待ちをするシンプルなコルーチン
        /// </summary>
        /// <param name="cntTime">Deltatimeの時間カウンタ</param>
        static public IEnumerator coTimeCount(float cntTime)
        {
            // The count uses scaled Time.deltaTime, so it runs slower or faster with
            // Time.timeScale. A value of 0 or less ends without yielding.
            float cnt = cntTime;
            while (0 < cnt)
            {
                cnt -= Time.deltaTime;
                yield return null;
            }
        }

        /// <summary>
        /// ユニット製造演出が終了した時に伝搬する処理のデリゲート
        /// </summary>
        void OnEndMakeUnitPerformance()
        {
            // The flag is set only once, so repeated calls change nothing.
            if (m_bEndPerformance)
            {
                return;
            }

            m_bEndPerformance = true;
        }

        public void GetCraftPotentialTex(UnityEngine.Object obj)
        {
            // A null object or a missing texture target is ignored. A non-null object has to be a
            // Texture, or the cast throws.
            if ((obj != null) && (m_texCraftPotential != null))
            {
                m_texCraftPotential.mainTexture = (Texture)obj;
            }
        }

        public void DetailInfoChange()
        {
            m_cUnitStoneMain.DetailInfoChange(true);
        }

        //unitDisassembly
        public void InitDisassemblyDisplay()
        {
            // The return flags are cleared on every entry. UI references are looked up again only
            // when coming from the CSect_CraftSelect section; otherwise the cached ones are kept.
            m_bBackHome = false;
            m_bBackSelectMode = false;
            if (CMenuMan.Instance.LastSect == "CSect_CraftSelect")
            {
                m_cItemData.SetPacket(CCLConnect.Listener.ItemData);
                m_cProfile.SetPacket(CCLConnect.Listener.PlayerData);
                m_bFirstRoop = true;
                // Every path below is relative to the UI_UnitDisassembly child. A missing child
                // gives null, and the next access throws.
                Transform transForm = this.transform.FindChild("UI_UnitDisassembly");
                m_tDeskView = transForm.FindChild("NoSelectArea/NoSelectScrollView").transform;
                m_tDesk = m_tDeskView.FindChild("TableSprite");
                m_spDesk = m_tDesk.GetComponent<UISprite>();
                m_spDesk.width = NOSELECTBGWIDTH;
                m_barDesk = transForm.FindChild("NoSelectArea/ScrollBar/ScrollBarHeight_Base").GetComponent<UIScrollBar>();
                m_tSelectView = transForm.FindChild("SelectArea/SelectScrollView").transform;
                m_tSelectView.gameObject.SetActive(true);
                m_ViewDesk = transForm.FindChild("NoSelectArea/NoSelectScrollView").GetComponent<UIScrollView>();
                m_panelDesk = m_ViewDesk.GetComponent<UIPanel>();
                m_buttonZoom = transForm.FindChild("UI_Edit/Craft_Header/Zoom_Button").GetComponent<UIButton>();
                transForm.FindChild("NoSelectArea").GetComponent<CCraftDeskArea>().SetDeskColorDefault();
                m_oCaveatUnit = transForm.FindChild("SelectArea/Caveat").gameObject;
                m_lCaveatUnit = m_oCaveatUnit.transform.FindChild("Label").GetComponent<UILabel>();
                m_lPossessionUnit = transForm.FindChild("Craft_Header/UnitNum/Num").GetComponent<UILabel>();
                // The EX medal display starts from the profile's current potential points.
                CUICraftMaterial.Instance.OpenExMedal(m_cProfile.ExPotentialPoint);
                m_lMaterial1 = transForm.FindChild("UI_Edit/Material/Number1").GetComponent<UILabel>();
                // The material and selection labels start at zero, matching an empty selection.
                m_lMaterial1.text = "0";
                m_lSelectAreaNum = transForm.FindChild("UI_Edit/UI_Edit_base/num_base").GetComponent<UILabel>();
                m_lSelectAreaNum.text = "0 / " + SELECTAREAMAX;
                // m_oCraftPerformance now points at the disassembly effect, which replaces
                // whatever the make-unit presentation used. It starts hidden.
                m_oCraftPerformance = transForm.FindChild("UI_Edit/UI_Edit_base/Discard_Effeft").gameObject;
                m_oCraftPerformance.SetActive(false);
            }
            SetDeskScroll(true);
        }

        public void SetDisassemblyMaterial(int exPoint)
        {
            // The "#,0" format groups thousands in the current culture, so 12345 shows as 12,345
            // in an English locale.
            m_lMaterial1.text = string.Format("{0:#,0}", exPoint);
            // The value is kept so coDestructionPerformance can add it to the stored materials
            // once the server confirms.
            m_iAfterMaterial1 = exPoint;
        }

        public void StartCaveatSelectArea(string msg)
        {
            CSoundMan.Play("SE_b_0082");
            m_oCaveatUnit.SetActive(true);
            m_lCaveatUnit.text = msg;
            // The coroutine is stopped and started by name so a new warning restarts the fade;
            // StopCoroutine with a string only works on coroutines started with a string.
            StopCoroutine("coCaveatSelectAreaAct");
            StartCoroutine("coCaveatSelectAreaAct");
        }
        IEnumerator coCaveatSelectAreaAct()
        {
            UIPanel panel = m_oCaveatUnit.GetComponent<UIPanel>();
            panel.alpha = 1;
            yield return new WaitForSeconds(0.6f);
            // After 0.6 seconds at full alpha, the alpha falls by 0.1 each frame until it drops
            // below zero, which takes about ten frames. It is then set to exactly 0 and the
            // warning is hidden.
            while (panel.alpha >= 0)
            {
                panel.alpha -= 0.1f;
                yield return 0;
            }
            panel.alpha = 0;
            m_oCaveatUnit.SetActive(false);
        }
        public void StopCaveatSelectArea()
        {
            StopCoroutine("coCaveatSelectAreaAct");
            m_oCaveatUnit.SetActive(false);
        }

        public void SetSelectAreaNum(int SelectNum)
        {
            if (m_lSelectAreaNum != null)
            {
                m_lSelectAreaNum.text = SelectNum + " / " + SELECTAREAMAX;
            }
        }

        /// <summary>
        /// Result handler for the confirm dialog: Yes sends the request; No returns the state to
        /// DESTRUCTION.
        /// </summary>
        public void DisassemblyYesNo(bool bYes)
        {
            if (bYes)
            {
                CSoundMan.Play("SE_c_0002");
                ConnectDisassemblyUnit();
            }
            else
            {
                m_eCraftState = eCRAFTSTATE.DESTRUCTION;
                CSoundMan.Play("SE_c_0003");
            }
        }

        public void ConfirmationDisassemblyUnit()
        {
            // Nothing happens with an empty selection, or when CCraftUnit.CheckGridUnit returns
            // true.
            if ((CCraftUnit.s_dicSelect.Count == 0) || (CCraftUnit.CheckGridUnit()))
            {
                return;
            }
            m_eCraftState = eCRAFTSTATE.DESTRUCTIONCONFIRMATION;

            CSoundMan.Play("SE_c_0002");
            // DisassemblyYesNo receives the answer.
            CUIYesNoOkWindow.Instance.OpenYesNo(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 20), DisassemblyYesNo);
        }

        public void ConnectDisassemblyUnit()
        {
            if (CCraftUnit.s_dicSelect.Count == 0)
            {
                return;
            }

            // IDs are copied in the dictionary's enumeration order, one for each selected unit.
            int[] UniqueIDAry = new int[CCraftUnit.s_dicSelect.Count];
            int cnt = 0;

            foreach (CCraftUnit data in CCraftUnit.s_dicSelect.Values)
            {
                UniqueIDAry[cnt] = data.m_UniqueID;
                cnt++;
            }

            // m_bConnect stays true until the error, failure or destruction path clears it, or
            // until it is cleared elsewhere.
            m_bConnect = true;
            CCLConnect.Instance.ConnectCraftDisassemblyUnit(UniqueIDAry);
            StartCoroutine(coConnectDisassemblyUnit());
        }

        IEnumerator coConnectDisassemblyUnit()
        {
            // The loop polls each frame while IsOnline is true, that is, while the request is
            // still in progress.
            while (CCLConnect.Instance.IsOnline)
            {
                yield return 0;
            }

            if (CCLConnect.Instance.m_bConnectError)
            {
                m_bConnectError = true;
                CMenuMan.Header.RootObj.SetActive(true);

                m_bConnect = false;
                // The selection view is hidden while the error window is up, and shown again once
                // it closes.
                m_tSelectView.gameObject.SetActive(false);       // エラーウインドウの前画面非表示
                while (CCLConnect.Instance.IsErrorDisplay())
                {
                    yield return 0;
                }
                m_tSelectView.gameObject.SetActive(true);       // エラーウインドウの前画面表示
                yield break;
            }

            eRESULT_DESTROY_UNIT result = CCLConnect.Listener.ResultOfDestroyUnit.destroy_result;
            // Only the in-troop and special-unit results show a message; any other failure is just
            // logged. Either way the selection is kept and no unit is removed.
            if (result != eRESULT_DESTROY_UNIT.SUCCEEDED)
            {
                Debug.Log(result);
                switch (result)
                {
                    case eRESULT_DESTROY_UNIT.FAILED_UNIT_IN_TROOP:
                        CUIYesNoOkWindow.Instance.OpenOk("部隊編成にいますDDD");
                        CSoundMan.Play("SE_b_0082");
                        break;
                    case eRESULT_DESTROY_UNIT.FAILED_SPECIAL_UNIT:
                        CUIYesNoOkWindow.Instance.OpenOk("特別なユニットですDDD");
                        CSoundMan.Play("SE_b_0082");
                        break;
                }
                m_bConnect = false;
                yield break;
            }

            // One score entry is added for each disassembled unit. The loop runs before
            // s_dicSelect is cleared, so its count is still the number that was sent.
            for (int i = 0; i < CCraftUnit.s_dicSelect.Count; i++)
            {
                CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_ALL_SUM, 119, 1);
            }

            // Started by name, so it can also be stopped by name.
            StartCoroutine("coDestructionPerformance");
        }

        IEnumerator coDestructionPerformance()
        {
            // Colliders on all units are disabled so nothing can be picked while units fade and
            // are destroyed; they are re-enabled at the end.
            foreach (CCraftUnit data in CCraftUnit.s_dicAll.Values)
            {
                data.m_Collider.enabled = false;
            }
            CCraftUnit.OffSelectLight();
            m_eCraftState = eCRAFTSTATE.DESTRUCTIONPERFORMANCE;
            CSoundMan.Play("SE_m_0016");
            m_oCraftPerformance.SetActive(true);
            ParticleSystem ps = m_oCraftPerformance.GetComponent<ParticleSystem>();
            // Waits for the particle's start delay plus a short margin before the units begin to
            // fade.
            yield return new WaitForSeconds(ps.startDelay + 0.2f);
            // Ten steps of a tenth of the particle duration take alpha from 1 to 0 over one
            // duration. Example: a duration of 2 gives 0.2-second steps.
            float waitTime = ps.duration * 0.1f;
            int cnt = 0;
            while (cnt != 10)
            {
                foreach (CCraftUnit data in CCraftUnit.s_dicSelect.Values)
                {
                    data.m_widget.alpha -= 0.1f;
                }
                yield return new WaitForSeconds(waitTime);

                cnt++;
            }
            MItemMasterData mItem;
            // The maximum stock read from the CRAFT_MATERIAL_FIRE entry caps all three materials
            // below.
            MItemMaster.Instance.TryGetMasterData((int)eITEM.CRAFT_MATERIAL_FIRE, out mItem);

            //1
            cnt = m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_FIRE) + m_iAfterMaterial1;
            // Example: 950 in stock plus 100 gained with a cap of 999 stores 999.
            if (cnt >= mItem.Max_item_inv)
            {
                cnt = mItem.Max_item_inv;
            }
            m_cItemData.SetItemNumber(eITEM.CRAFT_MATERIAL_FIRE, cnt);

            //2
            cnt = m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_WATER) + m_iAfterMaterial2;
            if (cnt >= mItem.Max_item_inv)
            {
                cnt = mItem.Max_item_inv;
            }
            m_cItemData.SetItemNumber(eITEM.CRAFT_MATERIAL_WATER, cnt);
            //3
            cnt = m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_WIND) + m_iAfterMaterial3;
            if (cnt >= mItem.Max_item_inv)
            {
                cnt = mItem.Max_item_inv;
            }
            m_cItemData.SetItemNumber(eITEM.CRAFT_MATERIAL_WIND, cnt);

            // m_iAfterMaterial1 is also added to the EX potential points, and the medal display is
            // refreshed from the new total.
            m_cProfile.SetExPotentialPoint(m_cProfile.ExPotentialPoint + m_iAfterMaterial1);
            CUICraftMaterial.Instance.SetExMedal(m_cProfile.ExPotentialPoint);
            // This resets the material label and sets m_iAfterMaterial1 to 0.
            SetDisassemblyMaterial(0);
            m_iPossessionUnitNum -= CCraftUnit.s_dicSelect.Count;
            m_lPossessionUnit.text = m_iPossessionUnitNum + " / " + m_iPossessionUnitMaxNum;
            // The count label is tinted when the count equals the maximum, and white otherwise.
            if (m_iPossessionUnitNum == m_iPossessionUnitMaxNum)
            {
                m_lPossessionUnit.color = CRenderParam.Instance.ParameterMaxColor;
            }
            else
            {
                m_lPossessionUnit.color = Color.white;
            }
            SetSelectAreaNum(0);
            // Waits out the rest of the particles' lifetime after the fade.
            yield return new WaitForSeconds(ps.startLifetime - ps.duration);

            cnt = 0;
            // Objects are hidden and removed from s_dicAll first, then destroyed a frame later.
            // s_dicSelect is still iterated here and cleared only after the destroy loop.
            GameObject[] oDelete = new GameObject[CCraftUnit.s_dicSelect.Count];
            foreach (CCraftUnit data in CCraftUnit.s_dicSelect.Values)
            {
                data.m_Obj.SetActive(false);
                // s_dicAll is keyed by the unit's object name, so that name has to match the key
                // used when the unit was added.
                CCraftUnit.s_dicAll.Remove(data.name);
                oDelete[cnt] = data.gameObject;
                cnt++;
            }
            yield return 0;
            for (int i = 0; i < oDelete.Length; i++)
            {
                Destroy(oDelete[i]);
            }
            CCraftUnit.s_dicSelect.Clear();
            CCraftUnit.SelectAreaBarSize(1);
            m_bConnect = false;
            // The state goes back to DESTRUCTION so another selection can be made.
            m_eCraftState = eCRAFTSTATE.DESTRUCTION;
            m_oCraftPerformance.SetActive(false);
            // Only the units still in s_dicAll get their colliders back, since destroyed units
            // were removed from it.
            foreach (CCraftUnit data in CCraftUnit.s_dicAll.Values)
            {
                data.m_Collider.enabled = true;
            }
        }

        //growth

        public void InitGrowthDisplay()
        {
            m_bBackHome = false;
            m_bBackSelectMode = false;
            // As with disassembly, the references are rebuilt only when coming from the
            // CSect_CraftSelect section; the scroll setup runs on every entry.
            if (CMenuMan.Instance.LastSect == "CSect_CraftSelect")
            {
                m_cItemData.SetPacket(CCLConnect.Listener.ItemData);
                CCraftUnit.SetItemData();
                m_bFirstRoop = true;
                Transform transForm = this.transform.FindChild("UI_UnitGrowth");
                // The growth helper gets this menu, its root, the item count get and set
                // delegates, and the tutorial state.
                m_cCraftGrowth.Setup(this, transForm, GetItemCount, SetItemCount, CCLConnect.Instance.m_iTutorialState);
                m_tDeskView = transForm.FindChild("NoSelectArea/NoSelectScrollView").transform;
                m_tDesk = m_tDeskView.FindChild("TableSprite");
                m_spDesk = m_tDesk.GetComponent<UISprite>();
                m_spDesk.width = NOSELECTBGWIDTH;
                m_barDesk = transForm.FindChild("NoSelectArea/ScrollBarHeight_Base").GetComponent<UIScrollBar>();
                m_ViewDesk = transForm.FindChild("NoSelectArea/NoSelectScrollView").GetComponent<UIScrollView>();
                m_panelDesk = m_ViewDesk.GetComponent<UIPanel>();
                m_buttonZoom = transForm.FindChild("Craft_Header/Zoom_Button").GetComponent<UIButton>();
                transForm.FindChild("NoSelectArea").GetComponent<CCraftDeskArea>().SetDeskColorDefault();
            }
            SetDeskScroll(true);
        }

        public void SetUnitPerformance(bool isSetUnit)
        {
            //endまでに中身処理を行わないとnullになるので注意
            m_cCraftGrowth.OnSetUnitWhenChangeActiveObj(isSetUnit);
            if (isSetUnit)
            {
                // For each selected unit, the full unit data is looked up by its unique ID and
                // passed along with the UI unit.
                m_eCraftState = eCRAFTSTATE.GROWTHSELECT;
                //KEYとサーバーから取れるUnitDataのUniqueIDは同じ
                foreach (CCraftUnit key in CCraftUnit.GetSelectUnitDic().Values)
                {
                    //撮影されたkeyのステータスは表示するものとしてセットした時のステータスとなっておりkeyはUI操作に使っている。getしたUnitDataのステータスとは違う
                    var OneUnitDataEx = m_cTroopsData.GetUnit(key.m_UniqueID);
                    m_cCraftGrowth.OnSetGrowthUnit(key, OneUnitDataEx);
                }
            }
            else
            {
                // Clearing the unit returns the state to GROWTH.
                m_eCraftState = eCRAFTSTATE.GROWTH;
            }
        }

        public void SelectPotential(int No)
        {
            CSoundMan.Play("SE_c_0002");
            // UIButton.current names the button that raised the current click, so this is meant to
            // be called from a button event.
            m_cCraftGrowth.SelectGrowthPotential(No, UIButton.current.name);
            m_eCraftState = eCRAFTSTATE.GROWTHSELECTDETAIL;
        }

        public void BackSelectPotential()
        {
            CSoundMan.Play("SE_c_0003");
            m_eCraftState = eCRAFTSTATE.GROWTHSELECT;
            m_cCraftGrowth.OnBackSelectPotential();
        }

        public void ConnectGrowthChangeItem()
        {
            CSoundMan.Play("SE_c_0002");
            // The click sound plays before the check. The method does nothing when the no-select
            // dictionary is empty or a growth presentation is running.
            if ((CCraftUnit.GetNoSelectUnitDic().Count == 0) || (m_eCraftState == eCRAFTSTATE.GROWTHPERFORMANCE))
            {
                return;
            }

            // The dialog is moved to z -600 while it is open; OnClickGrowthChangeItemYesNo puts it
            // back at the origin.
            CUIYesNoOkWindow.Instance.transform.localPosition = new Vector3(0f, 0f, -600f);
            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 599), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 601), m_cCraftGrowth.GrowthPotentialDetail.GrowthItemInfo.Price, OnClickGrowthChangeItemYesNo, TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 600));
        }
        public void OnClickGrowthChangeItemYesNo(bool bYes)
        {
            CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;

            if (bYes)
            {
                int beforeID = 0;

                // The loop keeps the last selected unit's ID; with no selection it stays 0.
                foreach (CCraftUnit key in CCraftUnit.s_dicSelect.Values)
                {
                    beforeID = key.m_UniqueID;
                }

                // The level sent is one above SelectPotentialLv. The server reply goes to
                // CBPurchaseGrowthChangeItem.
                CWebAPIAccess.Instance.PurchaseGrowthChange(CBPurchaseGrowthChangeItem, m_cCraftGrowth.GrowthPotentialDetail.GrowthItemInfo.ProductId, m_cCraftGrowth.GrowthPotentialDetail.SelectPotentialLv + 1, beforeID, m_cCraftGrowth.GrowthPotentialDetail.SelectPotentialID);

            }
            else
            {
                // Declining clears m_bConnect without sending anything.
                m_bConnect = false;
            }
        }
    }
}
