/*
 * Shows the battle record screen from MenuPanel/BattleRecord; on the first update it gets
 * CCollectionBattleRecord from m_oMyPrefabs[0] and initializes it. Both button handlers ignore
 * their sectName argument: Back always goes to CSect_CollectionMenu and Home to Sect_MainMenu.
 * Help starts the "RecordHelp" tutorial FSM.
 */
using Ord.Client.Menu;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CollectionBattleRecord")]
    public class CSect_CollectionBattleRecord : CSect_Base
    {
        CCollectionBattleRecord m_cCollectionBattleRecord;

        public CSect_CollectionBattleRecord()
        {
        }

        // UIテーブルを指定
        protected override void GUITable()
        {
            // The Back entry lists Sect_MainMenu, but OnClickJumpSectBack ignores it and goes to
            // CSect_CollectionMenu.
            m_pData = new CSect_Base.CUIPartsData[]
            {
                new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectBack", CSect_Base.Sect_MainMenu),// メインメニューへ戻る
                new CSect_Base.CUIPartsData(CTrs.T("ヘルプ"), "HelpButton", "OnClickCollectionMissionHelp", null),
                new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome", CSect_Base.Sect_MainMenu),// ホームへ戻る
            };
        }

        public override string Caption() {
            string sKey = TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 53);
            return CTrs.T(sKey);
        }

        public override string[] MyPrefabName() { return new string[] { "MenuPanel/BattleRecord" }; }

        public override void OnBind()
        {
            base.OnBind();
            // Locks the camera and shows the header with its Help button while the record is
            // displayed.
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(true);
        }

        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();

            InitializeCollectionBattleRecord();
        }
        
        void InitializeCollectionBattleRecord()
        {
            m_cCollectionBattleRecord = m_oMyPrefabs[0].GetComponent<CCollectionBattleRecord>();
            m_cCollectionBattleRecord.Initialize();
        }
        
        /// <summary>
        /// Empty; OnSeparate still calls it on every leave.
        /// </summary>
        void FinalizeCollectionBattleRecord()
        {
        }

        public override void OnSeparate()
        {
            base.OnSeparate();

            FinalizeCollectionBattleRecord();
        }

        public override void Update()
        {
            base.Update();
        }

        public void OnClickJumpSectBack(string sectName)
        {
            // The sectName argument is not used; the target is fixed.
            OnClickJumpSect("CSect_CollectionMenu");
        }
        public void OnClickJumpSectBackHome(string sectName)
        {


            OnClickJumpSect(CSect_Base.Sect_MainMenu);
        }

        public void OnClickCollectionMissionHelp()
        {
			CTutorial.Instance.StartPlaymakerFSM("RecordHelp");
        }
    }
}
