/*
 * Shows the achievement screen from MenuPanel/Achievement; on the first update it gets
 * CCollectionMission from m_oMyPrefabs[0] and initializes it. OnSeparate finalizes it when it was
 * set. The Back and Home entries are both bound to OnClickJumpSectBackHome, which ignores its
 * argument and goes to Sect_MainMenu. OnClickJumpSectBack, which goes to CSect_CollectionMenu, is
 * not referenced in the table. Help resets the scroll and starts the "ChallengeHelp" FSM.
 */
using Ord.Client.Menu;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CollectionMission")]
    public class CSect_CollectionMission : CSect_Base
    {
        CCollectionMission m_cCollectionMission;

        public CSect_CollectionMission()
        {
        }

        // UIテーブルを指定
        protected override void GUITable()
        {
            // Both Back and Home call OnClickJumpSectBackHome, so either press leads to
            // Sect_MainMenu.
            m_pData = new CSect_Base.CUIPartsData[]
            {
                new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectBackHome", CSect_Base.Sect_MainMenu),// メインメニューへ戻る
                new CSect_Base.CUIPartsData(CTrs.T("ヘルプ"), "HelpButton", "OnClickCollectionMissionHelp", null),
                new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome", CSect_Base.Sect_MainMenu),// ホームへ戻る
            };
        }

        public override string Caption() {
            string sKey = TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 33);
            return CTrs.T(sKey);
        }

        public override string[] MyPrefabName() { return new string[] { "MenuPanel/Achievement" }; }

        public override void OnBind()
        {
            base.OnBind();

            // Shows the header with Back and Help, hides Home, and locks the camera.
            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(true);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            CMenuMan.Header.HomeButton.SetActive(false);
            CMenuMan.Header.BackButton.SetActive(true);
        }

        void InitializeCollectionMission()
        {
            m_cCollectionMission = m_oMyPrefabs[0].GetComponent<CCollectionMission>();
            m_cCollectionMission.Initialize();
        }
        
        void FinalizeCollectionMission()
        {
            // No null check here; the caller in OnSeparate guards it.
            m_cCollectionMission.FinalizeCollectionMission();
        }

        public override void OnSeparate()
        {
            // Finalize runs before base.OnSeparate, while m_cCollectionMission is still in place.
            // It is skipped if InitStartUpdate never ran.
            if (m_cCollectionMission != null)
                FinalizeCollectionMission();

            base.OnSeparate();
        }

        public override void Update ()
        {
            base.Update();
        }

        /// <summary>
        /// Not bound in GUITable here; the target is fixed and sectName is unused.
        /// </summary>
        public void OnClickJumpSectBack(string sectName)
        {
            OnClickJumpSect("CSect_CollectionMenu");
        }

        public void OnClickJumpSectBackHome(string sectName)
        {
            OnClickJumpSect(CSect_Base.Sect_MainMenu);
        }

        public void OnClickCollectionMissionHelp()
        {
            // The scroll is reset before the help FSM starts.
            m_cCollectionMission.ResetScroll();
            CTutorial.Instance.StartPlaymakerFSM("ChallengeHelp");
        }

        protected override void InitStartUpdate ()
        {
            base.InitStartUpdate();
            InitializeCollectionMission();
        }
    }
}
