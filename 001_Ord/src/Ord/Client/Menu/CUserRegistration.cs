/*
 * Runs a name entry screen. Start binds NGUI buttons and the input's submit to the methods below
 * by name, fills the labels from TextManager and prepares the name filter. CheckName cleans the
 * typed name and may open one of three error windows; AskName runs that check and, if it passes,
 * shows a confirm window. CloseWindow, also reached through NameDecision, returns to the entry
 * form. m_bActiveWindow is the shared lock: while it is set, checks do nothing and the input
 * colliders stay off. Update pumps a network listener each frame, and two coroutines connect and
 * disconnect through it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Network;
using Ord.Client.Render;

namespace Ord.Client.Menu
{
    public class CUserRegistration : MonoBehaviour {

        public GameObject m_oAskWindow;
        public GameObject m_oNGWordWindow;
        public GameObject m_oNoNameWindow;
        public GameObject m_oBaseWindow;
        public GameObject m_oBaseOKWindow;
        public GameObject m_oCharacterOver;
	
		private UILabel m_lInput;
		private UIInput m_UIInput;
	
		/// <summary>
		/// True while any popup is shown. CheckName and AskName set it, and only CloseWindow clears
		/// it.
		/// </summary>
		private bool m_bActiveWindow;
		
		public bool IsOnline;
		private ICLListener Listener;

        private string  m_sControlCenter_IPAddr_PortNo_Local = "127.0.0.1:4530";
        private string  m_sControlCenter_ServiceName = "Ord.ControlCenter";
        public string ControlCenter_IPAddr_PortNo
        {
            get { return m_sControlCenter_IPAddr_PortNo_Local; }
        }
        public string m_GarnorexID = "TestGarnorexID";

        // Use this for initialization
        void Start ()
        {
            // The listener is created here and Update calls it every frame; this works because
            // Unity runs Start before the first Update.
            Listener = new CPhotonCL();
            Listener.Init(IsOnline);
            m_bActiveWindow = false;
			m_lInput = m_oBaseWindow.transform.FindChild("Name_Entry").FindChild("Label").GetComponent<UILabel>();
			m_UIInput = m_lInput.gameObject.GetComponent<UIInput>();
			// Pressing return submits, so the enter key reaches CheckName, just as the OK button
			// reaches AskName.
			m_UIInput.onReturnKey = UIInput.OnReturnKey.Submit;
			// EventDelegate binds by method name string, so renaming CheckName, AskName,
			// CloseWindow or NameDecision breaks these bindings without a compile error.
			EventDelegate Ed = new EventDelegate(this, "CheckName");
			m_UIInput.onSubmit.Add(Ed);
			Ed = new EventDelegate(this, "AskName");
			m_oBaseOKWindow.GetComponent<UIButton>().onClick.Add(Ed);
			// One CloseWindow delegate serves the ask window's no button and the OK buttons of all
			// three error windows.
			Ed = new EventDelegate(this, "CloseWindow");
            m_oAskWindow.transform.FindChild("no_Sprite").GetComponent<UIButton>().onClick.Add(Ed);
			m_oNGWordWindow.transform.FindChild("error_window_Sprite").FindChild("ok_Sprite").GetComponent<UIButton>().onClick.Add(Ed);
			m_oNoNameWindow.transform.FindChild("error_window_Sprite").FindChild("ok_Sprite").GetComponent<UIButton>().onClick.Add(Ed);
            m_oCharacterOver.transform.FindChild("error_window_Sprite").FindChild("ok_Sprite").GetComponent<UIButton>().onClick.Add(Ed);
			Ed = new EventDelegate(this, "NameDecision");
            m_oAskWindow.transform.FindChild("ok_Sprite").GetComponent<UIButton>().onClick.Add(Ed);

			// Master data for "ja" is read before the labels below are filled from TextManager.
			MasterDataManager.ReadMasterData("ja");
			m_oBaseWindow.transform.FindChild("Name_Label").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 41);
			m_oBaseWindow.transform.FindChild("Notes").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 9);
			m_oBaseWindow.transform.FindChild("Name_Entry").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 42);
			m_oBaseOKWindow.transform.FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 44);

			m_oAskWindow.transform.FindChild("ask_window_Sprite").FindChild("Name_Label").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 10);
			m_oAskWindow.transform.FindChild("ask_window_Sprite").FindChild("Notes").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 9);
			m_oAskWindow.transform.FindChild("ok_Sprite").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 2);
			m_oAskWindow.transform.FindChild("no_Sprite").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 3);
			
			m_oCharacterOver.transform.FindChild("error_window_Sprite").FindChild("ok_Sprite").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 44);
			m_oCharacterOver.transform.FindChild("error_window_Sprite").FindChild("Character").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 15);
			Transform tempTran = m_oNoNameWindow.transform.FindChild("error_window_Sprite").FindChild("Name_Blank");
			tempTran.GetChild(0).GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 13);
			tempTran.GetChild(1).GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 14);
			m_oNoNameWindow.transform.FindChild("error_window_Sprite").FindChild("ok_Sprite").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 44);
			tempTran = m_oNGWordWindow.transform.FindChild("error_window_Sprite").FindChild("NG_word");
			tempTran.GetChild(0).GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 11);
			tempTran.GetChild(1).GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 12);
			m_oNGWordWindow.transform.FindChild("error_window_Sprite").FindChild("ok_Sprite").FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 44);
            
			// This runs after the UI setup. CheckName then relies on CUserCharacterLimit for emoji
			// trimming, length limits and the NG-word check.
			CUserCharacterLimit.InitHashSet();
        }
        // NAME入力後の操作
        public void CheckName()
        {
            // Submits are ignored while a popup is open, so a second return press cannot stack
            // windows.
            if (m_bActiveWindow == true)
            {
                return;
            }
			string checkName = m_lInput.text.Trim();

			string checkCurrentName = "";
            //絵文字削除
            checkCurrentName = CUserCharacterLimit.EmojiTrim(checkName);

            //文字数チェック
			bool checkLengthFlag = false;
            // Length is measured before StrCoerced cuts the name, so an over-long name is both
            // truncated and reported with the too-long window.
            if (CUserCharacterLimit.StrLength(checkCurrentName) > CUserCharacterLimit.USER_NAMELIMIT)
            {   
                checkLengthFlag = true;
            }
            checkCurrentName = CUserCharacterLimit.StrCoerced(checkCurrentName, CUserCharacterLimit.USER_NAMELIMIT);

			bool checkNameFlag = false;
			//nameの検査
			checkNameFlag = CUserCharacterLimit.CheckNGWord(checkCurrentName);

			// The order decides which window wins: an NG word beats over-length, which beats
			// empty, and only one window opens.
			if (checkNameFlag)
			{
				m_bActiveWindow = true;
                m_oNGWordWindow.SetActive(true);
				m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;
				// An NG name is wiped, so the field is emptied when the result is written back
				// below.
				checkCurrentName = "";
			}
			else if(checkLengthFlag)
			{
                m_bActiveWindow = true;
                m_oCharacterOver.SetActive(true);
                m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;
			}
			else if (checkCurrentName.Length == 0)
			{
                // Reached only by a name that has no NG word, is within the limit and is empty
                // after trimming and emoji removal, such as input of spaces only.
                m_bActiveWindow = true;
                m_oNoNameWindow.SetActive(true);
                m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;
			}


            // Runs in every case, so even a passing name is shown back trimmed, emoji-free and cut
            // to the limit. AskName then copies m_lInput.text into the confirm window.
            m_lInput.text = checkCurrentName;
            m_UIInput.value = checkCurrentName;
        }

		

        public void AskName()
        {
            // CheckName may open an error window, and its lock flag is how AskName learns that the
            // name failed.
            CheckName();
            if (m_bActiveWindow == true)
            {
                return;
            }
            // A passing name also locks the form. The base window and OK button stay hidden until
            // CloseWindow brings them back.
            m_bActiveWindow = true;
            m_oAskWindow.SetActive(true);
            m_oAskWindow.transform.FindChild("ask_window_Sprite").FindChild("Player_Name").GetComponent<UILabel>().text = m_lInput.text;
            m_oBaseWindow.SetActive(false);
            m_oBaseOKWindow.SetActive(false);
            m_UIInput.GetComponent<Collider>().enabled = false;

        }

        /// <summary>
        /// Hides every popup at once, so it works whichever window was open. It also re-enables
        /// both colliders that the checks turned off.
        /// </summary>
        public void CloseWindow()
        {
            m_bActiveWindow = false;
            m_oAskWindow.SetActive(false);
            m_oNGWordWindow.SetActive(false);
            m_oNoNameWindow.SetActive(false);
            m_oCharacterOver.SetActive(false);
            m_oBaseWindow.SetActive(true);
            m_oBaseOKWindow.SetActive(true);
            m_UIInput.GetComponent<Collider>().enabled = true;
            m_oBaseOKWindow.GetComponent<Collider>().enabled = true;
		}

        public void NameDecision()
        {
            // Confirming returns to the entry form through CloseWindow, which releases the lock.
            CloseWindow();
        }

        // Update is called once per frame
        void Update()
        {
            Listener.Update();
        }
        #region Controll
        /// <summary>
        /// Clears the listener's receive buffer and the fixed-time clock together.
        /// </summary>
        private void Reset()
		{
	        Listener.ResetRecvBuff();
            CFixTime.Reset();
		}

        IEnumerator CoConnect(string address, string name)
        {
            Listener.RequestConnect(address, name);
            Debug.Log(String.Format("CONNECTING! {0} - {1}", address, name));
            // Polls once per fixed-update step. A disconnect while waiting ends the coroutine
            // without the connected log.
            while (!Listener.Connected)
            {
                if (Listener.Disconnected)
                {
                    Debug.Log(String.Format("DISCONNECTED! {0} - {1}", address, name));
                    yield break;
                }
                else
                {
                    yield return new WaitForFixedUpdate();
                }
            }
            Debug.Log(String.Format("CONNECTED! {0} - {1}", address, name));
        }

        IEnumerator CoDisconnect()
        {
            Debug.Log("DISCONNECTING!");
            Listener.RequestDisconnect();
            // Waits, with no timeout, until the listener reports that it is disconnected.
            while (!Listener.Disconnected)
            {
                yield return new WaitForFixedUpdate();
            }
            Debug.Log("DISCONNECTED!");
        }

        private void ErrorExit(string errorMessage)
        {
            Debug.LogError(errorMessage);
			// Destroying the object also stops Update from pumping the listener.
			Destroy (this.gameObject);
        }
        #endregion
    }
}
