/*
 * Weapon-type map gimmick that follows belonging and holding team changes from
 * CRenderData.MapGimmickData and drives reload and attack through its Animator.
 * PlayAttackAnimation fires the attack trigger, moves the damage and team start effects to the
 * target, schedules the start effect with a coroutine, and returns the attack duration.
 * PlayAttackDamageEffect later shows the damage effect at that position. GetAttackAnimationTime
 * gives the same duration without side effects.
 */
using Ord.Client;
using Ord.Client.Render.Data;
using Ord.Common;
using System.Collections;
using UnityEngine;
using Ord.Client.Sound;
using System.Collections.Generic;
using Ord.Client.Tool;

namespace Ord.Client.Render
{
    public class CWeaponGimmickController : CMapGimmickObjectColorChange
    {
        /// <summary>
        /// 攻撃開始エフェクト(西軍）
        /// </summary>
        public GameObject m_goWestAttackStartEffect;

        /// <summary>
        /// 攻撃開始エフェクト(東軍)
        /// </summary>
        public GameObject m_goEastAttackStartEffect;

        /// <summary>
        /// 攻撃ターゲットエフェクト
        /// </summary>
        public GameObject m_goAttackDamageEffect;

        /// <summary>
        /// 攻撃アニメーションクリップ
        /// </summary>
        public AnimationClip m_AttackAnimationClip;

        /// <summary>
        /// エフェクト発生開始時間
        /// </summary>
        public float m_AttackStartEffectTime = 5.0f;

        void Start()
        {
        }

        /// <summary>
        /// リセットデータ
        /// </summary>
        public override void ResetData()
        {
            base.ResetData();
        }


        // Update is called once per frame
        void Update()
        {
            if (m_No < 0)
            {
                return;
            }

            if (m_eBelongTeam != CRenderData.MapGimmickData[m_No].m_eBelongTeam)
            {
                m_eBelongTeam = CRenderData.MapGimmickData[m_No].m_eBelongTeam;

                SetGimmickObjectMaterial(m_eBelongTeam);

                SetGimmickGettingEffectColor(m_eBelongTeam);

            }

            if (m_eHoldingTeam != CRenderData.MapGimmickData[m_No].m_HoldingTeam)
            {

                m_eHoldingTeam = CRenderData.MapGimmickData[m_No].m_HoldingTeam;

                SetHoldingTeamEffect(m_eHoldingTeam);
            }
        }


        /// <summary>
        /// リロード
        /// </summary>
        public override float PlayRefleshAction()
        {
            base.PlayRefleshAction();

            // m_Animator must be set, as the base Awake does when an Animator is attached.
            m_Animator.SetTrigger("trgReload");

            return 0.0f;
        }

        /// <summary>
        /// 攻撃
        /// </summary>
        /// <param name="animId">Anim id.</param>
        /// <param name="pos">Target position.</param>
        public override float PlayAttackAnimation(int animId, Vector3 pos)
        {
            // The trigger name is built from the id; for example, animId 2 sets trgAttack2.
            m_Animator.SetTrigger("trgAttack" + animId);

            // 攻撃ターゲットの座標にエフェクトを移動
            if (m_goAttackDamageEffect != null)
            {
                m_goAttackDamageEffect.transform.position = pos;
            }

            if (m_AttackAnimationClip != null)
            {
                float result = m_AttackAnimationClip.length;

                // In effect the result is max(clip length, m_AttackStartEffectTime): a 3.2s clip
                // with the default 5.0 gives 5.0, while an 8.0s clip stays 8.0.
                if (result < m_AttackStartEffectTime)
                {
                    result += (m_AttackStartEffectTime - result);
                }
                // A team other than WEST_TEAM or EAST_TEAM gets no start effect but still returns
                // the duration.
                if (m_eBelongTeam == eTEAMID.WEST_TEAM)
                {
                    if (m_goWestAttackStartEffect != null)
                    {
                        m_goWestAttackStartEffect.transform.position = pos;
                        // The delay is the duration minus a fixed 5.0, so the effect appears five
                        // seconds before the returned duration ends. With a result of 8.0 it waits
                        // 3.0; with 5.0 it shows on the next frame.
                        StartCoroutine(PlayAllartEffect(m_goWestAttackStartEffect, result - 5.0f));
                    }
                }
                else if (m_eBelongTeam == eTEAMID.EAST_TEAM)
                {
                    if (m_goEastAttackStartEffect != null)
                    {
                        m_goEastAttackStartEffect.transform.position = pos;
                        StartCoroutine(PlayAllartEffect(m_goEastAttackStartEffect, result - 5.0f));
                    }
                }

                return result;
            }
            else
            {
                CLogMan.Log("AnimIdもしくはClipセットを確認して下さい：" + animId, eLOGCOLOR.r);
            }
            // Without a clip, the duration falls back to m_AttackStartEffectTime, not the fixed
            // 5.0 that GetAttackAnimationTime uses.
            return m_AttackStartEffectTime;
        }

        public override void PlayAttackDamageEffect(int animId)
        {
            // Activates the damage effect at the position set by PlayAttackAnimation; the animId
            // is not used.
            SetActive(m_goAttackDamageEffect, true);
        }

        /// <summary>
        /// Applies the same clip-length rule as PlayAttackAnimation, so callers can learn the
        /// duration before attacking.
        /// </summary>
        public override float GetAttackAnimationTime(int animId)
        {
            if (m_AttackAnimationClip != null)
            {
                float result = m_AttackAnimationClip.length;

                if (result < m_AttackStartEffectTime)
                {
                    result += (m_AttackStartEffectTime - result);
                }
                return result;
            }
            else
            {
                CLogMan.Log("AnimIdもしくはClipセットを確認して下さい：" + animId, eLOGCOLOR.r);
            }

            // The fallback here is a fixed 5.0, independent of m_AttackStartEffectTime.
            return 5.0f;
        }

        IEnumerator PlayAllartEffect(GameObject obj, float time)
        {
            // Waits the given delay, then activates the effect through the inherited SetActive
            // helper.
            yield return new WaitForSeconds(time);
            SetActive(obj, true);
        }


    }//class
}//namespace
