/*
 * Scrolls the UV rectangle of the UITexture on this object in steps rather than every frame. Every
 * m_UpdateSpan seconds, x and y advance by the scroll speeds, and each coordinate is shifted back
 * by one after it passes ±1.
 */
using UnityEngine;

namespace Ord.Client.Render.Tool
{
    [RequireComponent(typeof(UITexture))]

	public class CNGUITextureUVScroller : MonoBehaviour
	{
        /// <summary> 更新間隔. </summary>
        [Range(0f, 1f)]
        public float m_UpdateSpan = 0.16f;

        /// <summary> X軸のスクロールの速度. </summary>
        [Range(0f, 1f)]
        public float m_ScrollSpeedX = 0.01f;

        /// <summary> Y軸のスクロールの速度. </summary>
        [Range(0f, 1f)]
        public float m_ScrollSpeedY = 0.01f;

        /// <summary> 対象のテクスチャ. </summary>
        protected UITexture m_Texture;

        /// <summary> 対象のウィジェット. </summary>
        protected UIWidget m_Widget;

        /// <summary> UV情報. </summary>
        private Rect m_UVRect;

        private float m_UpdateTime;

        /// <summary>
        /// Virtual so that subclasses can add setup after base.Awake. Scrolling starts from the
        /// texture's uvRect at that moment.
        /// </summary>
        protected virtual void Awake()
        {
            m_Texture = GetComponent<UITexture>();

            m_Widget = GetComponent<UIWidget>();

            m_UVRect = m_Texture.uvRect;

            m_UpdateTime = m_UpdateSpan;
        }


        void Start()
        {

        }

        protected virtual void Update()
        {
            // Example: a span of 0.16 and a speed of 0.01 move the UV by about 0.0625 per second,
            // whatever the frame rate. The timer resets to the span without carrying over the
            // overshoot.
            m_UpdateTime -= Time.deltaTime;
            if (m_UpdateTime <= 0f)
            {
                m_UpdateTime = m_UpdateSpan;

                m_UVRect.x += m_ScrollSpeedX;
                m_UVRect.y += m_ScrollSpeedY;
                // The rect is applied before the wrap. For example, x at 0.995 is shown as 1.005
                // for one step while the stored value becomes 0.005.
                m_Texture.uvRect = m_UVRect;

                if (m_UVRect.x > 1f)
                {
                    m_UVRect.x += -1f;
                }
                else if (m_UVRect.x < -1f)
                {
                    m_UVRect.x += +1f;
                }

                if (m_UVRect.y > 1f)
                {
                    m_UVRect.y += -1f;
                }
                else if (m_UVRect.y < -1f)
                {
                    m_UVRect.y += +1f;
                }
            }
        }
    }
}
