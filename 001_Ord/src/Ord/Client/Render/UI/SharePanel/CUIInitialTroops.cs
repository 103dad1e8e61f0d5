/*
 * Runs the panel where the player picks one of three initial troop types in the tutorial. Open
 * enables theater input, shows the panel and re-arms m_bSend. A click sets m_bSend so further
 * clicks are ignored. It then calls CTutorial.ChangeTroops with 0, 1 or 2, stores 1, 2 or 3 in
 * m_iSelect, and starts CoTroopsChange. That coroutine waits for CTutorial.m_bChangeTroops to
 * clear. If a quest manager exists, it turns theater input off, fires the select event for the
 * choice and then evWAITNEXT, and it hides the panel. On a connection error it stops before any of
 * these events and leaves the panel shown.
 */
using UnityEngine;
using System.Collections;
using Ord.Client.Render.UI;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI.SharePanel
{
    /// <summary>
    /// 初期兵科選択
    /// </summary>
    public class CUIInitialTroops : MonoBehaviour
    {
        #region Singleton
        private static CUIInitialTroops s_instance;

        /// <summary>Singleton</summary>
        public static CUIInitialTroops Instance
        {
            get
            {
                if( s_instance == null )
                {
                    s_instance = CMenuMan.Instance.GetGUIParts( "SharePartsPanel/InitialTroopsChoice" ).GetComponent<CUIInitialTroops>();
                    // Awake is called directly so the buttons are wired even before Unity has run
                    // Awake on the panel.
                    s_instance.Awake();
                }

                return s_instance;
            }
        }
        #endregion



        //------------------------------------------------------------------
        private void Awake()
        {
            // Keeps an instance that is already registered.
            if( s_instance == null )
            {
                s_instance = this;
            }

            m_Obj = this.gameObject;

            UIButton tButton;
            Transform tItems = m_Obj.transform.FindChild("InitialTroopsChoice/Items");
            
            tButton = tItems.FindChild("Battle").GetComponent<UIButton>();
            // Clearing first leaves one delegate per button even when Awake runs twice, once from
            // the getter and once from Unity.
            tButton.onClick.Clear();
            tButton.onClick.Add( new EventDelegate( this, "OnClickBattle" ) );

            tButton = tItems.FindChild("Occupation").GetComponent<UIButton>();
            tButton.onClick.Clear();
            tButton.onClick.Add( new EventDelegate( this, "OnClickOccupation" ) );

            tButton = tItems.FindChild("Support").GetComponent<UIButton>();
            tButton.onClick.Clear();
            tButton.onClick.Add( new EventDelegate( this, "OnClickSupport" ) );
        }
        //------------------------------------------------------------------
        // ボタンのイネーブル設定
        public void EnableButton( bool flg )
        {
            // true includes buttons on inactive children.
            UIButton[] arrButton = m_Obj.GetComponentsInChildren<UIButton>(true);
            foreach (UIButton button in arrButton)
            {
                button.enabled = flg;
            }
        }
        //------------------------------------------------------------------
        public void OnClickBattle()
        {
            if (m_bSend)
            {
                return;
            }

            m_bSend = true;

            // 戦闘兵科
            CTutorial.Instance.ChangeTroops(0);
            // m_iSelect counts from 1 while ChangeTroops counts from 0, so a 1 here later fires
            // evCLICKSELECT0.
            m_iSelect = 1;
            StartCoroutine( CoTroopsChange() );
        }

        public void OnClickOccupation()
        {
            if (m_bSend)
            {
                return;
            }

            m_bSend = true;

            // 占領兵科
            CTutorial.Instance.ChangeTroops(1);
            m_iSelect = 2;
            StartCoroutine( CoTroopsChange() );
        }

        public void OnClickSupport()
        {
            if (m_bSend)
            {
                return;
            }

            m_bSend = true;

            // 支援兵科
            CTutorial.Instance.ChangeTroops(2);
            m_iSelect = 3;
            StartCoroutine(CoTroopsChange());
        }

        IEnumerator CoTroopsChange()
        {
            // Waits one frame per pass until the troop change finishes.
            while (CTutorial.Instance.m_bChangeTroops)
            {
                yield return 0;
            }

            if (CQuestMan.Instance != null)
            {
                CQuestMan.Instance.m_cTheater.SetTheaterInput(false, false);

                // On error the coroutine ends here. The panel stays active and m_bSend stays true,
                // so the buttons remain blocked.
                if (CCLConnect.Instance.m_bConnectError)
                {
                    yield break;
                }

                switch (m_iSelect)
                {
                    case 1:
                        CQuestMan.Instance.FireCallbackEvent("evCLICKSELECT0");	// 戦闘兵科
                        break;

                    case 2:
                        CQuestMan.Instance.FireCallbackEvent("evCLICKSELECT1");	// 占領兵科
                        break;

                    case 3:
                        CQuestMan.Instance.FireCallbackEvent("evCLICKSELECT2");	// 支援兵科
                        break;

                    // Any other value falls back to the battle event.
                    default:
                        CQuestMan.Instance.FireCallbackEvent("evCLICKSELECT0");	// 戦闘兵科        
                        break;
                }
            }

            // Fired only when a quest manager is present; the panel is hidden either way.
            if (CQuestMan.Instance != null)
            {
                CQuestMan.Instance.FireCallbackEvent("evWAITNEXT");	// 再び待つ
            }
            // Reached even without a quest manager.
            m_Obj.SetActive(false);	// 兵科選択画像を削除
        }

        public void Close()
        {
            m_Obj.SetActive( false );
        }

        public void Open()
        {
            if ( CQuestMan.Instance != null )
            {
                CQuestMan.Instance.m_cTheater.SetTheaterInput(true, false);
            }
            m_Obj.SetActive( true );
            // The only place m_bSend is cleared, so each Open allows exactly one choice.
            m_bSend = false;
        }

        
        private GameObject m_Obj;
        /// <summary>
        /// 1 for battle, 2 for occupation, 3 for support. It is read by CoTroopsChange.
        /// </summary>
        private int m_iSelect;
        private bool m_bSend;
    }
} /* Ord.Client.Render.UI.SharePanel */
