/*
 * Drives fog of war through two child components: a fog light component that takes per-party light
 * positions and a fog alpha, and a fog area grid that marks which cells are lit. Light positions
 * go to the light component unchanged. When the volume is positive they also go to the area, with
 * the volume divided by m_AreaVolume to give a grid radius. A skill performance mode lowers the
 * fog alpha for a number of seconds, and a coroutine counts the time down, then restores full
 * alpha. A longer request extends the period and restarts the countdown. ResetFog clears the time
 * and forces the mode off.
 */
using UnityEngine;
using System.Collections;

namespace Ord.Client.Render
{
    public class COrdFogOfWarController : MonoBehaviour
    {
        /// <summary>
        /// Awake overwrites this with the component on the child named FogMain, so any value
        /// assigned in the Inspector is replaced.
        /// </summary>
        [SerializeField]
        private COrdFogOfWarFogLight m_FowLight;

        /// <summary>
        /// Divisor that turns a light volume into the area radius; with the default 3.5, a volume
        /// of 7 gives a radius of 2 grid cells.
        /// </summary>
        [SerializeField]
        private float m_AreaVolume = 3.5f;

        [SerializeField]
        private COrdFogOfWarFogArea m_FowArea;

        /// <summary>
        /// Fog alpha applied while skill performance mode is on; leaving the mode always tweens
        /// back to 1.
        /// </summary>
        [SerializeField]
        private float m_SkillAlphaOn = 0.2f;

        /// <summary>
        /// Tween speed passed to every SetFogAlpha call in this class.
        /// </summary>
        [SerializeField]
        private float m_FogTweenSpeed = 0.05f;

        /// <summary>
        /// フォグコンポーネント取得
        /// </summary>
        public COrdFogOfWarFogLight FowLight
        {
            get
            {
                return m_FowLight;
            }
        }

        /// <summary>
        /// フォグエリアコンポーネント取得
        /// </summary>
        public COrdFogOfWarFogArea FowArea
        {
            get
            {
                return m_FowArea;
            }
        }




        /// <summary>
        /// Seconds left in skill performance mode; the coroutine decrements it, and a new request
        /// only takes effect when its time exceeds this value.
        /// </summary>
        private float m_SkillPerformanceTime = 0f; 

        /// <summary>
        /// True while the lowered alpha is applied, so extending an active period does not start
        /// the alpha tween again.
        /// </summary>
        private bool m_bSkillPerformanceMode = false;


        private void Awake()
        {
            // Requires children named FogMain and FogArea that carry these components.
            m_FowLight = this.transform.FindChild("FogMain").GetComponent<COrdFogOfWarFogLight>();
            m_FowArea = this.transform.FindChild("FogArea").GetComponent<COrdFogOfWarFogArea>();
        }

        /// <summary>
        /// 常にフォグ解除かける対応
        /// </summary>
        public void ResetFog()
        {
            // Zeroing the remaining time means the next request with any positive time starts a
            // fresh period.
            m_SkillPerformanceTime = 0f;
            m_bSkillPerformanceMode = false;            

            FowLight.ResetFog();
            // Passing true takes the cancel branch, so the 1f time is ignored; the call restores
            // alpha 1 and stops any running countdown.
            SetSkillPerformanceFog(1f, true);
        }

        /// <summary>
        /// AddLightingObject以下にあるAddFogオブジェクトの有効化を行う
        /// </summary>
        /// <param name="node"></param>
        public void SetLightingFogPosition(int partyNo, Vector3 pos, float volume)
        {
            // Reads the fields directly, so calls made before Awake, or without the children, are
            // ignored.
            if (m_FowLight == null || m_FowArea == null)
            {
                return;
            }
            FowLight.SetLightingPositionData(partyNo, pos, volume);

            // Only positive volumes reach the area grid; a zero or negative volume updates the
            // light component alone.
            if (volume > 0)
            {
                FowArea.SetLightData(pos, volume / m_AreaVolume);
            }

        }


        /// <summary>
        /// フォグエリア設定用
        /// </summary>
        /// <param name="fogAreaX"></param>
        /// <param name="fogAreaY"></param>
        public void SetFogArea(int fogAreaX, int fogAreaY)
        {
            if (FowArea == null)
            {
                return;
            }
            FowArea.SetFogArea(fogAreaX, fogAreaY);
        }

        /// <summary>
        /// アリーナ用フォグエリア設定
        /// </summary>
        /// <param name="fogAreaX"></param>
        /// <param name="fogAreaY"></param>
        /// <param name="areaOffX"></param>
        /// <param name="areaOffY"></param>
        public void SetFogArea(int fogAreaX, int fogAreaY, int areaOffX, int areaOffY)
        {
            if (FowArea == null)
            {
                return;
            }
            FowArea.SetFogArea(fogAreaX, fogAreaY, areaOffX, areaOffY);
        }


        /// <summary>
        /// マップ毎にフォグの表示非表示を行うフラグ用
        /// </summary>
        /// <param name="isUse"></param>
        public void SetIsNoUseFog(bool isUse)
        {
            // Both components get the same flag; when it is true, the area setter also resets its
            // grid to fog.
            FowLight.isNoFoW = isUse;
            FowArea.isNoFoW  = isUse;
        }


        public void SetSkillPerformanceFog( float time, bool isForceOff )
        {
            if (isForceOff)
            {
                // キャンセル
                FowLight.SetFogAlpha(1, m_FogTweenSpeed);
                // Stopping by name only affects coroutines started with the same string, which is
                // why the start below also uses the name.
                StopCoroutine("SkillPerformanceModeTimeCount");
                m_bSkillPerformanceMode = false;
                return;
            }

            // Shorter or equal requests are ignored while a longer period runs; with 2 s left, a 1
            // s request does nothing, but a 3 s request resets the time to 3 s.
            if (time > m_SkillPerformanceTime)
            {
                if (!m_bSkillPerformanceMode)
                {
                    FowLight.SetFogAlpha(m_SkillAlphaOn, m_FogTweenSpeed);
                }
                m_SkillPerformanceTime = time;
                m_bSkillPerformanceMode = true;
                // 切るカウンタ
                StopCoroutine("SkillPerformanceModeTimeCount");
                // Restarts the countdown so that it runs from the new time.
                StartCoroutine("SkillPerformanceModeTimeCount");
            }
        }
       
        /// <summary>
        /// 時間潰し
        /// </summary>
        /// <returns></returns>
        IEnumerator SkillPerformanceModeTimeCount()
        {   
            // 時間切れるまで
            while (m_SkillPerformanceTime >= 0)
            {
                // 時間カウント
                m_SkillPerformanceTime -= Time.deltaTime;
                // 待つ
                yield return new WaitForFixedUpdate();
            }

            // Reached once the remaining time drops below zero; restores full fog and leaves the
            // mode.
            FowLight.SetFogAlpha(1f, m_FogTweenSpeed);
            m_bSkillPerformanceMode = false;
        }





    }
}
