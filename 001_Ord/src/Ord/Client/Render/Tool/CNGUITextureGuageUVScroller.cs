/*
 * A UV-scrolling texture whose fillAmount copies a UISprite's fillAmount every frame, so the
 * moving texture fills only as far as that sprite does.
 */
using UnityEngine;

namespace Ord.Client.Render.Tool
{
    public class CNGUITextureGuageUVScroller : CNGUITextureUVScroller
    {
        public UISprite m_TargetFillSprite;

        protected override void Awake()
        {
            base.Awake();

            if (m_TargetFillSprite == null)
            {
                // Defaults to the UISprite on the parent object when none is assigned.
                m_TargetFillSprite = transform.parent.GetComponent<UISprite>();
            }
        }

        protected override void Update()
        {
            // 基底クラスのアップデート.
            base.Update();

            // Fillを同期させる.
            m_Texture.fillAmount = m_TargetFillSprite.fillAmount;
        }
    }
}
