/*
 * Draws one battle unit stone: cost, HP/attack/level labels, HP bar, skill gauge, selection and
 * readiness markers, and the frame with its masked illustration. CUIUnitSlotManager calls
 * SetStoneData every frame, and each setter compares the new value with the one it last applied,
 * so widgets change, sounds play and assets load only when something changed. Sortie state decides
 * which parts are shown and how bright the stone is; the skill gauge and selection together decide
 * the illustration's brightness and whether the cooldown label shows. Masks and illustrations come
 * from asset bundles, either at once or through the callbacks at the end, and the one-shot
 * animations go to CUIUnitStoneOneShotActions.
 */
using UnityEngine;
using Ord.Client.Sound;
using Ord.Client.Render.Data;
using Ord.Common.Enum;

namespace Ord.Client.Render.UI
{
    public class CUIUnitStone : MonoBehaviour
    {
        /**  カードそのもののゲームオブジェクト  */
        [SerializeField]
        private GameObject m_UnitStoneMainObject = null;
        public GameObject StoneMain { get { return m_UnitStoneMainObject; } }

        /**  配置コストのラベル  */
        [SerializeField]
        private UILabel m_CostNumLabel = null;
        /// <summary>
        /// Last cost written to the label; SetCostNumber only rewrites the label when the new cost
        /// differs.
        /// </summary>
        private int m_CostNum;

        /**  HPバー  */
        [SerializeField]
        private CUICardHPBarController m_HpBarController = null;

        /**  状態異常アイコン  */
        [SerializeField]
        private CAbnormalStatusIcon m_StatusIcon = null;

        /**  ユニットストーンイラスト  */
        [SerializeField]
        private UITexture m_UnitIllustTexture = null;
        /// <summary>
        /// Write-only. A texture is requested only when no texture is set or the name differs from
        /// the current texture's name, so writing the same name every frame doesn't reload it.
        /// GetABTexture's result is assigned at once, and GetABUnitIllust may replace it when the
        /// bundle arrives.
        /// </summary>
        private string UnitIllustName
        {
            set
            {
                if (m_UnitIllustTexture.mainTexture != null)
                {
                    if(m_UnitIllustTexture.mainTexture.name != value)
                        m_UnitIllustTexture.mainTexture = CRenderDef.GetABTexture(value, GetABUnitIllust);

                    if (CRenderSetting.Instance.OutLogUnitStoneName)
                    {
                        string tex = "-----LoadTextureValue:" + value + "m_UnitIllustTexture.mainTexture:"+ m_UnitIllustTexture.mainTexture.name;
                        ConsoleInput.AddText(tex);
                    }
                }
                else
                {
                    m_UnitIllustTexture.mainTexture = CRenderDef.GetABTexture(value, GetABUnitIllust);
                }
            }
        }
        /**  スキルゲージ変動バー  */
        [SerializeField]
        private UISprite m_SkillGuageSprite = null;
        /// <summary>
        /// Set once the gauge reaches 1.0 while the unit is in the field; Select and SkillGuage
        /// read it to choose the illustration brightness and whether to show the cooldown label.
        /// </summary>
        private bool m_isSkillGuageMax = false;

        /**  各ユニットフレーム  */
        [SerializeField]
        private UISprite m_Frame = null;
        /// <summary>
        /// Last type and rarity applied by SetUnitStoneFrame; they start as NONE so the first call
        /// with a real type builds the frame.
        /// </summary>
        private Ord.Common.Enum.eUNIT_TYPE m_NowFrameType = Ord.Common.Enum.eUNIT_TYPE.NONE;
        private Ord.Common.Enum.eRARITY m_NowRarityType = Ord.Common.Enum.eRARITY.NONE;

        /**  スキル発動クールタイム表示ラベル  */
        [SerializeField]
        private UILabel m_SkillCoolTimeLabel = null;
        private int m_SkillCoolTime;

        /**  HP,Atk,Lvラベル  */
        [SerializeField]
        private UILabel m_HPLabel = null;
        [SerializeField]
        private UILabel m_AtkLabel = null;
        [SerializeField]
        private UILabel m_LvLabel = null;
        private int m_HPValue;
        private int m_AtkValue;
        private int m_LvValue;

        /**  エスケープ進捗状況バー  */
        [SerializeField]
        private UISlider m_EscapeBarSlider = null;

        /**  選択状態表示パーツ  */
        [SerializeField]
        private GameObject m_StateSelect = null;
        private bool m_isSelect = false;
        /// <summary>
        /// Acts only when the value changes. Selecting plays a sound, dims the illustration to half
        /// unless the gauge is full, shows the cooldown label only while the gauge isn't full, and
        /// swaps the illustration for the skill icon named in SkillExplanationData. Deselecting
        /// sets the brightness from the sortie state and hides the label. The unit's own
        /// illustration comes back through SetStoneData.
        /// </summary>
        public bool Select
        {
            get
            {
                return m_isSelect;
            }
            set
            {
                if (m_isSelect != value)
                {
                    m_isSelect = value;
                    m_StateSelect.SetActive(value);
                    if (m_isSelect == true)
                    {
                        //ユニットが選択された際に実行する処理
                        CSoundMan.Play("SE_b_0007");
                        float tempColorRate = (m_isSkillGuageMax) ? 1.0f : 0.5f;
                        SetUnitIllustColor(tempColorRate);

                        m_SkillCoolTimeLabel.gameObject.SetActive(!m_isSkillGuageMax);

                        UnitIllustName = CRenderData.SkillExplanationData.m_SkillIconSpriteName;

                    }
                    else
                    {
                        float tempColorRate = (m_isSortie) ? 1.0f : 0.5f;
                        SetUnitIllustColor(tempColorRate);

                        m_SkillCoolTimeLabel.gameObject.SetActive(false);
                    }
                }
            }
        }

        /**  出撃準備状態表示パーツ  */
        [SerializeField]
        private GameObject m_StateSortieReady = null;
        private bool m_isSortieReady = false;
        private bool m_isSortie = false;
        private bool SortieReady
        {
            set
            {
                if (m_isSortieReady != value)
                {
                    m_isSortieReady = value;
                    m_StateSortieReady.SetActive(value);
                }
            }
        }

        /**  スキル発動可能表示パーツ  */
        [SerializeField]
        private GameObject m_StateSkillShotOK = null;
        private bool m_isSkillShotOK = false;
        /// <summary>
        /// On false to true it plays the ready sound and keeps the playback handle, so the change
        /// back to false, or ResetData, can stop that sound.
        /// </summary>
        private bool SkillReady
        {
            set
            {
                if (m_isSkillShotOK != value)
                {
                    m_isSkillShotOK = value;
                    m_StateSkillShotOK.SetActive(value);

                    if (m_isSkillShotOK == true)
                    {
                        m_PlaybackSkillReady = CSoundMan.Play("SE_b_0045");
                    }
                    else
                    {
                        CSoundMan.Stop(m_PlaybackSkillReady, false);
                    }
                }
            }
        }

        /**  HPバー制御プロパティ  */
        private float HealthBar
        {
            set
            {
                m_HpBarController.SetHpBarValue(value);
            }
        }

        /**  SPゲージ制御プロパティ(1.0f:Skill発動OKを意味する)  */
        private float SkillGuage
        {
            set
            {
                if (m_isSortie == true)
                {
                    if (value >= 1.0f)
                    {
                        //初回のフラグチェック(0.0f->1.0f)
                        if (m_isSkillGuageMax == false)
                        {
                            //スキルゲージゲージ描画をクリア
                            m_SkillGuageSprite.color = Color.white;
                            m_SkillGuageSprite.fillAmount = value;

                            //ゲージ終了SE
                            CSoundMan.Play("SE_b_0044");

                            //スキル使用可能な状態を表示する
                            SetUnitIllustColor(1.0f);
                            m_SkillCoolTimeLabel.gameObject.SetActive(false);
                        }
                        m_isSkillGuageMax = true;
                    }
                    else
                    {
                        //フラグをクリアする際に、1.0fになった際に付随するアクションをクリア
                        if (m_isSkillGuageMax == true)
                        {
                            m_SkillGuageSprite.color = Color.gray;
                            m_isSkillGuageMax = false;
                            if(m_isSelect == true)
                            {
                                SetUnitIllustColor(0.5f);
                                m_SkillCoolTimeLabel.gameObject.SetActive(true);
                            }
                        }

                        m_SkillGuageSprite.fillAmount = value;
                    }
                }

            }
        }

        /**  各ワンショットアクション管理クラス  */
        private CUIUnitStoneOneShotActions m_OneShot;

        /**   合わせるためのフレームのスプライト   */
        public UISprite[] m_ChangeLightFrameSprite = null;

        /**  ユニットイラスト用マスクマテリアル  */
        public Material m_AttackMaskMaterial = null;
        public Material m_RangeMaskMaterial = null;
        public Material m_SupportMaskMaterial = null;

        /**   スキル発動可能時のサウンドの再生管理   */
        private CriAtomExPlayback m_PlaybackSkillReady;

        void Awake()
        {
            // Children are found by fixed paths, which overrides the serialized illustration
            // field; the prefab must contain both paths.
            m_OneShot = transform.FindChild( "OneShotActions" ).GetComponent<CUIUnitStoneOneShotActions>();

            m_UnitIllustTexture = transform.FindChild( "UnitStoneMain/Unit_Illust" ).GetComponent<UITexture>();
        }

        void Start()
        {
            m_CostNum = 0;
        }

        void Update()
        {
            if (m_isSelect == true)
            {
            }

        }

        //データリセット
        public void ResetData()
        {
            m_CostNum = 0;
            HealthBar = 1.0f;
            SkillGuage = 0.0f;
            // SkillGuage does nothing unless the unit is in the field, so the gauge colour and the
            // max flag are reset directly here.
            m_SkillGuageSprite.color = Color.gray;
            m_isSkillGuageMax = false;
            // These setters act only on a change, so they clear markers and stop the ready sound
            // only when those are active.
            Select = false;
            SkillReady = false;
            SortieReady = false;
            // Shows the cost label, hides the HP bar and gauge, and sets half brightness.
            SetSortieStateChange(false);
            m_UnitStoneMainObject.SetActive(true);
            m_OneShot.ResetData();
            CSoundMan.Stop(m_PlaybackSkillReady, false);
        }

        //UICardController.RenderDataを参照して描画する
        public void SetStoneData(Ord.Client.Render.Data.RenderClass.CUIStoneData data)
        {
            // A hidden stone returns here, so none of its cached values are updated while it is
            // hidden.
            m_UnitStoneMainObject.SetActive(data.m_isRender);
            if (data.m_isRender != true)
                return;

            //配置コスト
            SetCostNumber(data.m_PlayCost);

            //3つのパラメータ
            SetStatusLabel(data.m_UnitHP, data.m_UnitAtk, data.m_UnitLv);

            //持つ状態
            Select = data.m_isSelect;
            SkillReady = data.m_isSkillReady;
            SortieReady = data.m_isSortieReady;
            HealthBar = data.m_HPNow;
            SkillGuage = data.m_SPNow;

            SetUnitStoneFrame(data.m_UnitType, data.m_eRarity);

            // While selected with the skill explanation shown, only the cooldown number updates
            // and the illustration keeps the skill icon; otherwise the illustration follows the
            // unit's data.
            if( m_isSelect == true && CRenderData.SkillExplanationData.m_isView == true )
            {
                m_SkillCoolTime = (int)data.m_SkillCoolTime;
                m_SkillCoolTimeLabel.text = m_SkillCoolTime.ToString();

            }
            else
            {
              if ( CRenderSetting.Instance.OutLogUnitStoneName )
              {
                  string tex = "-----SetUnitIllustName:" + data.m_IllustName;
                  ConsoleInput.AddText( tex );
              }
              UnitIllustName = data.m_IllustName;
            }

            // Applied last and only on a change; it sets frame and illustration colour, overriding
            // the brightness from Select or the gauge until one of them changes again.
            if (m_isSortie != data.m_isSortie)
            {
                SetSortieStateChange(data.m_isSortie);
            }
        }

        //出撃状態の変更で表示内容を変える
        public void SetSortieStateChange(bool isSortie)
        {
            m_isSortie = isSortie;
            SetSortieUIChange(m_isSortie);
            float tempRate = (m_isSortie) ? 1.0f : 0.5f;
            SetStoneColorRate(tempRate);
        }
        private void SetSortieUIChange(bool isSortie)
        {
            m_HpBarController.gameObject.SetActive(isSortie);
            m_SkillGuageSprite.gameObject.SetActive(isSortie);

            m_CostNumLabel.gameObject.SetActive(!isSortie);
        }

        //ユニットストーンのフレーム画像を変更する
        public void SetUnitStoneFrame(Ord.Common.Enum.eUNIT_TYPE eUnitType, Ord.Common.Enum.eRARITY rarity)
        {
            // Rebuilds only when the type or rarity changed. If the type's mask isn't cached, it
            // requests the mask and returns before recording type and rarity, so the next
            // per-frame call retries and applies the material stored by the callback. The light
            // sprites have already switched by then. Example: RANGE with SUPER_RARE and the mask
            // cached gives the Range mask and Range_Frame_SR.
            if (m_NowFrameType != eUnitType || m_NowRarityType != rarity)
            {
                string tempSpriteStr;
                switch (eUnitType)
                {
                    // An unknown type logs a message and gets Attack_Frame, but its light sprites
                    // and illustration material stay unchanged.
                    default:
                        Debug.Log("ユニットフレームの指定が不正です。Attackerを適用します。");
                        tempSpriteStr = "Attack_Frame";
                        break;
                    case Ord.Common.Enum.eUNIT_TYPE.ATTACKER:
                        ChangeFrameSprite("Attack");
                        if (m_AttackMaskMaterial == null)
                        {
                            m_AttackMaskMaterial = CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Attack", GetMaskMaterial_Attack ) as Material;
                            return;
                        }
                        else
                        {
                            m_UnitIllustTexture.material = m_AttackMaskMaterial;
                        }
                        tempSpriteStr = "Attack_Frame";

                        break;
                    case Ord.Common.Enum.eUNIT_TYPE.RANGE:
                        ChangeFrameSprite("Range");
                        if (m_RangeMaskMaterial == null)
                        {
                            m_RangeMaskMaterial = CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Range", GetMaskMaterial_Range ) as Material;
                            return;
                        }
                        else
                        {
                            m_UnitIllustTexture.material = m_RangeMaskMaterial;
                        }
                        tempSpriteStr = "Range_Frame";

                        break;
                    case Ord.Common.Enum.eUNIT_TYPE.SUPPORT:
                        ChangeFrameSprite("Support");
                        if (m_SupportMaskMaterial == null)
                        {
                            m_SupportMaskMaterial = CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Support", GetMaskMaterial_Support ) as Material;
                            return;
                        }
                        else
                        {
                            m_UnitIllustTexture.material = m_SupportMaskMaterial;
                        }
                        tempSpriteStr = "Support_Frame";

                        break;
                }

                switch (rarity)
                {
                    case Ord.Common.Enum.eRARITY.COMMON:
                        tempSpriteStr += "_C";
                        break;
                    case Ord.Common.Enum.eRARITY.UNCOMMON:
                        tempSpriteStr += "_UC";
                        break;
                    case Ord.Common.Enum.eRARITY.RARE:
                        tempSpriteStr += "_R";
                        break;
                    case Ord.Common.Enum.eRARITY.SUPER_RARE:
                        tempSpriteStr += "_SR";
                        break;
                    // Unknown rarities get the common suffix.
                    default:
                        tempSpriteStr += "_C";
                        break;
                }

                m_Frame.spriteName = tempSpriteStr;

                m_NowFrameType = eUnitType;
                m_NowRarityType = rarity;
            }
        }
        /// <summary>
        /// Example: "Attack" sets Frame_light_Attack on each light frame, sets Guage_tama_Attack on
        /// the gauge, and passes the same type to the one-shot frames.
        /// </summary>
        private void ChangeFrameSprite(string type)
        {
            for (int i = 0; i < m_ChangeLightFrameSprite.Length; ++i)
            {
                m_ChangeLightFrameSprite[i].spriteName = "Frame_light_" + type;
            }
            m_SkillGuageSprite.spriteName = "Guage_tama_" + type;
            m_OneShot.ChangeFrameSprite(type);
        }

        //コストのみ変える
        public void SetCostNumber(int costNum)
        {
            if (m_CostNum != costNum)
            {
                m_CostNumLabel.text = costNum.ToString();
                m_CostNum = costNum;
            }
        }

        //三つ合わせて変える
        public void SetStatusLabel(int hp, int atk, int lv)
        {
            // Updates all three labels when any value changes; the level label reads, for example,
            // "Lv12", and is hidden for a level of 0 or below.
            if (m_HPValue != hp || m_AtkValue != atk || m_LvValue != lv)
            {
                m_HPLabel.text = hp.ToString();
                m_AtkLabel.text = atk.ToString(); ;
                m_LvLabel.text = "Lv" + lv.ToString();
                m_HPValue = hp;
                m_AtkValue = atk;
                m_LvValue = lv;
                if (lv > 0)
                {
                    m_LvLabel.gameObject.SetActive(true);
                }
                else
                {
                    m_LvLabel.gameObject.SetActive(false);
                }
            }
        }

        //エスケープ進捗バーを変更する
        public void SetEscapeGuage( float value, bool isRender )
        {
            // The bar value is set even when the bar is hidden.
            m_EscapeBarSlider.gameObject.SetActive(isRender);
            m_EscapeBarSlider.value = value;
        }

        /// <summary>
        /// 状態異常アイコンの追加
        /// </summary>
        /// <param name="icon"></param>
        public void AddStatusIcon(eCONDITION_ICON icon)
        {
            m_StatusIcon.AddStatusIcon(icon);
        }

        //出撃アニメーション
        public void PlayUnitSortie()
        {
            // Passes the current frame sprite, texture and material, so the sortie animation looks
            // like this stone.
            m_OneShot.PlayUnitSortie( m_Frame.spriteName, m_UnitIllustTexture.mainTexture, m_UnitIllustTexture.material );
        }

        //出撃準備アニメーション
        public void PlayUnitSortieReady()
        {
            m_OneShot.PlayUnitSortieReady();
        }

        //出撃準備が不可アニメーション
        public void PlayUnitSortieFailed()
        {
            m_OneShot.PlayUnitSortieFailed();
        }

        //スキル使用時のアニメーション
        public void PlayInvocationSkill( bool autoSkill )
        {
            m_OneShot.PlayInvocationSkill( autoSkill );
        }

        //スキル使用ボタンが選択された際のアニメーション
        public void PlayInvocationSkillReady()
        {
            m_OneShot.PlayInvocationSkillReady();
        }

        //スキル使用ボタンが選択可能表示から、選択できない表示に戻る際のアニメーション
        public void PlayInvocationSkillFailed()
        {
            m_OneShot.PlayInvocationSkillFailed();
        }

        //ユニット交代(*ワンショットアニメーションなし)
        public float PlayReloadUnit(Ord.Common.Enum.eUNIT_TYPE nextType)
        {
            return m_OneShot.PlayReloadUnit(nextType);
        }

        //撃破アニメーション
        public float PlayDeathAnimation(Ord.Common.Enum.eELEMENT deathPatern)
        {
            return m_OneShot.PlayDeathAnimation(deathPatern);
        }

        //フレーム自身の合成
        private void SetStoneColorRate(float toColor)
        {
            // Scales white's RGB and keeps alpha at 1. Example: 0.5 gives (0.5, 0.5, 0.5, 1) on
            // both the frame and the illustration.
            Color tempColor = Color.white;

            tempColor.r *= toColor;
            tempColor.g *= toColor;
            tempColor.b *= toColor;
            tempColor.a = 1.0f;

            m_Frame.color = tempColor;
            m_UnitIllustTexture.color = tempColor;
        }

        private void SetUnitIllustColor(float toColor)
        {
            // Changes only the illustration; the frame keeps the colour from SetStoneColorRate.
            Color tempColor = Color.white;

            tempColor.r *= toColor;
            tempColor.g *= toColor;
            tempColor.b *= toColor;

            m_UnitIllustTexture.color = tempColor;
        }

        private void SetStoneAlphaRate(float toAlpha)
        {
            // Keeps RGB white and sets only the alpha on the frame and the illustration.
            Color tempColor = Color.white;

            tempColor.a = toAlpha;

            m_Frame.color = tempColor;
            m_UnitIllustTexture.alpha = toAlpha;
        }

        private void SetEffectToAnchorCenter()
        {
            m_OneShot.SetEffectToAnchorCenter();
        }

        void GetABUnitIllust( Object obj )
        {
          if ( CRenderSetting.Instance.OutLogUnitStoneName )
          {
            string tex = "-----AssetBundleCallBack:::" + obj;
            ConsoleInput.AddText( tex );
          }

          // A null result leaves the current illustration in place.
          if ( obj != null )
          {
            m_UnitIllustTexture.mainTexture = obj as Texture2D;
          }
        }

        void GetMaskMaterial_Attack( Object obj )
        {
            // The mask callbacks only store the material; a later SetUnitStoneFrame call applies
            // it to the illustration.
            if (obj != null)
            {
                m_AttackMaskMaterial = obj as Material;
            }
        }
        void GetMaskMaterial_Range( Object obj )
        {
            if (obj != null)
            {
                m_RangeMaskMaterial = obj as Material;
            }
        }

        void GetMaskMaterial_Support( Object obj )
        {
            if (obj != null)
            {

                m_SupportMaskMaterial = obj as Material;
            }
        }
    }
}
