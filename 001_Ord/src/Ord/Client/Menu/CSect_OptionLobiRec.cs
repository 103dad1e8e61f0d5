/*
 * Runs the LobiRec setting section. OnBind caches the controller, shows the on or off piece from
 * the saved SNS LobiRecMode, wires the Name_On and Name_Off buttons and snaps the camera to
 * DefaultPos at distance 470. Each toggle initializes the controller, swaps the pieces, enables or
 * disables recording, then loads, edits and saves the SNS data.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Render.UI;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_OptionLobiRec")]
    public class CSect_OptionLobiRec : CSect_OptionBase
    {
        /// <summary>
        /// The singleton cached in OnBind; both toggle handlers call it.
        /// </summary>
        CLobiRecController LobiRecController;
        /// <summary>
        /// Exactly one of the two pieces is active after OnBind and after each toggle.
        /// </summary>
        GameObject m_gPieceOn;
        GameObject m_gPieceOff;

        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る")       , "BackButton", "OnClickJumpSectOption" ),
                new CUIPartsData(CTrs.T("ホーム")     , "HomeButton", "JumpSectHome"  ),
                new CUIPartsData(CTrs.T("デフォルト") , "MenuPanel/Option/UI_OptionSetting/UI_LobiRecSetting/Default/Label_base", "OnClickDefault"   ),
            };
        }

        public override string Caption()
        {
            return CTrs.T(Ord.Common.TextManager.Instance.GetText(eTEXT.HOMETOWN, 40));
        }

        public override string[] MyPrefabName()
        {
            // The shared option panel, the LobiRec sub-panel and the black backdrop are loaded
            // with this section.
            return new string[] {
                "MenuPanel/Option/UI_OptionSetting",
                "MenuPanel/Option/UI_OptionSetting/UI_LobiRecSetting",
                "MenuPanel/MenuBackParts/BackBlack",
                "MenuPanel/Option",
             };
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnBind()
        {
            base.OnBind();

            LobiRecController = CLobiRecController.Instance;

            m_gPieceOn = CMenuMan.Instance.GetGUIParts("MenuPanel/Option/UI_OptionSetting/UI_LobiRecSetting/UIViewButton/Piece_On");
            m_gPieceOff = CMenuMan.Instance.GetGUIParts("MenuPanel/Option/UI_OptionSetting/UI_LobiRecSetting/UIViewButton/Piece_Off");
            // EventDelegate.Set replaces any earlier delegates on the buttons, so repeated binds
            // do not add duplicate handlers.
            EventDelegate.Set(CMenuMan.Instance.GetGUIParts("MenuPanel/Option/UI_OptionSetting/UI_LobiRecSetting/UIViewButton/Name_On").GetComponent<UIButton>().onClick, On_OnClicked);
            EventDelegate.Set(CMenuMan.Instance.GetGUIParts("MenuPanel/Option/UI_OptionSetting/UI_LobiRecSetting/UIViewButton/Name_Off").GetComponent<UIButton>().onClick, On_OffClicked);

            // Loaded before reading, so the piece reflects stored data, not a stale copy.
            CLocalSaveData.Load(CLocalSaveData.eDATATYPE.SNS);

            // Only the value 1 counts as on; 0 or any other value shows the off piece.
            if (CLocalSaveData.m_SaveData.SNS.LobiRecMode == 1)
            {
                m_gPieceOn.SetActive(true);
                m_gPieceOff.SetActive(false);
            }
            else
            {
                m_gPieceOn.SetActive(false);
                m_gPieceOff.SetActive(true);
            }

            //視点固定
            CMenuMan.Instance.ViewController.SetDisableCameraAutoMove(false);
            // The camera target comes from the local position of the scene object named
            // DefaultPos.
            Vector3 DefaultPosition = (GameObject.Find("DefaultPos")).transform.localPosition;
            CMenuMan.Instance.ViewController.SetCameraCv(DefaultPosition);
            // The forced distance of 470 is on only around InitCamera, so it applies to this one
            // initialization and is released right after.
            CMenuMan.Instance.ViewController.SetForceInitDistance(true, 470f);
            CMenuMan.Instance.ViewController.InitCamera();
            CMenuMan.Instance.ViewController.SetForceInitDistance(false, 470f);
            CMenuMan.Header.HomeButton.SetActive(true); 
        }

        public override void OnSeparate()
        {
            // Camera auto-move is set the same way on exit before the base teardown.
            CMenuMan.Instance.ViewController.SetDisableCameraAutoMove(false);
            base.OnSeparate();
        }
        
        private void On_OnClicked()
        {
            //LobiRecControllerのメソッドを呼び出し
            LobiRecController.Initialize();

            //ボタンの表示を変更
            m_gPieceOn.SetActive(true);
            m_gPieceOff.SetActive(false);

            // The controller is initialized before it is enabled; the off path does the same and
            // also closes the free-record button.
            LobiRecController.SetEnable(true);

            //セーブ
            CLocalSaveData.Load(CLocalSaveData.eDATATYPE.SNS);
            CLocalSaveData.m_SaveData.SNS.LobiRecMode = 1;
            CLocalSaveData.Save(CLocalSaveData.eDATATYPE.SNS);
        }

        private void On_OffClicked()
        {
            //LobiRecControllerのメソッドを呼び出し
            LobiRecController.Initialize();
            LobiRecController.CloseFreeRecordButton();

			//ボタンの表示を変更
            m_gPieceOn.SetActive(false);
            m_gPieceOff.SetActive(true);

            LobiRecController.SetEnable(false);

            //セーブ
            CLocalSaveData.Load(CLocalSaveData.eDATATYPE.SNS);
            CLocalSaveData.m_SaveData.SNS.LobiRecMode = 0;
            CLocalSaveData.Save(CLocalSaveData.eDATATYPE.SNS);

        }

        public void OnClickDefault()
        {

        }
    } // end class CSect_OptionLobiRec
}
