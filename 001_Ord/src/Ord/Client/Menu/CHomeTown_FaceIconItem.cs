/*
 * Implements one face icon button. Awake caches the child texture and the selection sprite.
 * IconName and ResetIcon reload the texture through CRenderDef.GetABTexture only when the shown
 * texture's name differs, with GetABUnitIllust as the callback. Select toggles the highlight
 * sprite, and a click reports m_Id to the owning CHomeTown_FaceIcon, which sets both fields when
 * it registers the item.
 */
using Ord.Common;
using Ord.Component;
using System;
using UnityEngine;
using Ord.Client.Render;

namespace Ord.Client.Menu
{
    /// <summary>
    /// フェイスアイコン選択ボタンクラス
    /// </summary>
    public class CHomeTown_FaceIconItem : MonoBehaviour
    {
        /// <summary> 自身のTransform</summary>
        private Transform m_Trans = null;
        /// <summary> ユーザー表示上のID</summary>
        public int m_Id = 0;
        /// <summary> ボタン選択フラグ</summary>
        public bool m_isSelect = false;
        /// <summary> ボタンのゲームオブジェクト</summary>
        private GameObject m_goItem = null;
        /// <summary> アイコンのテクスチャ</summary>
        private UITexture m_IconTexture = null;
        /// <summary>選択状態のスプライト</summary>
        private UISprite m_spSelect = null;

        public CHomeTown_FaceIcon m_cHomeTownFaceIcon = null;


        public Transform Trans
        {
            get
            {
                return m_Trans;
            }
        }

        public string IconName
        {
            set
            {
                //何かが違うときは入れ替える
                if (m_IconTexture != null)
                {
                    // Comparing by texture name avoids reloading an icon that is already
                    // displayed.
                    if (m_IconTexture.mainTexture == null || m_IconTexture.mainTexture.name != value)
                    {
                        m_IconTexture.mainTexture = CRenderDef.GetABTexture(value, GetABUnitIllust);
                    }
                }
            }
        }

        /// <summary>
        /// 選択状態にする
        /// </summary>
        public bool Select
        {
            set
            {
                // The flag changes only together with the sprite, so without a Select child
                // m_isSelect stays false.
                if (m_isSelect != value && m_spSelect != null)
                {
                    m_spSelect.enabled = value;
                    m_isSelect = value;
                }
            }
        }

        /// <summary>
        /// キャラのアイコンを初期状態に戻す
        /// </summary>
        public void ResetIcon()
        {
            // The placeholder is loaded unless it is already the displayed texture.
            if (m_IconTexture != null && (m_IconTexture.mainTexture == null || m_IconTexture.mainTexture.name != "crd_base"))
            {
                m_IconTexture.mainTexture = CRenderDef.GetABTexture("crd_base", GetABUnitIllust);
            }
        }

        /// <summary>
        /// 非同期ロード完了
        /// </summary>
        /// <param name="cObj"></param>
        private void GetABUnitIllust(UnityEngine.Object cObj)
        {
            if (cObj != null)
            {
                // The cast throws InvalidCastException if the loaded object is not a Texture2D,
                // and a null result leaves the current texture in place.
                this.m_IconTexture.mainTexture = (Texture2D)cObj;
            }
            return;
        }


        private void Awake()
        {
            m_Trans = transform;
            // Expects the hierarchy Item/FaceTexture and Item/Select, and a missing child throws
            // NullReferenceException here.
            m_goItem =  transform.FindChild("Item").gameObject;
            m_IconTexture = m_goItem.transform.FindChild("FaceTexture").GetComponent<UITexture>();
            m_spSelect = m_goItem.transform.FindChild("Select").GetComponent<UISprite>();
        }

        private void OnClick()
        {
            // Requires m_cHomeTownFaceIcon to have been set by the owner in Start or AddItem.
            m_cHomeTownFaceIcon.SetSelectStatus(m_Id);
        }
    }
}
