/*
 * Pause menu for a running quest: a menu button opens a window with a return option and a quit
 * option, and quitting first asks for confirmation. SetPauseMenu pauses the battle through
 * CQuestMan. On resume it puts back whatever pause state the offline field had when the menu
 * opened, instead of always unpausing. Confirming the quit closes the menu and then calls
 * QuestExit on the CQuest component on the same object.
 */
using UnityEngine;
namespace Ord.Client.Menu
{
	public class CQuestPauseMenu : MonoBehaviour
	{
		bool m_isPause;
		/// <summary>
		/// Pause state of the offline field when the menu opened, put back on close.
		/// </summary>
		bool m_beforePause;
		Transform m_tPauseMenuRoot;
		UIButton m_PauseMenuButton;
		UIButton m_ReturnGameButton;
		UIButton m_QuitGameButton;
		UIButton m_QuitGameYesButton;
		UIButton m_QuitGameNoButton;

		GameObject m_goPauseMenuWindow;
		GameObject m_goGameQuitSelect;

		// Use this for initialization
		void Awake()
		{
			m_isPause = false;

			// Every UI reference comes from the PauseMenu node under CMenuMan's QuestTheater, so
			// that instance and node must exist by Awake.
			m_tPauseMenuRoot = CMenuMan.Instance.QuestTheater.transform.FindChild("PauseMenu");

			m_goPauseMenuWindow = m_tPauseMenuRoot.FindChild("MenuWindow").gameObject;
			m_goGameQuitSelect = m_goPauseMenuWindow.transform.FindChild("GameQuitSelectWindow").gameObject;

			m_PauseMenuButton = m_tPauseMenuRoot.FindChild("MenuButton").GetComponent<UIButton>();
			m_ReturnGameButton = m_goPauseMenuWindow.transform.FindChild("Select0").GetComponent<UIButton>();
			m_QuitGameButton = m_goPauseMenuWindow.transform.FindChild("Select1").GetComponent<UIButton>();
			m_QuitGameYesButton = m_goGameQuitSelect.transform.FindChild("WindowFrame/Yes").GetComponent<UIButton>();
			m_QuitGameNoButton = m_goGameQuitSelect.transform.FindChild("WindowFrame/No").GetComponent<UIButton>();

			EventDelegate.Add(m_PauseMenuButton.onClick, new EventDelegate.Callback(OnPushPauseStartButton));
			EventDelegate.Add(m_ReturnGameButton.onClick, new EventDelegate.Callback(OnPushReturnGameButton));
			EventDelegate.Add(m_QuitGameButton.onClick, new EventDelegate.Callback(OnPushQuitSelectButton));
			EventDelegate.Add(m_QuitGameYesButton.onClick, new EventDelegate.Callback(OnPushGameQuitYes));
			EventDelegate.Add(m_QuitGameNoButton.onClick, new EventDelegate.Callback(OnPushGameQuitNo));
		}

		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}

		public void OnPushPauseStartButton()
		{
			SetPauseMenu(true);
		}

		public void OnPushReturnGameButton()
		{
			SetPauseMenu(false);
		}

		public void OnPushQuitSelectButton()
		{
			m_goGameQuitSelect.SetActive(true);
		}

		public void OnPushGameQuitYes()
		{
			m_goGameQuitSelect.SetActive(false);
			OnPushReturnGameButton();
			// Unpausing happens before QuestExit, so the quest exits from its previous pause
			// state.
			GetComponent<CQuest>().QuestExit();
		}

		public void OnPushGameQuitNo()
		{
			m_goGameQuitSelect.SetActive(false);
		}

		public void SetPauseMenu(bool isPause)
		{
			// Calling again with the same value does not touch the battle pause; only the window
			// state below is reapplied.
			if (m_isPause != isPause)
			{
				m_isPause = isPause;

				if (m_isPause == true)
				{
					m_beforePause = Network.COfflineField.IsPaused();
					CQuestMan.Instance.BattlePause(m_isPause);
				}
				else
				{
					CQuestMan.Instance.BattlePause(m_beforePause);
				}
			}

			m_goPauseMenuWindow.SetActive(m_isPause);
		}
	}
}
