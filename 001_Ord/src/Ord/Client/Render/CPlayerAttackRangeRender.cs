/*
 * Sizes, tints and swaps a child circle sprite to show the player's attack range. Awake finds the
 * sprite under the child "RangeSprite" and hides the object. After that, DrawPlayerAttackRange is
 * called with the range, whether an enemy is inside it, and whether to draw it at all. The colour
 * and sprite only change when the enemy-inside state flips.
 */
using UnityEngine;
using Ord.Client.Render.Data.RenderClass;

namespace Ord.Client.Render
{
    public class CPlayerAttackRangeRender : MonoBehaviour
    {
        tk2dSprite			m_Sprite = null;
        Vector3				m_vCircleSize = Vector3.one;
        bool				m_isRender = true;
        public Color		m_EnemyInColor = Color.red;
        public Color		m_DefaultColor = Color.green;
        bool				m_isEnemyInSprite = false;

        public string m_EnemyInSpriteName = string.Empty;
        public string m_DefaultSpriteName = string.Empty;

        /// <summary>
        /// Write-only. It calls SetActive only when the value actually changes, so repeated calls
        /// with the same flag cost nothing.
        /// </summary>
        public bool Render
        {
            set
            {
                if(this.m_isRender != value)
                {
                    this.m_isRender = value;
                    this.gameObject.SetActive(this.m_isRender);
                }
            }
        }

        void Awake()
        {
		
            this.m_Sprite = base.transform.FindChild("RangeSprite").GetComponent<tk2dSprite>();

            // This runs after m_isRender starts as true, so the change is detected and the object
            // really is deactivated on load.
            this.Render = false;
        }

        /// <summary>
        /// When isRender is false it returns right after hiding, so the scale and colour keep their
        /// last values until the next visible call.
        /// </summary>
        public void DrawPlayerAttackRange(float range, bool isEnemyIn, bool isRender)
        {
            this.Render = isRender;
            if(!isRender)
                return;

            // Only x and y follow the range, and z stays at 1. For example, range 3 gives a sprite
            // scale of (3, 3, 1).
            this.m_vCircleSize.x = range;
            this.m_vCircleSize.y = range;

            this.m_Sprite.scale = this.m_vCircleSize;

            // m_isEnemyInSprite starts false, so the first call with isEnemyIn false keeps
            // whatever colour and sprite the prefab already has.
            if(isEnemyIn != this.m_isEnemyInSprite)
            {
                this.m_isEnemyInSprite = isEnemyIn;
                if(this.m_isEnemyInSprite)
                {
                    this.m_Sprite.color = this.m_EnemyInColor;
                    // An empty name keeps the current sprite image and changes only its tint.
                    if(!string.IsNullOrEmpty(this.m_EnemyInSpriteName))
                    {
                        this.m_Sprite.SetSprite(this.m_EnemyInSpriteName);
                    }
                }
                else
                {
                    this.m_Sprite.color = this.m_DefaultColor;
                    if(!string.IsNullOrEmpty(this.m_DefaultSpriteName))
                    {
                        this.m_Sprite.SetSprite(this.m_DefaultSpriteName);
                    }
                }
            }
        }
    }
}
