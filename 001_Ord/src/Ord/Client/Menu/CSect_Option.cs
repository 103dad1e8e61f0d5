/*
 * Runs the option menu section. Its entries open child setting sections through JumpSectChild,
 * which sets m_bChild so that OnSeparate skips the base teardown and the BackBlack reset and only
 * plays a sound. The default entry resets settings through COption.AllDefault without leaving the
 * section. m_cOption is fetched from the first prefab on the first Update. OnBind locks the
 * LobiRec entry when the controller reports no support, and locks the FacebookButton_Sprite entry
 * on every bind.
 */
using Ord.Common;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Option")]
    public class CSect_Option : CSect_Base
    {
        /// <summary>
        /// ホーム＝&gt;オプション＝&gt;拡張オプション で、透明のブロッカーでボタンを押せないので対応
        /// </summary>
        bool m_bChild;

        /// <summary>
        /// Null until the first Update; JumpSectChildDefault and JumpSectHome dereference it.
        /// </summary>
        COption m_cOption;
        protected override void GUITable()
        {
            // The fourth value is the section name passed to the handler; JumpSectChildDefault
            // receives one but does not use it.
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("グラフィック設定")	     , "MenuPanel/Option/UI_OptionMenu/GraphicsButton_Sprite"	, "JumpSectChild",	"CSect_OptionGraphics"),
                new CUIPartsData(CTrs.T("サウンド設定")	         , "MenuPanel/Option/UI_OptionMenu/SoundsButton_Sprite"	    , "JumpSectChild",	"CSect_OptionSounds"),
                new CUIPartsData(CTrs.T("カメラ設定")	     , "MenuPanel/Option/UI_OptionMenu/CameraButton_Sprite"	, "JumpSectChild",	"CSect_OptionCamera"),
                new CUIPartsData(CTrs.T("デフォルト設定"),        "MenuPanel/Option/UI_OptionMenu/DefultButton_Sprite"  , "JumpSectChildDefault", "CSect_OptionDefault"),
                new CUIPartsData(CTrs.T("Facebook設定")	       ,  "MenuPanel/Option/UI_OptionMenu/FacebookButton_Sprite"     ,   "JumpSectChild",   "Csect_OptionFacebook"),  //2014/08/04 FASTAccessのOptionプレイマー復活
                new CUIPartsData(CTrs.T("LobiRec設定")	  ,  "MenuPanel/Option/UI_OptionMenu/LobiRecButton_Sprite"  ,  "JumpSectChild",  "CSect_OptionLobiRec"), //201309LobiRec


                new CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSect", "CSect_Config"),
                new CUIPartsData(CTrs.T("ホーム"), "HomeButton", "JumpSectHome"),

            };

        }

        public override void OnBind()
        {
            // Camera, home-town mode and the Help button are set before base.OnBind; OnSeparate
            // unlocks the camera and shows Help again.
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            CMenuMan.Instance.SetHomeTown(true);
            CMenuMan.Header.HelpButton.SetActive(false);
            base.OnBind();

            m_bChild = false;
            if (!CLobiRecController.Instance.IsSupported())
            {
                // The Lock overlay is shown and the UIButton disabled, so the entry can no longer
                // start its handler.
                CMenuMan.Instance.GetGUIParts("MenuPanel/Option/UI_OptionMenu/LobiRecButton_Sprite/Lock").SetActive(true);
                CMenuMan.Instance.GetGUIParts("MenuPanel/Option/UI_OptionMenu/LobiRecButton_Sprite").GetComponent<UIButton>().enabled = false;
            }

            CMenuMan.Instance.GetGUIParts("MenuPanel/Option/UI_OptionMenu/FacebookButton_Sprite/Lock").SetActive(true);
            CMenuMan.Instance.GetGUIParts("MenuPanel/Option/UI_OptionMenu/FacebookButton_Sprite").GetComponent<UIButton>().enabled = false;

        }

        public override string Caption()
        {
            return CTrs.T(Ord.Common.TextManager.Instance.GetText(eTEXT.HOMETOWN, 18));
        }

        public override string[] MyPrefabName()
        {
            return new string[] { 
                "MenuPanel/Option",
				 "MenuPanel/Option/UI_OptionMenu",
				"MenuPanel/Option/UI_OptionMenu/GraphicsButton_Sprite",
				"MenuPanel/Option/UI_OptionMenu/SoundsButton_Sprite",
				"MenuPanel/Option/UI_OptionMenu/CameraButton_Sprite",
				"MenuPanel/Option/UI_OptionMenu/DefultButton_Sprite",
				 "MenuPanel/Option/UI_OptionMenu/LobiRecButton_Sprite", //201309

            };
        }

        public override void OnSeparate()
        {
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);

            // Only a non-child exit clears BackBlack and runs the base teardown; a child jump just
            // plays SE_c_0002.
            if (!m_bChild)
            {
                CMenuMan.BackBlack = false;
                base.OnSeparate();

            }
            else
            {
                Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
            }              
            
            // Help is restored on both paths, with null checks.
            if(CMenuMan.Header != null && CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(true);
            }
        }

        public override void Update()
        {
            base.Update();

            if (m_cOption == null)
            {
                m_cOption = m_oMyPrefabs[0].GetComponent<COption>();
            }
        }

        public void JumpSectChild(string SectName)
        {
            m_bChild = true;
            // Hides m_oMyPrefabs[1], the UI_OptionMenu panel, before jumping, since the child path
            // skips the base teardown.
            m_oMyPrefabs[1].SetActive(false);
            OnClickJumpSect(SectName);
        }

        public void JumpSectChildDefault(string SectName)
        {
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
            // Stays in this section; the sound plays before the reset.
            m_cOption.AllDefault();
        }

        public void JumpSectHome()
        {
            m_cOption.GoHomeTown();
            // Clears the static flag owned by CSect_Config before heading to the main menu.
            CSect_Config.s_bOption = false;
            OnClickJumpSect(CSect_Base.Sect_MainMenu);
        }

    }//end Class CSect_Option

}
