/*
 * Runs quest scenarios built as PlayMaker state machines: StartQuestFSM activates a scenario
 * object and enables and resets every FSM under it, and EndQuestFSM deactivates them again. While
 * a scenario plays, UI clicks, battle results and stone taps become named events that
 * FireCallbackEvent sends to every FSM of that scenario. A static dictionary counts exited state
 * names, so IsPassingState can report states that are active now or were left since the last start
 * or end. Awake publishes the instance, and mission banners read master data for the current
 * challenge quest.
 */
namespace Ord.Client.Menu
{
	using System.Collections.Generic;
	using HutongGames.PlayMaker;
	using HutongGames.PlayMaker.Actions;
	using Ord.Client.Common;
	using Ord.Client.Network;
	using Ord.Client.Render.UI.SharePanel;
	using Ord.Client.Sound;
	using Ord.Common;
	using UnityEngine;

	public class CQuestMan : CWrapBehaviour
	{
		/// <summary>
		/// Registers a console command tied to QuestPlayID; Awake runs this before publishing the
		/// instance.
		/// </summary>
		public void ResistConCommand()
		{
			new ConCommand(this, "QuestPlayID", "qpi", "CC_QuestPlayID", this.QuestPlayID);
		}

		public void CC_QuestPlayID(int iValue)
		{
		}

		/// <summary>
		/// Set in Awake to the last component that ran it; null before then, and nothing here
		/// clears it.
		/// </summary>
		public static CQuestMan Instance
		{
			get
			{
				return CQuestMan.s_instance;
			}
		}

		public bool IsPlayingScenario()
		{
			return null != this.m_oPlayingScenario;
		}

		public override void Awake()
		{
			this.ResistConCommand();
			CQuestMan.s_instance = this;
		}

		/// <summary>
		/// Unity calls this in the editor when Inspector values change; the change is passed on to
		/// the console command system.
		/// </summary>
		public void OnValidate()
		{
			ConCommand.OnChanged(this, typeof(CQuestMan));
		}

		/// <summary>
		/// Lifecycle work only runs when CMenuMan.BootSection() is true; otherwise even the base
		/// handler is skipped.
		/// </summary>
		public override void OnEnable()
		{
			if (!CMenuMan.BootSection())
			{
				return;
			}
			base.OnEnable();
		}

		public override void OnDisable()
		{
			if (!CMenuMan.BootSection())
			{
				return;
			}
			base.OnDisable();
			// Disabling the manager also ends whatever scenario is playing.
			this.EndQuestFSM(null);
		}

		public override void Update()
		{
			if (CDebugParam.Instance.DispFsmState)
			{
				for (int i = 0; i < this.m_pfsmPlayingScenario.Length; i++)
				{
					PlayMakerFSM playMakerFSM = this.m_pfsmPlayingScenario[i];
				}
			}
		}

		/// <summary>
		/// Optionally forces the FSM to restart when re-enabled, calls ResetEffective on every
		/// CActBase action in every state, then sets both static last-organized times to -1 before
		/// a run starts.
		/// </summary>
		private void ResetFSM(PlayMakerFSM cFSM)
		{
			if (CDebugParam.Instance.PlayMakerForceResetOnDisable)
			{
				cFSM.Fsm.RestartOnEnable = true;
			}
			for (int i = 0; i < cFSM.FsmStates.Length; i++)
			{
				FsmState fsmState = cFSM.FsmStates[i];
				for (int j = 0; j < fsmState.Actions.Length; j++)
				{
					CActBase cActBase = fsmState.Actions[j] as CActBase;
					if (cActBase != null)
					{
						cActBase.ResetEffective();
					}
				}
			}
			CMissionSetting.s_iLastOrganizedTime = -1;
			CActWaitCondition.s_iLastOrganizedTime = -1;
		}

		/// <summary>
		/// Picks the first child under "Scenarios" whose name contains the padded tag: 7 gives
		/// "ID007", 1234 gives "ID1234". Containment means "ID007" also matches a name like
		/// "ID0071", so child order decides. When nothing matches, the previously tracked scenario
		/// stays.
		/// </summary>
		public void StartQuestFSM(int iQuestID)
		{
			CQuestMan.s_dtExitStates.Clear();
			string sIDTag = string.Format("ID{0:000}", iQuestID);
			foreach (object oChild in base.transform.FindChild("Scenarios"))
			{
				Transform tChild = (Transform)oChild;
				if (tChild.name.IndexOf(sIDTag) >= 0)
				{
					this.m_oPlayingScenario = tChild.gameObject;
					this.m_oPlayingScenario.SetActive(true);
					// Passing true includes FSMs on inactive children, which would otherwise be
					// missed before they are enabled.
					this.m_pfsmPlayingScenario = this.m_oPlayingScenario.GetComponentsInChildren<PlayMakerFSM>(true);
					if (this.m_pfsmPlayingScenario != null)
					{
						for (int i = 0; i < this.m_pfsmPlayingScenario.Length; i++)
						{
							this.m_pfsmPlayingScenario[i].enabled = true;
							this.ResetFSM(this.m_pfsmPlayingScenario[i]);
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Starts a scenario passed directly; unlike the ID overload, it also activates each FSM's
		/// own GameObject, since they may sit under inactive children.
		/// </summary>
		public void StartQuestFSM(GameObject oEvent)
		{
			CQuestMan.s_dtExitStates.Clear();
			this.m_pfsmPlayingScenario = oEvent.GetComponentsInChildren<PlayMakerFSM>(true);
			if (this.m_pfsmPlayingScenario != null)
			{
				this.m_oPlayingScenario = oEvent;
				this.m_oPlayingScenario.SetActive(true);
				for (int i = 0; i < this.m_pfsmPlayingScenario.Length; i++)
				{
					this.m_pfsmPlayingScenario[i].gameObject.SetActive(true);
					this.m_pfsmPlayingScenario[i].enabled = true;
					this.ResetFSM(this.m_pfsmPlayingScenario[i]);
				}
			}
		}

		/// <summary>
		/// A passed object replaces the tracked scenario, yet the FSMs turned off are still those
		/// found by the last start. Sound suppression and the exit counts are reset even when
		/// nothing was playing.
		/// </summary>
		public void EndQuestFSM(GameObject oEvent = null)
		{
			if (null != oEvent)
			{
				this.m_oPlayingScenario = oEvent;
			}
			if (null != this.m_oPlayingScenario)
			{
				this.m_oPlayingScenario.SetActive(false);
				this.m_oPlayingScenario = null;
				if (this.m_pfsmPlayingScenario != null)
				{
					for (int i = 0; i < this.m_pfsmPlayingScenario.Length; i++)
					{
						this.m_pfsmPlayingScenario[i].gameObject.SetActive(false);
						this.m_pfsmPlayingScenario[i].enabled = false;
					}
					this.m_pfsmPlayingScenario = null;
				}
			}
			CSoundSuppress.SetSuppress(CDebugParam.Instance.SoundSuppress);
			CQuestMan.s_dtExitStates.Clear();
		}

		private void OnClickNext()
		{
			this.FireCallbackEvent("evCLICKNEXT");
		}

		/// <summary>
		/// Changes the event that every later skip click sends; the value is static and neither
		/// start nor end restores the default.
		/// </summary>
		public void SetSkipEvent(string Event)
		{
			CQuestMan.OnSkipEvent = Event;
		}

		private void OnClickSkip()
		{
			this.FireCallbackEvent(CQuestMan.OnSkipEvent);
		}

		/// <summary>
		/// Yes and No send the same events as Select0 and Select1, but No plays a different sound.
		/// </summary>
		private void OnClickYes()
		{
			this.FireCallbackEvent("evCLICKSELECT0");
			CUITheater.Instance.SelectWindow.Close();
			CSoundMan.Play("SE_c_0002");
		}

		private void OnClickNo()
		{
			this.FireCallbackEvent("evCLICKSELECT1");
			CUITheater.Instance.SelectWindow.Close();
			CSoundMan.Play("SE_c_0003");
		}

		private void OnClickSelect0()
		{
			this.FireCallbackEvent("evCLICKSELECT0");
			CUITheater.Instance.SelectWindow.Close();
			CSoundMan.Play("SE_c_0002");
		}

		private void OnClickSelect1()
		{
			this.FireCallbackEvent("evCLICKSELECT1");
			CUITheater.Instance.SelectWindow.Close();
			CSoundMan.Play("SE_c_0002");
		}

		private void OnClickSelect2()
		{
			this.FireCallbackEvent("evCLICKSELECT2");
			CUITheater.Instance.SelectWindow.Close();
			CSoundMan.Play("SE_c_0002");
		}

		private void OnClickSelect3()
		{
			this.FireCallbackEvent("evCLICKSELECT3");
			CUITheater.Instance.SelectWindow.Close();
			CSoundMan.Play("SE_c_0002");
		}

		private void OnClickSelect4()
		{
			this.FireCallbackEvent("evCLICKSELECT4");
			CUITheater.Instance.SelectWindow.Close();
			CSoundMan.Play("SE_c_0002");
		}

		/// <summary>
		/// Only indexes 0 to 3 send an event; any other value sends nothing.
		/// </summary>
		public void OnClickUnitStone(int iIndex)
		{
			if (iIndex == 0)
			{
				this.FireCallbackEvent("evTAPSTONE0");
			}
			if (iIndex == 1)
			{
				this.FireCallbackEvent("evTAPSTONE1");
			}
			if (iIndex == 2)
			{
				this.FireCallbackEvent("evTAPSTONE2");
			}
			if (iIndex == 3)
			{
				this.FireCallbackEvent("evTAPSTONE3");
			}
		}

		public void OnWinBattle()
		{
			this.FireCallbackEvent("evWINBATTLE");
		}

		public void OnLoseBattle()
		{
			this.FireCallbackEvent("evLOSEBATTLE");
		}

		/// <summary>
		/// Does nothing when no scenario is playing; otherwise each FSM in the array gets the event
		/// in turn.
		/// </summary>
		public void FireCallbackEvent(string sEventName)
		{
			if (this.m_pfsmPlayingScenario != null)
			{
				for (int i = 0; i < this.m_pfsmPlayingScenario.Length; i++)
				{
					this.m_pfsmPlayingScenario[i].Fsm.Event(FsmEvent.GetFsmEvent(sEventName));
				}
			}
		}

		/// <summary>
		/// True only when the connection instance exists, its listener reports not online, and the
		/// offline field instance exists; BattlePause acts only in that case.
		/// </summary>
		public bool IsConnected()
		{
			return !(null == CCLConnect.Instance) && !CCLConnect.Listener.IsOnLine && !(null == COfflineField.Instance);
		}

		/// <summary>
		/// The theater window component is fetched from this GameObject on first use and cached;
		/// SetTheaterInput reads the cached field directly, so it needs an earlier open or close or
		/// an Inspector assignment.
		/// </summary>
		public void OpenTheaterWindow(bool bOpen)
		{
			if (null == this.m_cTheater)
			{
				this.m_cTheater = base.gameObject.GetComponent<CTheaterWindow>();
			}
			this.m_cTheater.OpenWindow(bOpen);
		}

		public void OpenTheaterWindow()
		{
			this.OpenTheaterWindow(true);
		}

		public void CloseTheaterWindow()
		{
			this.OpenTheaterWindow(false);
		}

		public void SetTheaterInput(bool bSealClickNext, bool bSealClickSkip)
		{
			this.m_cTheater.SetTheaterInput(bSealClickNext, bSealClickSkip);
		}

		public void BattlePause(bool bEnable)
		{
			if (!this.IsConnected())
			{
				return;
			}
			COfflineField.SetPause(bEnable);
		}

		public void CreateParty(int iPartyID, eTEAMID eTeam, Vector2 vPos, float fAngle)
		{
			if (!this.IsConnected())
			{
			}
		}

		public void AddUnit(List<int> lsUnits)
		{
			if (!this.IsConnected())
			{
			}
		}

		public void PlaySound(int iSoundID)
		{
		}

		public void ShakeScreen(Vector3 vMagnitude)
		{
		}

		/// <summary>
		/// Scans every state of every FSM; a state counts only when its name matches exactly and it
		/// is active.
		/// </summary>
		public bool IsActiveState(string sStateName)
		{
			if (this.m_pfsmPlayingScenario != null)
			{
				for (int i = 0; i < this.m_pfsmPlayingScenario.Length; i++)
				{
					PlayMakerFSM playMakerFSM = this.m_pfsmPlayingScenario[i];
					for (int j = 0; j < playMakerFSM.FsmStates.Length; j++)
					{
						FsmState fsmState = playMakerFSM.FsmStates[j];
						if (!(fsmState.Name != sStateName) && fsmState.Active)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Also true for a state left earlier, as long as AddExitStates recorded it after the last
		/// start or end cleared the dictionary.
		/// </summary>
		public static bool IsPassingState(string sStateName)
		{
			return (null != CQuestMan.Instance && CQuestMan.Instance.IsActiveState(sStateName)) || CQuestMan.s_dtExitStates.ContainsKey(sStateName);
		}

		/// <summary>
		/// Counts exits per state name only; cFSM is ignored, so same-named states in different
		/// FSMs share one count, e.g. two exits give 2.
		/// </summary>
		public static void AddExitStates(PlayMakerFSM cFSM, string sStateName)
		{
			if (CQuestMan.s_dtExitStates.ContainsKey(sStateName))
			{
				CQuestMan.s_dtExitStates[sStateName]++;
			}
			else
			{
				CQuestMan.s_dtExitStates.Add(sStateName, 1);
			}
		}

		public bool isMissionViewWorking()
		{
			return CUITheater.Instance.MissionWindow.isWorking();
		}

		/// <summary>
		/// Numbers 1 to 3 are main missions with their own battle points, 4 to 6 bonus missions
		/// with 0; others log an error and look up text ID 0. Without master data the name is empty
		/// and no battle point text is set.
		/// </summary>
		private MissionWindowControll.MissionData GetMissionData(int questID, int missionNumber)
		{
			MissionWindowControll.MissionData result = new MissionWindowControll.MissionData();
			MQuestMasterData questMasterData;
			MQuestMaster.Instance.TryGetMasterData(questID, out questMasterData);
			string missionName = string.Empty;
			int battlePoint = 0;
			if (questMasterData != null)
			{
				int textID = 0;
				switch (missionNumber)
				{
				case 1:
					textID = questMasterData.Main_mission_1_name;
					battlePoint = questMasterData.Main_mission_1_bp;
					break;
				case 2:
					textID = questMasterData.Main_mission_2_name;
					battlePoint = questMasterData.Main_mission_2_bp;
					break;
				case 3:
					textID = questMasterData.Main_mission_3_name;
					battlePoint = questMasterData.Main_mission_3_bp;
					break;
				case 4:
					textID = questMasterData.Bonus_mission_1_name;
					battlePoint = 0;
					break;
				case 5:
					textID = questMasterData.Bonus_mission_2_name;
					battlePoint = 0;
					break;
				case 6:
					textID = questMasterData.Bonus_mission_3_name;
					battlePoint = 0;
					break;
				default:
					CLogMan.Log("Error! Invalid Mission Number");
					break;
				}
				missionName = TextManager.Instance.GetText(eTEXT.QUEST_SUBTILTE, textID);
				result.name = missionName;
				// The battle point value is formatted into common window text 368.
				result.battlePointText = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 368), battlePoint);
			}
			else
			{
				CLogMan.Log("Error! No QuestData");
				result.name = string.Empty;
			}
			return result;
		}

		public void RequestViewMissionStart(int missionNumber)
		{
			string missionName = string.Empty;
			missionName = this.GetMissionData(CQuest.s_ChallengeQuestID, missionNumber).name;
			// An empty name, as returned when quest data is missing, stops before the window is
			// touched.
			if (missionName == string.Empty)
			{
				return;
			}
			CUITheater.Instance.MissionWindow.SetMainMissionStartText(missionName);
			CUITheater.Instance.MissionWindow.ViewMainMissionStart(true);
			CLogMan.Log("RequestViewMainMissionStart:" + missionName);
		}

		public void RequestViewMissionClear(int missionNumber)
		{
			CLogMan.Log("RequestViewMissionClear");
			MissionWindowControll.MissionData missionData = this.GetMissionData(CQuest.s_ChallengeQuestID, missionNumber);
			if (missionData.name == null)
			{
				return;
			}
			// Main missions 1 to 3 and bonus missions 4 to 6 go to separate clear views; other
			// numbers only log.
			if (missionNumber >= 1 && missionNumber <= 3)
			{
				CUITheater.Instance.MissionWindow.RequestViewMainMissionClear(missionData);
			}
			else if (missionNumber >= 4 && missionNumber <= 6)
			{
				CUITheater.Instance.MissionWindow.RequestViewBonusMissionClear(missionData);
			}
			else
			{
				CLogMan.Log("Invalid Mission Number");
			}
		}

		private static CQuestMan s_instance;

		public int QuestPlayID = 2;

		private GameObject m_oPlayingScenario;

		private PlayMakerFSM[] m_pfsmPlayingScenario;

		public CTheaterWindow m_cTheater;

		/// <summary>
		/// Exited state name to exit count; cleared at every start and end.
		/// </summary>
		public static Dictionary<string, int> s_dtExitStates = new Dictionary<string, int>();

		private static string OnSkipEvent = "evCLICKSKIP";
	}
}
