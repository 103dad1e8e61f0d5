/*
 * Plays every ParticleSystem on this GameObject and its children. EffectOn activates the object,
 * re-collects the systems and the longest startLifetime through Init, then enables emission and
 * plays each system. m_SurvivalTime is what WaitTime waits for before hiding the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ord.Client.Render
{
    public class CTowerEffectPlayer : MonoBehaviour
    {
        private ParticleSystem[] m_ParticleSystemArry;  // エフェクト粒子たち
        private float m_SurvivalTime = 0.0f;            // 一番生存時間が長いパーティクルの時間を保存する（エフェクトを切るのに使う）

        // Use this for initialization
        void Awake()
        {
            Init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        void Init()
        {
            m_SurvivalTime = 0.0f;

            // 子オブジェクト含めたパーティクル時間の長いものを取ってくる
            m_ParticleSystemArry = GetComponentsInChildren<ParticleSystem>();
            foreach (var par in m_ParticleSystemArry)
            {
                // Keeps the maximum startLifetime; with no particle systems it stays 0.
                if (m_SurvivalTime < par.startLifetime)
                {
                    m_SurvivalTime = par.startLifetime;
                }
            }

        }

        /// <summary>
        /// エフェクトを再生する
        /// </summary>
        public void EffectOn()
        {
            // ゲームオブジェクトアクティブ
            gameObject.SetActive(true);

            // パーティクルを再生
            Init();

            // Init has just run again, so particle systems added or changed since Awake are
            // included.
            foreach (var par in m_ParticleSystemArry)
            {
                par.enableEmission = true;
                par.Play();
            }
        }

        /// <summary>
        /// コルーチン
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitTime()
        {
            // 最長パーティクル時間分だけ待つ
            yield return new WaitForSeconds(m_SurvivalTime);
            // オブジェクトを描画を切る
            gameObject.SetActive(false);
        }
    }

}
