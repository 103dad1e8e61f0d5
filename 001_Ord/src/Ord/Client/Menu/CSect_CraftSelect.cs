/*
 * Craft mode selection screen, shown at the hometown temple. OnBind aims the camera at the
 * temple's zoom point, either at once or, after a hometown reload, in Update once the download
 * finishes. Each craft button locks further input through m_bChange, starts a request on CCraft
 * and records the section to open. When Update sees the request finish, success starts a short
 * camera zoom and fade and then jumps. An error restores the header and unlocks the buttons.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Sound;
using Ord.Client.Common;
using Ord.Client.Render;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CraftSelect")]
    public class CSect_CraftSelect : CSect_Base
    {
        private CCraft m_cCraft = null;
        /// <summary>
        /// Counts the frames of the exit zoom; reset to 0 at the start of each zoom.
        /// </summary>
        private int m_iScaleCnt = 0;// カメラ縮小移動カウント
        /// <summary>
        /// The zoom ends on the frame where the counter reaches this value. Starting from 0, that
        /// is the sixth frame.
        /// </summary>
        private int SCALECNT = 6;//6フレームかけて縮小
        private int SCALEMIN = 30;//縮小移動バグ起きたので明示的に指定する
        /// <summary>
        /// The camera's minimum distance read in OnBind. It is restored after the zoom, which
        /// lowers the minimum to SCALEMIN for its duration.
        /// </summary>
        private float m_fDistanceMin = 0;
        /// <summary>
        /// The section opened after a successful request, set by the craft, disassembly and growth
        /// buttons.
        /// </summary>
        private string m_sJumpSection = null;
        /// <summary>
        /// True while the exit zoom runs in Update.
        /// </summary>
        private bool m_bSectionAct = false;
        /// <summary>
        /// Locks the buttons once one of them has been accepted. It is cleared in OnBind and when a
        /// request fails.
        /// </summary>
        private bool m_bChange = false;
        /// <summary>
        /// True while the hometown prefabs reload; Update finishes the hometown setup once the
        /// download completes.
        /// </summary>
        private bool m_bFadeWait = false;

        public override string Caption()
        {
            string sText = TextManager.Instance.GetText( eTEXT.HOMETOWN, 17 );
            return CTrs.T( sText );
        }


        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData ( CTrs.T("戻る"),    "BackButton",  "OnClickBackHome"),
                new CUIPartsData(CTrs.T("ヘルプ"),     "HelpButton",  "OnClickHelp"), 
                new CUIPartsData(CTrs.T("作成"),      "MenuPanel/Craft/UI_CraftMode/UnitCraft",  "OnClickUnitCraft"),
                new CUIPartsData(CTrs.T("破棄"),      "MenuPanel/Craft/UI_CraftMode/UnitDisassembly",  "OnClickUnitDisassembly"),
                new CUIPartsData(CTrs.T("成長"),      "MenuPanel/Craft/UI_CraftMode/UnitGrowth",  "OnClickUnitGrowth"),
                
            };
        }

        public override string[] MyPrefabName()
        {
            return new string[]
            {
                "MenuPanel/Craft",
                "MenuPanel/Craft/UI_CraftMode",
            };
        }

        public void OnClickBackHome()
        {
            // Back jumps to the main menu at once, without waiting for a request or playing the
            // zoom.
            if ( m_bChange || m_cCraft.m_bHelpMode )
            {
                return;
            }
            m_bChange = true;
            
            m_iScaleCnt = 0;
            OnClickJumpSect( Sect_MainMenu );
        }

        public void OnClickHelp()
        {
            if ( m_bChange || m_cCraft.m_bHelpMode )
            {
                return;
            }

            m_cCraft.CraftModeHelp();

        }

        public void OnClickUnitCraft()
        {
            if ( m_bChange )
            {
                return;
            }
            m_bChange = true;

            m_cCraft.ConnectCraftUnit();
            // Records a score count for category COUNT_ALL_SUM with id 104 before the jump target
            // is stored.
            CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 104, 1);
            m_sJumpSection = "CSect_Craft";
        }

        public void OnClickUnitDisassembly()
        {
            if ( m_bChange )
            {
                return;
            }
            m_bChange = true;
            
            // The jump waits for this request; Update reads m_sJumpSection only after m_bConnect
            // is seen while offline.
            m_cCraft.ConnectCraftDisassembly();
            m_sJumpSection = "CSect_CraftDisassembly";
        }

        public void OnClickUnitGrowth()
        {
            if ( m_bChange )
            {
                return;
            }
            m_bChange = true;
            // Records a COUNT_ALL_SUM score with id 90, then starts the request and sets
            // CSect_CraftGrowth as the target.
            CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 90, 1);
            m_cCraft.ConnectCraftDisassembly();
            m_sJumpSection = "CSect_CraftGrowth";
        }

        public override void OnBind()
        {
            base.OnBind();

            m_bChange =false;
            // 初めて押しのスタート
            if (CMenuMan.Instance.LastSect != Sect_MainMenu)
            {
                if (CStartUpLoad.Instance != null)
                {
                    CStartUpLoad.Instance.SetHomeTownPrefabs();
                    m_bFadeWait = true;
                    
                }
                else
                {
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().SetCompHometown();
                    CFadeManager.FadeIn( 0.2f, null, null );
                    m_bFadeWait = false;
                    // The camera is pulled to its minimum distance and centred on the temple's
                    // ZoomPoint child.
                    Vector3 v3TempTarget = GameObject.Find("Hometown_Temple").transform.FindChild("ZoomPoint").position;
                    m_fDistanceMin = CMenuMan.Instance.ViewController.GetCameraDistanceMin();
                    CMenuMan.Instance.ViewController.SetCameraDistance(m_fDistanceMin);
                    CMenuMan.Instance.ViewController.SetCameraCv(v3TempTarget);
                }
            }
            // 寺院にもう一度押しした状態
            else
            {
                // Coming from the main menu, the hometown is already loaded, so only the camera is
                // moved to the temple.
                Vector3 temp = GameObject.Find("Hometown_Temple").transform.FindChild("ZoomPoint").position;
                m_fDistanceMin = CMenuMan.Instance.ViewController.GetCameraDistanceMin();
                CMenuMan.Instance.ViewController.SetCameraDistance(m_fDistanceMin);
                CMenuMan.Instance.ViewController.SetCameraCv(temp);
            }
            // フェードが複数かかると困ります
            CHomeTown.s_bNoFade = false;
            CMenuMan.Header.RootObj.SetActive( true );
            CMenuMan.Header.HomeButton.SetActive( false );
            CMenuMan.Header.HelpButton.SetActive( true );
            CMenuMan.Header.BackButton.SetActive( true );
            
            // BGMON
            CHomeTown.HometownBGMOn();
            // Reports tutorial progress 59 after the header and BGM are set up.
            CCLConnect.Instance.ConnectTutorialProgressUpdate(59);
            
        }

        public override void OnSeparate()
        {
            // プレハブを初期化する。
            m_cCraft = null;
            base.OnSeparate();
        }

        public override void Update()
        {
            base.Update();
            if (m_bIsReadyUpdate)
            {
                if (m_cCraft == null)
                {
                    // The first prefab here is the Craft panel, because this section lists it
                    // before UI_CraftMode.
                    m_cCraft = m_oMyPrefabs[0].GetComponent<CCraft>() as CCraft;
                    m_cCraft.ModeDisp();
                    if (CDebugParam.Instance.Tutorial.TutorialOn)
                    {
                        m_cCraft.CheckMakeUnitTitle();
                    }
                    // The disassembly title is unlocked when the tutorial is off or has reached
                    // state 97, and the growth title at state 89. For example, state 90 unlocks
                    // growth but not disassembly.
                    if ((CDebugParam.Instance.Tutorial.TutorialOn == false) || (CCLConnect.Instance.m_iTutorialState >= 97))
                    {
                        m_cCraft.SetDisassemblyTitle(true);
                    }
                    else
                    {
                        m_cCraft.SetDisassemblyTitle(false);
                    }
                    if ((CDebugParam.Instance.Tutorial.TutorialOn == false) || (CCLConnect.Instance.m_iTutorialState >= 89))
                    {
                        m_cCraft.SetGrowthTitle(true);
                    }
                    else
                    {
                        m_cCraft.SetGrowthTitle(false);
                    }
                    CTutorial.Instance.CheckIconCraftMode();
                }
                else
                {
                    // This is the deferred half of OnBind's reload path. It runs once the download
                    // completes, applying the same hometown completion, fade in and camera
                    // placement.
                    if (( m_bFadeWait ) && (CStartUpLoad.Instance.m_bDownloadCompHomeTown))
                    {
                        CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().SetCompHometown();
                        m_bFadeWait = false;
                        CFadeManager.FadeIn( 0.2f, null, null );
                        Vector3 v3TempTarget = GameObject.Find("Hometown_Temple").transform.FindChild("ZoomPoint").position;
                        m_fDistanceMin = CMenuMan.Instance.ViewController.GetCameraDistanceMin();
                        CMenuMan.Instance.ViewController.SetCameraDistance(m_fDistanceMin);
                        CMenuMan.Instance.ViewController.SetCameraCv(v3TempTarget);
                    }
                    // A request counts as finished when CCraft's connect flag is set and
                    // CCLConnect is no longer online. The flag is cleared first, so this block
                    // runs once for each request.
                    if (( m_cCraft.m_bConnect ) && (CCLConnect.Instance.IsOnline == false))
                    {
                        m_cCraft.m_bConnect = false;
                        if ( !CCLConnect.Instance.m_bConnectError )
                        {
                            CSoundMan.Play( "SE_c_0007" );
                            m_iScaleCnt = 0;
                            m_bSectionAct = true;
                            // Success plays a sound, lowers the camera's minimum distance to
                            // SCALEMIN, fades out over 0.2 seconds and starts the zoom.
                            CMenuMan.Instance.ViewController.SetCameraDistanceMin(SCALEMIN);
                            CFadeManager.FadeOut( 0.2f, null, null );
                        }
                        else
                        {
                            // On an error, an error sound plays, the header is shown again and
                            // m_bChange is cleared, so the buttons accept input again.
                            CSoundMan.Play("SE_b_0082");
                            CMenuMan.Header.RootObj.SetActive(true);
                            CHomeTown.s_bNoFade = false;
                            m_bChange = false;
                        }
                    }
                    
                    if ( m_bSectionAct )
                    {
                        // Each frame passes half of the gap between the minimum and current
                        // distance to AddLength. For example, a minimum of 30 and a current
                        // distance of 100 gives -35.
                        float fCameraNeedMove = ( CMenuMan.Instance.ViewController.GetCameraDistanceMin() - CMenuMan.Instance.ViewController.GetCameraDistance() ) / 2;
                        CMenuMan.Instance.ViewController.AddLength( fCameraNeedMove );

                        
                        m_iScaleCnt ++;
                        if ( m_iScaleCnt >= SCALECNT )
                        {
                            // アップロードカメラが制御される不具合対応
                            m_bSectionAct = false;
                            // The original minimum distance is restored before the hometown
                            // prefabs are deleted and the jump is made.
                            CMenuMan.Instance.ViewController.SetCameraDistanceMin(m_fDistanceMin);
                            if (CStartUpLoad.Instance != null)
                            {
				                CStartUpLoad.Instance.DeleteHometownPrefabs();
			                }
                            OnClickJumpSect(m_sJumpSection);
                        }
                    }
                    
                }
            }
        }
    }
}
