/*
 * Shows a party's health bar, with one of four background sprites matched to the number of units
 * in the party. Other code pushes values through the HpGuage, UnitNum and Target setters, and
 * Update applies them through SetData once every three frames. SetBelongData turns the party's
 * side, team and boss flag into a colour name. SetGuageSpriteData then builds the bar and
 * background sprite names, depths and sizes from that name. Awake must have run before any of
 * this, since it finds all the child sprites by path.
 */
using System;
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Render.UI
{
/// <summary>
/// パーティの体力バー
/// </summary>
    public class CPartyHpBar : MonoBehaviour
    {
        // バーのスプライト
        UISprite m_BarSprite;

        // バーの背景スプライト
        UISprite m_BarBgSprite = null;
        UISprite m_BarBgSprite1 = null;
        UISprite m_BarBgSprite2 = null;
        UISprite m_BarBgSprite3 = null;
        UISprite m_BarBgSprite4 = null;
        /// <summary>
        /// This holds the unit count the visible background was chosen for, so SetData only
        /// switches backgrounds when UnitNum differs from it.
        /// </summary>
        int m_SetBgSpriteNo = 0;

        // スキル対象中スプライト
        UISprite m_SkillTargetSprite = null;

        // バーのスプライトサイズ
        public int m_PlayerHpBarWidth = 12;
        int m_PlayerHpBarHeight = 3;
        public int m_FriendHpBarWidth = 10;
        public int m_FriendHpBarHeight = 2;
        public int m_EnemyHpBarWidth = 10;
        int m_EnemyHpBarHeight = 2;
        public int m_BossHpBarWidth = 12;
        public int m_BossHpBarHeight = 1;

        // ゲージ計算の割合設定
        float	m_GuageRange = 1f;
        float m_HpValue = 0.0f;
        int		m_UnitNum = 0;
        /// <summary>
        /// This starts at 0, so the first Update already drops it to -1 and applies data at once.
        /// </summary>
        int		m_UpdateCount = 0;
	
        // ゲージ割合
        public float	HpGuage
        {
            set{this.m_HpValue = value;}
        }
        // ユニット人数
        public int	UnitNum
        {
            set{this.m_UnitNum = value;}
        }

        // スキルの対象か
        public bool	Target
        {
            set
            {
                // If SetData has not yet picked a background, this falls back to the "Bar" child
                // of the first background.
                this.m_SkillTargetSprite = this.m_SkillTargetSprite ?? this.m_BarBgSprite1.transform.FindChild("Bar").GetComponent<UISprite>();
                this.m_SkillTargetSprite.gameObject.SetActive(value);
            }
        }
        void Awake()
        {
            this.m_BarSprite = this.transform.FindChild("Object/Bar").GetComponent<UISprite>();
            this.m_BarBgSprite1 = this.transform.FindChild("Object/BackGround01").GetComponent<UISprite>();
            this.m_BarBgSprite2 = this.transform.FindChild("Object/BackGround02").GetComponent<UISprite>();
            this.m_BarBgSprite3 = this.transform.FindChild("Object/BackGround03").GetComponent<UISprite>();
            this.m_BarBgSprite4 = this.transform.FindChild("Object/BackGround04").GetComponent<UISprite>();

            this.m_BarBgSprite1.gameObject.SetActive(true);
            this.m_BarBgSprite2.gameObject.SetActive(false);
            this.m_BarBgSprite3.gameObject.SetActive(false);
            this.m_BarBgSprite4.gameObject.SetActive(false);

            this.m_BarBgSprite = this.m_BarBgSprite1;
            this.m_SetBgSpriteNo = 1;
            // Both counters start at 1 to match the background shown here, so the first SetData
            // does not switch anything unless UnitNum is set to another value.
            this.m_UnitNum = 1;
        }

        void Start()
        {
    }
	
        void Update() 
        {
            this.m_UpdateCount--;

            // After each refresh the counter goes back to 3, so data is applied on every third
            // frame.
            if(this.m_UpdateCount <= 0)
            {
                this.SetData();
                this.m_UpdateCount = 3;
            }

        }

        // データセット
        void SetData()
        {
            // バーに関しては毎回更新をかける
            this.m_BarSprite.fillAmount = this.m_HpValue * this.m_GuageRange;

            // The current background is hidden first, and the target sprite is looked up again
            // under the new one, so Target always acts on the visible background.
            if(this.m_SetBgSpriteNo != this.m_UnitNum)
            {
                this.m_BarBgSprite.gameObject.SetActive(false);
                switch(this.m_UnitNum)
                {
                    case 1:
                        this.m_BarBgSprite = this.m_BarBgSprite1;
                        this.m_SkillTargetSprite = this.m_BarBgSprite.transform.FindChild("Bar").GetComponent<UISprite>();
                        break;

                    case 2:
                        this.m_BarBgSprite = this.m_BarBgSprite2;
                        this.m_SkillTargetSprite = this.m_BarBgSprite.transform.FindChild("Bar").GetComponent<UISprite>();
                        break;

                    case 3:
                        this.m_BarBgSprite = this.m_BarBgSprite3;
                        this.m_SkillTargetSprite = this.m_BarBgSprite.transform.FindChild("Bar").GetComponent<UISprite>();
                        break;

                    case 4:
                        this.m_BarBgSprite = this.m_BarBgSprite4;
                        this.m_SkillTargetSprite = this.m_BarBgSprite.transform.FindChild("Bar").GetComponent<UISprite>();
                        break;

                    // A unit count above 4, or 0 or below, also shows the fourth background.
                    default:
                        this.m_BarBgSprite = this.m_BarBgSprite4;
                        this.m_SkillTargetSprite = this.m_BarBgSprite.transform.FindChild("Bar").GetComponent<UISprite>();
                        break;
                }
                this.m_BarBgSprite.gameObject.SetActive(true);
                this.m_SetBgSpriteNo = this.m_UnitNum;
            }
        }
	
	    public void SetBelongData(eBELONGPARTY belong, eTEAMID team, bool isBoss = false)
        {
            // A boss always uses "boss". Otherwise the player's own party uses "green", and other
            // parties are coloured by team, with an unknown team falling back to "boss".
            string partyColor = string.Empty;
            if(isBoss)
            {
                partyColor = "boss";
            }
            else
            {
                if(belong == eBELONGPARTY.PLAYER)
                {
                    partyColor = "green";
                }
                else
                {
                    switch(team)
                    {
                        case eTEAMID.WEST_TEAM:
                            partyColor = "blue";
                            break;
                        case eTEAMID.EAST_TEAM:
                            partyColor = "red";
                            break;
                        default:
                            partyColor = "boss";
                            break;
                    }
                }
            }
            this.SetGuageSpriteData(partyColor, belong, team);
        }
        public void SetGuageSpriteData(string spriteName, eBELONGPARTY belong, eTEAMID team)
        {
            // The bar name is fixed before any suffix is added to spriteName below. A player bar
            // is therefore "HP_green_s", while its backgrounds get the longer names.
            this.m_BarSprite.spriteName = "HP_" + spriteName + "_s";
            
            // Each branch below overwrites these defaults.
            int width = 10;
            int height = 2;
            if(spriteName == "green" || spriteName == "boss")
            {
                // Player and boss bars sit at depths 6 over 5, above the 4 over 3 used for friends
                // and enemies, so they draw on top where bars overlap.
                this.m_BarSprite.depth = 6;

                this.m_BarBgSprite.depth = 5;
                this.m_BarBgSprite1.depth = 5;
                this.m_BarBgSprite2.depth = 5;
                this.m_BarBgSprite3.depth = 5;
                this.m_BarBgSprite4.depth = 5;

                if(spriteName == "green")
                {
                    width = this.m_PlayerHpBarWidth;
                    height = this.m_PlayerHpBarHeight;
                    // A player on the WEST team gets backgrounds named "HP_base_green_blue01" to
                    // "04". A team that is neither WEST nor EAST adds no suffix.
                    switch(team)
                    {
                        case eTEAMID.WEST_TEAM:
                            spriteName += "_blue";
                            break;
                        case eTEAMID.EAST_TEAM:
                            spriteName += "_red";
                            break;
                    }
                }
                else
                {
                    width = this.m_BossHpBarWidth;
                    height = this.m_BossHpBarHeight;
                }
            }
            else
            {
                this.m_BarSprite.depth = 4;

                this.m_BarBgSprite.depth = 3;
                this.m_BarBgSprite1.depth = 3;
                this.m_BarBgSprite2.depth = 3;
                this.m_BarBgSprite3.depth = 3;
                this.m_BarBgSprite4.depth = 3;
                // Any side other than FRIEND gets enemy sizes. For example, an enemy on EAST
                // becomes "red_enemy", which gives "HP_base_red_enemy01".
                if(belong == eBELONGPARTY.FRIEND)
                {
                    width = this.m_FriendHpBarWidth;
                    height = this.m_FriendHpBarHeight;
                    spriteName += "_friend";
                }
                else
                {
                    width = this.m_EnemyHpBarWidth;
                    height = this.m_EnemyHpBarHeight;
                    spriteName += "_enemy";
                }
            }

            this.m_BarSprite.SetDimensions(width, height);
            // All four backgrounds are resized, not just the visible one, so a later switch in
            // SetData shows a correctly sized sprite.
            this.m_BarBgSprite.SetDimensions(width, height);
            this.m_BarBgSprite1.SetDimensions(width, height);
            this.m_BarBgSprite2.SetDimensions(width, height);
            this.m_BarBgSprite3.SetDimensions(width, height);
            this.m_BarBgSprite4.SetDimensions(width, height);

            // The D2 format pads the index to two digits. For example, "boss" and 1 give
            // "HP_base_boss01".
            this.m_BarBgSprite1.spriteName = string.Format("HP_base_{0}{1:D2}",spriteName,1);
            this.m_BarBgSprite2.spriteName = string.Format("HP_base_{0}{1:D2}",spriteName,2);
            this.m_BarBgSprite3.spriteName = string.Format("HP_base_{0}{1:D2}",spriteName,3);
            this.m_BarBgSprite4.spriteName =string.Format("HP_base_{0}{1:D2}",spriteName,4);
        }

    }

}
