/*
 * Plays the short one-shot effects on a unit stone by switching prefab child objects on: sortie,
 * skill invocation, unit reload and per-element death effects. ResetData switches every effect off
 * and returns the stone's position tweens to a resting state, and PlayReloadUnit and
 * PlayDeathAnimation call the same tween reset before starting. The skill methods share one object
 * holding several TweenPosition components and pick which ones to replay by tweenGroup: 0 for
 * ready, 1 for failed and 2 for success. PlayReloadUnit and PlayDeathAnimation return serialized
 * durations so the caller can time what follows.
 */
using UnityEngine;
using Ord.Common.Enum;
using System;

namespace Ord.Client.Render.UI
{
    public class CUIUnitStoneOneShotActions : MonoBehaviour
    {

        [SerializeField] private GameObject m_OneShotGoSortieReady;             //出撃直前
        [SerializeField] private GameObject m_OneShotGoSortieSuccess;           //出撃演出
        [SerializeField] private GameObject m_OneShotGoSortieFailed;            //出撃演出（召喚石がない場合）

       
        [SerializeField] private GameObject m_OneShotSkillShotReady;            //召喚石の転倒準備演出
        [SerializeField] private GameObject m_OneShotSkillShotSuccess;          //召喚石の転倒準備演出
        [SerializeField] private GameObject m_OneShotSkillShotFailed;           //召喚石の転倒準備演出(SP貯まってない場合)
        [SerializeField] private GameObject m_OneShotSkillAutoShot;             //召喚石演出

        [SerializeField] private GameObject m_OneShotSkillShotStoneTween;       //召喚石演出のtweenコンポーネント格納場所

        /// <summary>
        /// Duration returned by PlayDeathAnimation for every element; nothing in this class uses it
        /// as a timer.
        /// </summary>
        [SerializeField] [Header("やられ時の削除タイム")] private float m_DeathAnimActiveOffTime = default(float);
        [SerializeField] [Header("やられ時演出")] private GameObject m_OneShotDeathSlash = null;
        [SerializeField] private UISprite m_SlashTopSprite = null;
        [SerializeField] private UISprite m_SlashBottomSprite = null;
        [SerializeField] private GameObject m_OneShotDeathShot = null;
        [SerializeField] private GameObject m_OneShotDeathStrike = null;
        [SerializeField] private GameObject m_OneShotDeathMagic = null;
        [SerializeField] private GameObject m_OneShotDeathBreath = null;
        [SerializeField] [Header("ユニット補充")] private GameObject m_OneShotReloadUnit = null;
        /// <summary>
        /// Duration returned by PlayReloadUnit.
        /// </summary>
        [SerializeField] private float m_ReloadUnitTime = default(float);
        [SerializeField] private UISprite m_spReloadUnitFrame = null;
        /// <summary>
        /// Every sprite here gets the same "Frame_light_" name from ChangeFrameSprite.
        /// </summary>
        [SerializeField] [Header("タイプに応じて変更するスプライト")] public UISprite[] m_ChangeFrameSprite;
        /// <summary>
        /// Deactivates all one-shot objects, then resets the stone tweens, so a later Play call
        /// starts from an inactive state and SetActive(true) starts the effect again.
        /// </summary>
        public void ResetData()
        {
            m_OneShotGoSortieReady.SetActive(false);
            m_OneShotGoSortieSuccess.SetActive(false);
            m_OneShotGoSortieFailed.SetActive(false);
            m_OneShotSkillAutoShot.SetActive(false);
            m_OneShotSkillShotReady.SetActive(false);
            m_OneShotSkillShotSuccess.SetActive(false);
            m_OneShotSkillShotFailed.SetActive(false);
            m_OneShotDeathSlash.SetActive(false);
            m_OneShotDeathShot.SetActive(false);
            m_OneShotDeathStrike.SetActive(false);
            m_OneShotDeathMagic.SetActive(false);
            m_OneShotDeathBreath.SetActive(false);
            m_OneShotReloadUnit.SetActive(false);
            TweenReset();
        }

        /// <summary>
        /// Puts every TweenPosition on the stone tween object at factor 1, then zeroes the local
        /// position afterwards so the stone rests at the origin whatever the tweens last wrote; a
        /// missing tween object is allowed and skips the reset.
        /// </summary>
        void TweenReset()
        {
            if (m_OneShotSkillShotStoneTween == null) { return; }
            var tweens = m_OneShotSkillShotStoneTween.GetComponents<TweenPosition>();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].tweenFactor = 1;
            }
            m_OneShotSkillShotStoneTween.transform.localPosition = Vector3.zero;
        }

        void Start()
        {
        }

        void Update()
        {

        }

        /// <summary>
        /// Takes the short type name, for example "Range" gives "Frame_light_Range" on each frame
        /// sprite and "Range_top" and "Range_Bottom" on the slash sprites.
        /// </summary>
        public void ChangeFrameSprite(string type)
        {
            for (int i = 0; i < m_ChangeFrameSprite.Length; i++)
            {
                m_ChangeFrameSprite[i].spriteName = "Frame_light_" + type;
            }
            // The slash sprites are renamed only when both are assigned, so a prefab without slash
            // sprites still gets its frame sprites changed.
            if (m_SlashTopSprite != null && m_SlashBottomSprite != null)
            {
                m_SlashTopSprite.spriteName = type + "_top";
                m_SlashBottomSprite.spriteName = type + "_Bottom";
            }
        }

        /// <summary>
        /// Maps the unit type to the short name used by the string overload; NONE and any other
        /// value log a message and use "Attack".
        /// </summary>
        public void ChangeFrameSprite(eUNIT_TYPE eUnitType)
        {
            string type;
            switch (eUnitType)
            {
                case eUNIT_TYPE.ATTACKER:
                    type = "Attack";
                    break;
                case eUNIT_TYPE.RANGE:
                    type = "Range";
                    break;
                case eUNIT_TYPE.SUPPORT:
                    type = "Support";
                    break;
                default:
                    Debug.Log("タイプの指定が不正です。Attackerを適用します。");
                    type = "Attack";
                    break;
            }
            ChangeFrameSprite(type);
        }

        public void PlayUnitSortie(string spriteName, Texture mainTex, Material mate)
        {
            // Tween targets are pointed at the anchor before the effect object is activated, so
            // the effect moves toward that anchor.
            SetEffectToAnchorCenter();
            m_OneShotGoSortieSuccess.SetActive(true);
            // The frame and illustration are found by fixed child paths under the success object,
            // so the prefab must keep "SortieAction/Frame" and "SortieAction/UnitIllust".
            var frame = m_OneShotGoSortieSuccess.transform.FindChild("SortieAction/Frame").GetComponent<UISprite>();
            var icon = m_OneShotGoSortieSuccess.transform.FindChild("SortieAction/UnitIllust").GetComponent<UITexture>();
            frame.spriteName = spriteName;
            icon.mainTexture = mainTex;
            icon.material = mate;
        }
        public void PlayUnitSortieReady()
        {
            m_OneShotGoSortieReady.SetActive(true);
        }
        public void PlayUnitSortieFailed()
        {
            m_OneShotGoSortieFailed.SetActive(true);
        }

        public void PlayInvocationSkillReady()
        {
            // Only group 0 tweens restart from their beginning; tweens in other groups keep their
            // current state.
            var tweens = m_OneShotSkillShotStoneTween.GetComponents<TweenPosition>();
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i].tweenGroup == 0)
                {
                    tweens[i].ResetToBeginning();
                    tweens[i].PlayForward();
                }
            }
            m_OneShotSkillShotReady.SetActive(true);
        }
        public void PlayInvocationSkillFailed()
        {
            // Group 1 holds the failed-skill movement.
            var tweens = m_OneShotSkillShotStoneTween.GetComponents<TweenPosition>();
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i].tweenGroup == 1)
                {
                    tweens[i].ResetToBeginning();
                    tweens[i].PlayForward();
                }
            }
            m_OneShotSkillShotFailed.SetActive(true);
        }

        public void PlayInvocationSkill(bool autoSkill)
        {
            // The auto-shot object is added on top of the normal success object, which is
            // activated in both cases.
            if (autoSkill)
            {
                m_OneShotSkillAutoShot.SetActive(true);
            }
            m_OneShotSkillShotSuccess.SetActive(true);
            // Group 2 tweens restart after the success object is activated.
            var tweens = m_OneShotSkillShotStoneTween.GetComponents<TweenPosition>();
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i].tweenGroup == 2)
                {
                    tweens[i].ResetToBeginning();
                    tweens[i].PlayForward();
                }
            }
        }
        /// <summary>ユニット補充演出</summary>
        ///<returns>ユニット補充演出の演出時間</returns>
        public float PlayReloadUnit(eUNIT_TYPE nextType)
        {
            // The tween reset runs first so the stone is back at its origin before the reload
            // effect shows.
            TweenReset();//tweenリセット
            // Types outside the three handled cases leave the frame sprite with its previous name.
            switch (nextType)
            {
                case eUNIT_TYPE.ATTACKER:
                    m_spReloadUnitFrame.spriteName = "Frame_light_" + "Attack";
                    break;
                case eUNIT_TYPE.RANGE:
                    m_spReloadUnitFrame.spriteName = "Frame_light_" + "Range";
                    break;
                case eUNIT_TYPE.SUPPORT:
                    m_spReloadUnitFrame.spriteName = "Frame_light_" + "Support";
                    break;
            }
            m_OneShotReloadUnit.SetActive(true);
			Sound.CSoundMan.Play("SE_b_0006");
            // The returned value is the serialized reload time and does not depend on the type.
            return m_ReloadUnitTime;
        }
        /// <summary>ユニット死亡演出</summary>
        public float PlayDeathAnimation(eELEMENT deathPatern)
        {
            // The death effects share the same tween reset as reload.
            TweenReset();//tweenリセット
            GameObject _deathAnimation;
            // Each element picks its own effect object and sound effect, and any other value uses
            // the slash effect and its sound.
            switch (deathPatern)
            {
                case eELEMENT.SLASH:
                    _deathAnimation = m_OneShotDeathSlash;
                    Sound.CSoundMan.Play("SE_b_0020");
					break;
                case eELEMENT.SHOT:
                    _deathAnimation = m_OneShotDeathShot;
					Sound.CSoundMan.Play("SE_b_0023");
					break;
                case eELEMENT.BLOW:
                    _deathAnimation = m_OneShotDeathStrike;
					Sound.CSoundMan.Play("SE_b_0019");
					break;
                case eELEMENT.MAGIC:
                    _deathAnimation = m_OneShotDeathMagic;
					Sound.CSoundMan.Play("SE_b_0021");
					break;
                case eELEMENT.BREATH:
                    _deathAnimation = m_OneShotDeathBreath;
					Sound.CSoundMan.Play("SE_b_0022");
					break;
                default:
                    _deathAnimation = m_OneShotDeathSlash;//なんも指定しなかったとき。斬撃にする
					Sound.CSoundMan.Play("SE_b_0020");
					break;
            }
            // The same serialized time is returned for every element; the chosen effect stays
            // active until ResetData turns it off.
            var _endTime = m_DeathAnimActiveOffTime;
            _deathAnimation.SetActive(true);
            return _endTime;
        }

        /// <summary>
        /// Includes inactive children, so effects that are switched off still receive the target
        /// before they are shown.
        /// </summary>
        public void SetEffectToAnchorCenter()
        {
            var tweenTransforms = this.GetComponentsInChildren<TweenTransform>(true);
            for (int i = 0; i < tweenTransforms.Length; i++)
            {
                // Every TweenTransform gets the same target transform from the battle panel
                // manager.
                tweenTransforms[i].to = CRenderManager.UIBattlePanelManager.AnchorCenter;
            }
        }
    }
}
