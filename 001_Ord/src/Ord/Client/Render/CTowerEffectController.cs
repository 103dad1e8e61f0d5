/*
 * Holds Inspector-assigned lists of tower effect players and colour GameObjects. PlayEffect starts
 * the effect whose GameObject name matches. ChangeTowerColor makes exactly one colour list active
 * for a party and caches that party to skip repeated calls. With the debug flag on, Update forces
 * the colour to testBelongParty every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Common;
using Ord.Client.Render.Data;

namespace Ord.Client.Render
{
    public class CTowerEffectController : MonoBehaviour
    {
        public List<CTowerEffectPlayer> m_EffectList = null;          // 塔エフェクトたち

        public List<GameObject> m_FriendColorList = null;             // 自軍カラーオブジェクト
        public List<GameObject> m_EnemyColorList = null;              // 敵軍カラーオブジェクト        
        public List<GameObject> m_DefaultColorList = null;            // デフォカラーオブジェクト

        private eBELONGPARTY m_NowBelongPartyColor = eBELONGPARTY.UNKNOWN; // 現在の塔の色
        public bool m_isTowerEffectDebug = false;
        public eBELONGPARTY testBelongParty = eBELONGPARTY.NONE;
        // Use this for initialization
        void Awake()
        {

        }

        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {
            // Because of the cached colour, only the first frame after testBelongParty changes
            // actually switches any objects.
            if (m_isTowerEffectDebug)
            {
                ChangeTowerColor(testBelongParty);
            }
        }

        /// <summary>
        /// 塔の色を変える
        /// </summary>
        public void ChangeTowerEffectColor(eBELONGPARTY belongParty)
        {
        }

        /// <summary>
        /// 塔のエフェクト再生
        /// </summary>
        /// <param name="effName">塔のエフェクト名</param>
        public void PlayEffect(string effName)
        {
            // A linear search by GameObject name. Only the first match plays, later duplicates are
            // ignored, and an unknown name does nothing.
            foreach (var eff in m_EffectList)
            {
                if (eff.name == effName)
                {
                    eff.EffectOn();
                    break;
                }

            }
        }

        public void ChangeTowerColor(eBELONGPARTY belongParty)
        {
            // Returns without work when the party equals the cached colour. Because the cache
            // starts at UNKNOWN, the first call with any other party always applies.
            if (m_NowBelongPartyColor != belongParty)
            {
                // All three lists are deactivated first, so afterwards only the chosen list's
                // objects are active.
                foreach (var obj in m_FriendColorList)
                {
                    obj.SetActive(false);
                }
                foreach (var obj in m_EnemyColorList)
                {
                    obj.SetActive(false);
                }
                foreach (var obj in m_DefaultColorList)
                {
                    obj.SetActive(false);
                }

                switch (belongParty)
                {
                    case eBELONGPARTY.PLAYER:
                    case eBELONGPARTY.FRIEND:
                        foreach (var obj in m_FriendColorList)
                        {
                            obj.SetActive(true);
                        }
                        break;
                    // Example: ENEMY leaves only the enemy list active.
                    case eBELONGPARTY.ENEMY:
                        foreach (var obj in m_EnemyColorList)
                        {
                            obj.SetActive(true);
                        }
                        break;
                    // NONE, UNKNOWN and any other value show the default colour objects.
                    default:
                        foreach (var obj in m_DefaultColorList)
                        {
                            obj.SetActive(true);
                        }
                        break;
                }

                //色変更後は現在の塔の色を更新しておく
                m_NowBelongPartyColor = belongParty;
            }
        }
    }
}
