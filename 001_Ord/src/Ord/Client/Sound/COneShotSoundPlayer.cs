/*
 * Plays the sound named QueName once through CSoundMan, DelayTime seconds after the component is
 * enabled; each enable starts a new delayed play.
 */
using UnityEngine;
using System.Collections;

namespace Ord.Client.Sound
{
    public class COneShotSoundPlayer : MonoBehaviour
    {
        public string QueName; // 音源名
        public float DelayTime; // 再生までの遅れ

        //===============================================================
        void OnEnable()
        //===============================================================
        {


            StartCoroutine("PlaySound");
        }

        //===============================================================
        private IEnumerator PlaySound()
        {
            yield return new WaitForSeconds(DelayTime);

            // サウンド再生
            CSoundMan.Play(QueName);

        }

        //===============================================================
        /// <summary>
        /// 音を鳴らす前に消えた場合停止する
        /// </summary>
        //===============================================================
        public void StopSound()
        {
            // Stopping by name works because the coroutine was started by its string name. It
            // cancels every pending PlaySound on this component, but a sound that has already
            // started is not stopped.
            StopCoroutine("PlaySound");
        }
    }

}
