/*
 * Renders a tower from CRenderData.TowerData at index m_No, polled each frame once No has been
 * set. Each field is compared with a cached copy and acted on only when it changes. The hold flag
 * drives the Animator's isHold bool and a hold or release sound. The belonging party swaps the
 * mesh material and the getting effects, and the holding party swaps the holding effects. Sounds
 * play only while a child COnBecameVisibleChecker reports the tower as visible. ResetData puts the
 * caches back to UNKNOWN/false, so the next Update reapplies everything from the data.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Sound;
using Ord.Client.Tool;
using Ord.Client.Render.Data.RenderClass;
using Ord.Client.Render.Data;

namespace Ord.Client.Render
{
	/// <summary>
	/// 塔
	/// </summary>
	public class CTowerController : MonoBehaviour
	{
		//Components Animator:
        private Animator m_Animator;
        /// <summary>
        /// Required once No is set, because Update reads its isVisible every frame.
        /// </summary>
        private COnBecameVisibleChecker m_CheckVisible;
		/// <summary>
		/// Copied from the checker in Update; while it is false, PlaySound skips the sound manager.
		/// </summary>
		private bool				m_isVisible = false;	//視界内に入ってるか/サウンド鳴らすときの省く条件に入ってる

        [SerializeField]
        private SkinnedMeshRenderer m_TowerMeshRenderer;
        [SerializeField]
        private Material			m_DefaultColorMaterial = null;							// デフォルトカラー
        [SerializeField]
        private Material			m_FriendColorMaterial = null;							// 自軍カラー
        [SerializeField]
        private Material			m_EnemyColorMaterial = null;							// 敵軍カラー

        [SerializeField]
        private GameObject          m_goGettingFriendEffect;   // 取得時に出すエフェクト(自軍)
        [SerializeField]
        private GameObject          m_goGettingEnemyEffect;    // 取得時に出すエフェクト(敵軍)

        [SerializeField]
        private GameObject          m_goHoldingFriendEffect;   // 保持時に出すエフェクト(自軍)
        [SerializeField]
        private GameObject          m_goHoldingEnemyEffect;    // 保持時に出すエフェクト(敵軍)

        private bool                m_isHolding = false;

        //エフェクト変化用
        private eBELONGPARTY        m_eGettingParty = eBELONGPARTY.UNKNOWN;
        /// <summary>
        /// Both party caches start at UNKNOWN, so the first Update after spawn or ResetData sees a
        /// difference and applies material and effects, even when the data says NONE.
        /// </summary>
        private eBELONGPARTY        m_eHoldingParty = eBELONGPARTY.UNKNOWN;

        private bool                m_isRender = true;

        /// <summary>
        /// Set only by the No setter and cleared in Awake; Update returns immediately until it is
        /// true.
        /// </summary>
        private bool                m_isSetNo = false;

        [SerializeField]
        private int	                m_No = -1;

        //*************************************************
        // プロパティ
        //*************************************************
        /// <summary> 役割りに応じた番号/ 各々を管理してるデータ郡の番号</summary>
        public int No { set { m_No=value; m_isSetNo=true; } }

        /// <summary> 表示/非表示 </summary>
        public bool Render { 
			set {
				// The GameObject is toggled only on a real change. ResetData resyncs m_isRender
				// with activeSelf so this comparison matches the object's actual state.
				if ( m_isRender != value) {

					m_isRender = value;

					gameObject.SetActive ( m_isRender);
				}
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake ()
		{

			if (GetComponent<Animator> () != null) {
				m_Animator = GetComponent<Animator> ();
			}


            // The search includes this GameObject and all of its children.
            m_CheckVisible = GetComponentInChildren<COnBecameVisibleChecker>();
            m_isSetNo = false;
        }

		/// <summary>
		/// リセットデータ
		/// </summary>
		public void ResetData()
		{
			m_eGettingParty = eBELONGPARTY.UNKNOWN;
			m_eHoldingParty = eBELONGPARTY.UNKNOWN;
			m_isHolding= false;
			// Takes the current active state so that a later Render assignment is compared with
			// reality.
			m_isRender = gameObject.activeSelf;

			// Treated as off-screen until the next Update copies the checker's state, so nothing
			// sounds in between.
			m_isVisible= false;
		}
			
		/// <summary>
		/// 更新
		/// </summary>
		void Update ()
		{
            if (!m_isSetNo)
            {
                return;
            }
            if (m_isVisible != m_CheckVisible.isVisible) {
                m_isVisible = m_CheckVisible.isVisible;
            }

            // The entry is fetched again every frame; the three checks below compare its fields
            // with the cached values.
            CTowerData tower = CRenderData.TowerData[m_No];
            if (m_isHolding != tower.m_isHold)
            {
                m_isHolding = tower.m_isHold;
                // Towers without an Animator still get sound, colour and effect updates.
                if (m_Animator != null)
                {
                    m_Animator.SetBool("isHold", m_isHolding);
                }
                // Hold plays SE_b_0001 and release plays SE_b_0003. Both go through PlaySound,
                // which stays silent while the tower is not visible.
                if (m_isHolding == true)
                {
                    PlaySound("SE_b_0001");
                }
                else
                {
                    PlaySound("SE_b_0003");
                }
            }

			if( m_eGettingParty != tower.m_eBelongParty )
			{
                m_eGettingParty = tower.m_eBelongParty;
                // Belonging party changes drive both the material and the getting effects through
                // this single call.
                ChangeTowerColor(m_eGettingParty);
			}

            if (m_eHoldingParty != tower.m_HoldingParty)
            {
                m_eHoldingParty = tower.m_HoldingParty;
                // The holding party is tracked separately from the hold flag above and only
                // switches the holding effects.
                SetHoldingColor(m_eHoldingParty);
            }
		}

        /// <summary>
        /// 塔の色を変える
        /// </summary>
        private void ChangeTowerColor(eBELONGPARTY belong)
        {
            // 色変え
            switch (belong)
            {
                // PLAYER and FRIEND share the friendly material; NONE, UNKNOWN and any other value
                // fall through to the default.
                case eBELONGPARTY.PLAYER:
                case eBELONGPARTY.FRIEND:
                        m_TowerMeshRenderer.material = m_FriendColorMaterial;
                    break;
                case eBELONGPARTY.ENEMY:
                    m_TowerMeshRenderer.material = m_EnemyColorMaterial;
                    break;
                case eBELONGPARTY.NONE:
                default:
                    m_TowerMeshRenderer.material = m_DefaultColorMaterial;
                    break;
            }

            // The getting effects follow the belonging party, so they switch together with the
            // material.
            ChangeEffectColor(belong);
        }

        //取得時のエフェクトを切り替える
        private void ChangeEffectColor(eBELONGPARTY belong)
        {
            // Missing effect references only log and return; the material change made by the
            // caller has already happened.
            if (m_goGettingFriendEffect == null || m_goGettingEnemyEffect == null)
            {
                Debug.Log("GettingEffect:Not Set");
                return;
            }

            // エフェクト切り替え
            switch (belong)
            {
                // Example: ENEMY turns the enemy effect on and the friendly one off; NONE or
                // UNKNOWN turns both off.
                case eBELONGPARTY.PLAYER:
                case eBELONGPARTY.FRIEND:
                        m_goGettingFriendEffect.SetActive(true);
                        m_goGettingEnemyEffect.SetActive(false);
                    break;
                case eBELONGPARTY.ENEMY:
                        m_goGettingFriendEffect.SetActive(false);
                        m_goGettingEnemyEffect.SetActive(true);
                    break;
                case eBELONGPARTY.NONE:
                default:
                        m_goGettingFriendEffect.SetActive(false);
                        m_goGettingEnemyEffect.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// ボム保持時のエフェクトを設定
        /// </summary>
        /// <param name="belong"></param>
        private void SetHoldingColor(eBELONGPARTY belong)
        {
            // As with the getting effects, unassigned references log and skip the switch rather
            // than throwing.
            if (m_goHoldingFriendEffect == null || m_goHoldingEnemyEffect == null)
            {
                Debug.Log("HoldingEffect:Not Set");
                return;
            }
            switch (belong)
            {
                case eBELONGPARTY.PLAYER:
                case eBELONGPARTY.FRIEND:
                        m_goHoldingFriendEffect.SetActive(true);
                        m_goHoldingEnemyEffect.SetActive(false);
                    break;
                case eBELONGPARTY.ENEMY:
                        m_goHoldingFriendEffect.SetActive(false);
                        m_goHoldingEnemyEffect.SetActive(true);
                    break;
                case eBELONGPARTY.NONE:
                default:
                        m_goHoldingFriendEffect.SetActive(false);
                        m_goHoldingEnemyEffect.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Se再生/ptr効果音を鳴らす
        /// </summary>
        /// <returns>The sound.</returns>
        /// <param name="playSoundQueName">Play sound que name.</param>
        private CriAtomExPlayback PlaySound(string playSoundQueName)
        {
            if (m_isVisible == false)
            {
                // An off-screen tower returns a playback built from 0 instead of calling
                // CSoundMan, so callers always receive a value.
                return new CriAtomExPlayback(0);
            }

            return CSoundMan.Play(playSoundQueName);

        }
	}
}
