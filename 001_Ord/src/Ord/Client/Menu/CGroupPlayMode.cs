/*
 * Drives the group-play menu. It has a waiting room that lists up to ten members and offers a
 * sortie button, and a battle room that splits members into two teams of up to fifteen plus a
 * standby list of up to thirty. Awake looks up every label and slot under the UI_GroupPlayMode
 * child, so it must run before any update call, because the slot lists and arrays are built there.
 * Callers push member lists in through GroupUpdate and GroupBattleUpdate, which redraw every slot
 * on each call. Team buttons send a team number through CCLConnect, and the sortie button hands
 * control to the current menu section by method name.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Ord.Common;
using Ord.Common.Packet;


namespace Ord.Client.Menu
{
	public class CGroupPlayMode : MonoBehaviour
	{
		/// <summary>
		/// Number of waiting-room slots built in Awake (Player01 to Player10); GroupUpdate walks
		/// exactly this many.
		/// </summary>
		private const int GROUP_MAX = 10;
		/// <summary>
		/// Each team array is sized GROUPBATTLE_MAX - 5, which gives 15 slots named Name00 to
		/// Name14.
		/// </summary>
		private const int GROUPBATTLE_MAX = 20;

		/// <summary>
		/// Assigned in Awake, so it stays null until this component has awoken.
		/// </summary>
		private static CGroupPlayMode	instance;

		private GameObject		m_goErrorWindow;
		private GameObject		m_GroupPlayRoot;

		private string			m_GroupId;
		private bool			m_GroupReader;
		private bool			m_GroupPlaying;
		
		private bool			m_GroupPlayFirst;

		private UIInput			m_inputConnectGroupID;

		private GameObject		m_goGroupWaitingRoomSortieButton;

		private List<CGroupPlayerItem>	m_listGroupPlayerItem;

		private UILabel			m_lGroupCapaNow;

		private int				m_GroupCapacityMax = GROUP_MAX;
		private int				m_GroupCapacity;

		/// <summary>
		/// Thirty standby slots, filled in order with members who are on neither team.
		/// </summary>
		private CPlayersData[]	m_StandbyPlayerName;
		private CPlayersData[]	m_WestTeamData;
		private CPlayersData[]	m_EastTeamData;

		public static CGroupPlayMode Instance { get { return instance; } }

		/// <summary>
		/// Looked up on first use and cached; the properties below reach their labels through it,
		/// so the UI_GroupPlayMode child must exist before any of them is used.
		/// </summary>
		public GameObject GroupPlayRoot
		{
			get
			{
				if(m_GroupPlayRoot == null)
				{
					m_GroupPlayRoot = transform.FindChild("UI_GroupPlayMode").gameObject;
				}
				return(m_GroupPlayRoot);
			}
		}
		/// <summary>
		/// The setter writes the same ID to both the waiting-room label and the battle-room label,
		/// which keeps the two in step.
		/// </summary>
		private string GroupID
		{
			get { return m_GroupId; }
			set
			{
				m_GroupId = value;
				GroupPlayRoot.transform.FindChild("RoomCreating/GroupID/ID").GetComponent<UILabel>().text = value;
				GroupPlayRoot.transform.FindChild("RoomGroupBattle/GroupID/ID").GetComponent<UILabel>().text = value;
			}
		}

		/// <summary>
		/// The stored flag is also read by GroupUpdate when it decides whether to show the sortie
		/// button.
		/// </summary>
		public bool GroupReader
		{
			set
			{
				m_GroupReader = value;

				//部隊リーダーにしかGOは表示しない
				GroupPlayRoot.transform.FindChild("RoomCreating/SortieArea/WaitingMessage").gameObject.SetActive(!value);
				GroupPlayRoot.transform.FindChild("RoomGroupBattle/BattleStartButton").gameObject.SetActive(value);
			}
			get { return m_GroupReader; }
		}

		public bool GroupPlaying
		{
			set { m_GroupPlaying = value; }
			get { return m_GroupPlaying; }
		}

		public bool GroupPlayFirst
		{
			set { m_GroupPlayFirst = value; } get { return m_GroupPlayFirst; }
		}

		/// <summary>
		/// Returns the typed text only when it is non-empty, is not "-", and converts to a number
		/// of at least 10000. For example, "12345" is returned, while "9999" or "-" give an empty
		/// string. The input component is cached after the first lookup.
		/// </summary>
		public string ConnectGroupID
		{
			get
			{
				if (m_inputConnectGroupID == null)
				{
					m_inputConnectGroupID = GroupPlayRoot.transform.FindChild("RoomParticipation").FindChild("GroupID_Input/Label").GetComponent<UIInput>();
				}
				if (string.IsNullOrEmpty(m_inputConnectGroupID.value) == false && (m_inputConnectGroupID.value != "-") && System.Convert.ToInt32(m_inputConnectGroupID.value) >= 10000)
				{
					return (m_inputConnectGroupID.value);
				}
				return (String.Empty);
			}
		}

		/// <summary>
		/// The setter caches the RoomCreating/Capacity/Current label on first use and mirrors every
		/// new value into it.
		/// </summary>
		private int Capacity
		{
			get { return m_GroupCapacity; }
			set
			{
				if (m_lGroupCapaNow == null)
				{
					m_lGroupCapaNow = GroupPlayRoot.transform.FindChild("RoomCreating/Capacity/Current").GetComponent<UILabel>();
				}

				m_GroupCapacity = value;
				m_lGroupCapaNow.text = value.ToString();
			}
		}

		/// <summary>
		/// Write-only; shows the count followed by the 人 suffix.
		/// </summary>
		private int StandbyCount
		{
			set
			{
				GroupPlayRoot.transform.FindChild("RoomGroupBattle/StanbyMember/CountLabel").GetComponent<UILabel>().text = value.ToString() + "人";
			}
		}

		/// <summary>
		/// The child paths below must match the prefab hierarchy, because each chained FindChild
		/// call assumes the previous one found its object.
		/// </summary>
		void Awake()
		{
			instance = this;

			m_goErrorWindow = GroupPlayRoot.transform.FindChild("ErrorText").gameObject;
			EventDelegate.Add(m_goErrorWindow.transform.FindChild("Yes").GetComponent<UIButton>().onClick, this.OnClickErrorWindowOK);

			m_listGroupPlayerItem = new List<CGroupPlayerItem>();

			//部隊リスト作成
			GameObject GroupPlayerGO;
			for (int cnt = 0; cnt < GROUP_MAX; cnt++)
			{
				// Slot names are one-based and two-digit: cnt 0 finds Player01 and cnt 9 finds
				// Player10.
				GroupPlayerGO = GroupPlayRoot.transform.FindChild("RoomCreating").FindChild(string.Format("Player{0:D2}", cnt + 1)).gameObject;
				m_listGroupPlayerItem.Add(GroupPlayerGO.AddComponent<CGroupPlayerItem>());
			}
			m_goGroupWaitingRoomSortieButton = GroupPlayRoot.transform.FindChild("RoomCreating/SortieArea/Sortie").gameObject;
			EventDelegate.Add(m_goGroupWaitingRoomSortieButton.GetComponent<UIButton>().onClick, this.TouchSortieButton);



			// Starts at zero; GroupUpdate and SetCapacity set the real count later.
			m_GroupCapacity = 0;

			Transform GroupBattleRoom = GroupPlayRoot.transform.FindChild("RoomGroupBattle");

			//バトル中画面の名前表示関係のデータ作成
			Transform WestTeam = GroupBattleRoom.FindChild("Names/WestName").transform;

			// Team slots are named from Name00, zero-based, unlike the one-based waiting-room
			// slots.
			m_WestTeamData = new CPlayersData[GROUPBATTLE_MAX - 5];
			for (int cnt = 0; cnt < GROUPBATTLE_MAX - 5; cnt++)
			{
				m_WestTeamData[cnt] = new CPlayersData();
				m_WestTeamData[cnt].m_NameLabel = WestTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("Name").GetComponent<UILabel>();
				m_WestTeamData[cnt].m_GodLevelLabel = WestTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("Level").GetComponent<UILabel>();
				m_WestTeamData[cnt].m_cGodRankIcon = WestTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("UI_GodRankIcon").GetComponent<Ord.Client.Render.UI.CUIGodRankIcon>();
			}
			Transform EastTeam = GroupBattleRoom.FindChild("Names/EastName").transform;
			m_EastTeamData = new CPlayersData[GROUPBATTLE_MAX - 5];
			for (int cnt = 0; cnt < GROUPBATTLE_MAX - 5; cnt++)
			{
				m_EastTeamData[cnt] = new CPlayersData();
				m_EastTeamData[cnt].m_NameLabel = EastTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("Name").GetComponent<UILabel>();
				m_EastTeamData[cnt].m_GodLevelLabel = EastTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("Level").GetComponent<UILabel>();
				m_EastTeamData[cnt].m_cGodRankIcon = EastTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("UI_GodRankIcon").GetComponent<Ord.Client.Render.UI.CUIGodRankIcon>();
			}
			Transform StandbyTeam = GroupBattleRoom.FindChild("Names/AllName").transform;
			// 15 * 2 standby slots, named Name00 to Name29.
			m_StandbyPlayerName = new CPlayersData[15 * 2];
			for (int cnt = 0; cnt < 15 * 2; cnt++)
			{
				m_StandbyPlayerName[cnt] = new CPlayersData();
				m_StandbyPlayerName[cnt].m_NameLabel = StandbyTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("Name").GetComponent<UILabel>();
				m_StandbyPlayerName[cnt].m_GodLevelLabel = StandbyTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("Level").GetComponent<UILabel>();
				m_StandbyPlayerName[cnt].m_cGodRankIcon = StandbyTeam.FindChild(string.Format("Name{0:D2}", cnt)).FindChild("UI_GodRankIcon").GetComponent<Ord.Client.Render.UI.CUIGodRankIcon>();
			}

			EventDelegate.Add(GroupBattleRoom.FindChild("JoinButton/BlueJoinButton").GetComponent<UIButton>().onClick, OnClickJoinBlueButton);
			EventDelegate.Add(GroupBattleRoom.FindChild("JoinButton/RedJoinButton").GetComponent<UIButton>().onClick, OnClickJoinRedButton);
			EventDelegate.Add(GroupBattleRoom.FindChild("JoinButton/StandbyJoinButton").GetComponent<UIButton>().onClick, OnClickJoinStandbyButton);
		}

		void Start()
		{
		}
		void Update()
		{
		}

		/// <summary>
		/// Redraws the waiting room from the full member list. Slots at or past the list length are
		/// hidden. Members beyond GROUP_MAX are not drawn, but the capacity label still shows the
		/// full count.
		/// </summary>
		public void GroupUpdate(List<GroupMember> groupData)
		{
			if (groupData.Count > 0)
			{
				for (int cnt = 0; cnt < CGroupPlayMode.GROUP_MAX; cnt++)
				{
					if (cnt < groupData.Count)
					{
						m_listGroupPlayerItem[cnt].gameObject.SetActive(true);	
						m_listGroupPlayerItem[cnt].SetPlayerData(groupData[cnt].level, groupData[cnt].icon, groupData[cnt].name);
					}
					else
					{
						m_listGroupPlayerItem[cnt].gameObject.SetActive(false);
					}    
				}
				m_GroupCapacity = groupData.Count;
			}
			else
			{
				for (int cnt = 0; cnt < GROUP_MAX; cnt++)
				{
					m_listGroupPlayerItem[cnt].gameObject.SetActive(false);	
				}    
			}


			// The sortie button appears only for the leader, and only when someone else has
			// joined. A leader alone (count 1) has it hidden, while with 3 members it appears;
			// non-leaders never see it.
			if(m_GroupReader)
			{
				if (groupData.Count > 1)
				{
					m_goGroupWaitingRoomSortieButton.SetActive(true);
				}
				else
				{
					m_goGroupWaitingRoomSortieButton.SetActive(false);
				}
			}
			else
			{
				m_goGroupWaitingRoomSortieButton.SetActive(false);
			}
			// Also runs for an empty list, so the capacity drops to 0 there as well.
			SetCapacity(groupData.Count);
		}

		public void SetCapacity(int capa)
		{
			Capacity = capa;
		}
		/// <summary>
		/// Cached labels and rank icon for one battle-room name slot. Init blanks both texts,
		/// restores white name text and hides the icon.
		/// </summary>
		class CPlayersData
		{
			public UILabel		m_NameLabel;
			public UILabel		m_GodLevelLabel;
			public Ord.Client.Render.UI.CUIGodRankIcon				m_cGodRankIcon;

			public CPlayersData() { }

			public void Init()
			{
				m_NameLabel.text = string.Empty;
				m_GodLevelLabel.text = string.Empty;
				m_NameLabel.color = Color.white;
				m_cGodRankIcon.gameObject.SetActive(false);
			}
		}


		/// <summary>
		/// With a non-empty list, west slots take the blue IDs, east slots the red IDs, and standby
		/// gets everyone else. With an empty list, every slot in all three arrays is blanked
		/// instead.
		/// </summary>
		public void GroupBattleUpdate(List<GroupMember> groupData, List<int> blueData, List<int> redData)
		{
			if (groupData.Count > 0)
			{
				SetBattlePlayerData(m_WestTeamData, groupData, blueData);
				SetBattlePlayerData(m_EastTeamData, groupData, redData);
				SetStandbyPlayerData(m_StandbyPlayerName, groupData, blueData, redData);
			}
			else
			{
				for (int cnt = 0; cnt < m_WestTeamData.Length; cnt++)
				{
					m_WestTeamData[cnt].Init();
				}
				for (int cnt = 0; cnt < m_EastTeamData.Length; cnt++)
				{
					m_EastTeamData[cnt].Init();
				}
				for (int cnt = 0; cnt < m_StandbyPlayerName.Length; cnt++)
				{
					m_StandbyPlayerName[cnt].Init();
				}
			}
		}
		/// <summary>
		/// Clears every slot, then fills slot idCnt with the member whose user_id equals
		/// idData[idCnt], so slot order follows the ID list, not the member list. For idData [7,
		/// 3], slot 0 shows user 7 and slot 1 shows user 3; an ID with no matching member leaves
		/// its slot blank.
		/// </summary>
		private void SetBattlePlayerData(CPlayersData[] data, List<GroupMember> groupData, List<int> idData)
		{
			for (int cnt = 0; cnt < data.Length; cnt++)
			{
				data[cnt].Init();
			}
			for (int idCnt = 0; idCnt < idData.Count; idCnt++)
			{
				int userId = idData[idCnt];
				for (int cnt = 0; cnt < groupData.Count; cnt++)
				{
					if (groupData[cnt].user_id == userId)
					{
						data[idCnt].m_NameLabel.text = groupData[cnt].name;
						data[idCnt].m_GodLevelLabel.text = groupData[cnt].level.ToString();
						data[idCnt].m_cGodRankIcon.SetGodRankIcon(groupData[cnt].icon);
						data[idCnt].m_cGodRankIcon.gameObject.SetActive(true);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Packs members found in neither ID list into consecutive slots, in member-list order. For
		/// members 1, 2 and 3 with blue [2] and red empty, slot 0 shows user 1 and slot 1 shows
		/// user 3.
		/// </summary>
		private void SetStandbyPlayerData(CPlayersData[] data, List<GroupMember> groupData, List<int>blueIdData, List<int>redIdData)
		{
			for (int cnt = 0; cnt < data.Length; cnt++)
			{
				data[cnt].Init();
			}

			if (groupData != null)
			{
				int dataCnt = 0;
				for (int cnt = 0; cnt < groupData.Count; cnt++)
				{
					int userId = groupData[cnt].user_id;
					if (blueIdData.Contains(userId) == false && redIdData.Contains(userId) == false)
					{
						data[dataCnt].m_NameLabel.text = groupData[cnt].name;
						data[dataCnt].m_GodLevelLabel.text = groupData[cnt].level.ToString();
						data[dataCnt].m_cGodRankIcon.SetGodRankIcon(groupData[cnt].icon);
						data[dataCnt].m_cGodRankIcon.gameObject.SetActive(true);
						++dataCnt;
					}
				}
			}

		}
		/// <summary>
		/// Requests team 0 through CCLConnect; the red and standby handlers send 1 and 2, each
		/// passing JoinComplete as the callback.
		/// </summary>
		public void OnClickJoinBlueButton()
		{
			CCLConnect.Instance.RequestGroupEntryTeam(JoinComplete, 0);
		}
		public void OnClickJoinRedButton()
		{
			CCLConnect.Instance.RequestGroupEntryTeam(JoinComplete, 1);
		}
		public void OnClickJoinStandbyButton()
		{
			CCLConnect.Instance.RequestGroupEntryTeam(JoinComplete, 2);
		}
		public void JoinComplete()
		{
		}

		public void OnClickStandbyPersonView()
		{
		}

		public void SetGroupID(string id)
		{
			GroupID = id;
		}
		/// <summary>
		/// Hides the button first so it cannot be tapped again until GroupUpdate shows it, then
		/// calls OnClickSortieButton on the current menu section by name.
		/// </summary>
		public void TouchSortieButton()
		{
			m_goGroupWaitingRoomSortieButton.SetActive(false);
			CMenuMan.Instance.CurrentSect.CallMethod("OnClickSortieButton");
		}
		/// <summary>
		/// Shows the message in the shared OK window, not in the ErrorText object wired up in
		/// Awake.
		/// </summary>
		public void OpenErrorWindow(string errorMessage)
		{
			CUIYesNoOkWindow.Instance.OpenOk(errorMessage);
		}
		public void OnClickErrorWindowOK()
		{
		}
	} /* end of class CGroupPlayMode */
} /* end of namespace Ord.Client.Menu */
