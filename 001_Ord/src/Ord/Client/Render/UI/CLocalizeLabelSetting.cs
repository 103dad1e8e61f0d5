/*
 * Adjusts the UILabel on this object once, at Start, for the language in the local save data.
 * Labels without a TrueType font are skipped, and an Arial font is first replaced with a font from
 * Resources. For languages other than SETTING and JAPANESE, labels using the Font Material and not
 * FOT-Caravale get a new font: the inspector font for English, an asset-bundle font for
 * traditional Chinese, and the Resources font otherwise. The first LocalizeSetting entry that
 * matches the language then applies spacing, style and effect. A bundle font that arrives later is
 * applied through CallBackGetABFont.
 */
using UnityEngine;
using System;
using Ord.Client;

namespace Ord.Client.Render.UI
{
    public class CLocalizeLabelSetting : MonoBehaviour
     {
        private UILabel m_Label;
        public Font m_EnglishLabel;
        /// <summary>
        /// Per-language overrides. Only the first entry whose eLang matches is applied; later
        /// entries for the same language are ignored.
        /// </summary>
        public stLocalizeSetting[] LocalizeSetting;

        [Serializable]
        public class stLocalizeSetting
        {
            public eLANGUAGE eLang;
            public int SpacingX;
            public int SpacingY;
            /// <summary>
            /// FontChange and EffectChange decide whether FontStyle and the three effect fields are
            /// applied. Spacing is always applied for a matching entry.
            /// </summary>
            public bool FontChange;
            public FontStyle FontStyle;
            public bool EffectChange;
            public UILabel.Effect Effect;
            public Color EffectColor;
            public Vector2 EffectXY;
        }

        void Awake()
        {
            // m_Label stays null when there is no UILabel, which makes Start return early.
            if (gameObject.GetComponent<UILabel>() != null)
            {
                m_Label = gameObject.GetComponent<UILabel>();
            }
        }

        void Start()
        {
            // ターゲット情報が不正/文字情報が不正ならば処理を行わない.
            if (m_Label == null || m_Label.trueTypeFont == null)
            {
                return;
            }

            // Set for every label with a TrueType font, before the language check, so Japanese
            // labels get it too.
            m_Label.keepCrispWhenShrunk = UILabel.Crispness.Never;

            //ArialのままだとUnicodeのみの扱いになるので、強制的にフォントを変更
            if (m_Label.trueTypeFont.name == "Arial")
            {
                m_Label.trueTypeFont = Resources.Load("UI/UI_Uploader/Font/FOT-TsukuGoPr5-D") as Font;
            }


            // 文字言語が日本語のままだったら処理を行わない.
            if(CLocalSaveData.m_SaveData.Other.UseLanguage == eLANGUAGE.SETTING
                || CLocalSaveData.m_SaveData.Other.UseLanguage == eLANGUAGE.JAPANESE)
            {
                return;
            }           

            // Only labels on the default font material, and not already using FOT-Caravale, have
            // their font swapped.
            if(m_Label.trueTypeFont != null && m_Label.material.name == "Font Material" && m_Label.trueTypeFont.name != "FOT-Caravale")
            {
                //英語・中国語簡体は基本的に不要ですがフォントを変更します
                if (CLocalSaveData.m_SaveData.Other.UseLanguage == eLANGUAGE.ENGLISH && m_EnglishLabel !=null)
                {
                    // English without m_EnglishLabel falls through to the Resources font in the
                    // last branch.
                    m_Label.trueTypeFont = m_EnglishLabel;
                }
                else if (CLocalSaveData.m_SaveData.Other.UseLanguage == eLANGUAGE.CHINESE_TRADITIONAL)
                {
                    // GetABFont may return the built-in Arial now and deliver the bundle font
                    // later through CallBackGetABFont.
                    m_Label.trueTypeFont = GetABFont("Microsoft_YaHei");
                }
                else
                {
                    m_Label.trueTypeFont = Resources.Load("UI/UI_Uploader/Font/FOT-TsukuGoPr5-D") as Font;
                }

            }

            // 各種設定.
            if (LocalizeSetting != null)
            {
                foreach (var setting in LocalizeSetting)
                {
                    // Reached whenever the language is neither SETTING nor JAPANESE, even if no
                    // font was swapped above.
                    if (setting.eLang == CLocalSaveData.m_SaveData.Other.UseLanguage)
                    {
                        m_Label.spacingX = setting.SpacingX;
                        m_Label.spacingY = setting.SpacingY;

                        if (setting.FontChange)
                        {
                            m_Label.fontStyle = setting.FontStyle;
                        }

                        if (setting.EffectChange)
                        {
                            m_Label.effectStyle = setting.Effect;
                            m_Label.effectColor = setting.EffectColor;
                            m_Label.effectDistance = setting.EffectXY;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns built-in Arial when the bundle manager is missing, when the name is null or
        /// empty, or when the font is not available yet. The bundle name and the asset name are the
        /// same.
        /// </summary>
        public UnityEngine.Font GetABFont(string fontName)
        {
            if (CAssetBundleManager.Instance == null)
            {
                //resourcesからフォントを読み込む
                return Resources.GetBuiltinResource<Font>("Arial.ttf");
            }

            if (!string.IsNullOrEmpty(fontName))
            {
                Font objActFont = CAssetBundleManager.Instance.DownloadAndGetAsset(fontName, fontName, CallBackGetABFont) as Font;

                if (objActFont != null)
                {
                    return objActFont;
                }
            }

            //resourcesからフォントを読み込む
            return Resources.GetBuiltinResource<Font>("Arial.ttf");
        }

        /// <summary>
        /// Replaces the label's font when the bundle font arrives; a null result keeps the interim
        /// font.
        /// </summary>
        public void CallBackGetABFont(object font)
        {
            if (font != null)
            {
                m_Label.trueTypeFont = font as Font;
            }
        }

    }
}
