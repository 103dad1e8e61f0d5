/*
 * Shows the mission list of a challenge quest: three main missions and three bonus missions, each
 * row with a title, score, BP and clear mark. The single instance is looked up lazily from
 * CMenuMan's GUI parts and then cached. SetMissionData first blanks every row and then fills the
 * rows from the quest master data, and SetClearFlag toggles each row's clear icon. Open stores a
 * callback that Close invokes once. Close is called by the back button in the window and by the
 * device back button in Update.
 */
using UnityEngine;
using Ord.Client.Menu;
using Ord.Common;

namespace Ord.Client.Render.UI.ShareParts
{
	public class CUIMissionListView : MonoBehaviour
	{
		#region Singleton
		private static CUIMissionListView s_instance = null;
		/// <summary>
		/// On first access, the component is found under the SharePartsPanel/QuestMissionList path
		/// and cached; later accesses return the cached reference.
		/// </summary>
		public static CUIMissionListView Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = CMenuMan.Instance.GetGUIParts("SharePartsPanel/QuestMissionList").GetComponent<CUIMissionListView>();
				}
				return s_instance;
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// Six rows: indexes 0 to 2 are main missions and 3 to 5 are bonus missions.
		/// </summary>
		private CMissionData[] m_cMissionDataArray;

		// メインのミッションが
		private GameObject m_goEmptyMainMission;
		private GameObject m_goEmptyBonusMission;

		//閉じるボタン
		private UIButton m_BackButton;

		#endregion

		#region コールバック
		/// <summary>
		/// A one-shot callback that Close invokes and then clears.
		/// </summary>
		public System.Action m_Callback;

		#endregion


		#region プロパティ
		/// <summary>
		/// Inspector debug trigger: setting DbgSet loads quest DbgNo and applies one clear flag on
		/// the next frame.
		/// </summary>
		public bool DbgSet;
		public int DbgNo;
		public int DbgClearId;
		public bool DbgisClear;
		#endregion






		void Awake()
		{
			m_cMissionDataArray = new CMissionData[6];
			// Half is 3, and each pass i fills main row i and bonus row i + 3 from children with
			// the same index; for example, MissionBonus/Mission_1 becomes row 4.
			int MissonArrayHalf = m_cMissionDataArray.Length / 2;
			for(int i = 0 ; i < MissonArrayHalf; i ++)
			{
				m_cMissionDataArray[i] = new CMissionData();
				m_cMissionDataArray[i].TitleLabel = transform.FindChild("UI_QuestMissionList/MissionMain/Mission_" + i).FindChild("MissionLabel").GetComponent<UILabel>();
				m_cMissionDataArray[i].BPLabel = transform.FindChild("UI_QuestMissionList/MissionMain/Mission_" + i).FindChild("BP").GetComponent<UILabel>();
				m_cMissionDataArray[i].ScoreLabel = transform.FindChild("UI_QuestMissionList/MissionMain/Mission_" + i).FindChild("Score").GetComponent<UILabel>();
				m_cMissionDataArray[i].goClearMark = transform.FindChild("UI_QuestMissionList/MissionMain/Mission_" + i).FindChild("ClearIcon").gameObject;
				m_cMissionDataArray[i].goMissionRoot = transform.FindChild("UI_QuestMissionList/MissionMain/Mission_" + i).gameObject;

				m_cMissionDataArray[i + MissonArrayHalf] = new CMissionData();
				m_cMissionDataArray[i + MissonArrayHalf].TitleLabel = transform.FindChild("UI_QuestMissionList/MissionBonus/Mission_" + i).FindChild("MissionLabel").GetComponent<UILabel>();
				m_cMissionDataArray[i + MissonArrayHalf].BPLabel = transform.FindChild("UI_QuestMissionList/MissionBonus/Mission_" + i).FindChild("BP").GetComponent<UILabel>();
				m_cMissionDataArray[i + MissonArrayHalf].ScoreLabel = transform.FindChild("UI_QuestMissionList/MissionBonus/Mission_" + i).FindChild("Score").GetComponent<UILabel>();
				m_cMissionDataArray[i + MissonArrayHalf].goClearMark = transform.FindChild("UI_QuestMissionList/MissionBonus/Mission_" + i).FindChild("ClearIcon").gameObject;
				m_cMissionDataArray[i + MissonArrayHalf].goMissionRoot = transform.FindChild("UI_QuestMissionList/MissionBonus/Mission_" + i).gameObject;
			}

			m_goEmptyMainMission = transform.FindChild("UI_QuestMissionList/MissionMain/NoMission").gameObject;
			m_goEmptyBonusMission = transform.FindChild("UI_QuestMissionList/MissionBonus/NoMission").gameObject;
			m_BackButton = transform.FindChild("UI_QuestMissionList/CommonParts/BackButton").GetComponent<UIButton>();
			EventDelegate.Add(m_BackButton.onClick, Close);
		}

		void Update()
		{
			if (DbgSet)
			{
				// The flag is cleared first, so the debug load runs only once per toggle.
				DbgSet = false;
				SetMissionData(DbgNo);
				SetClearFlag(DbgClearId, DbgisClear);
			}

			// The device back button closes the list and runs the stored callback.
			if (CBackButtonProcess.isPush)
			{
				Close();
			}
		}


		/// <summary>
		/// チャレンジクエストのミッションデータを初期化する
		/// </summary>
		private void ResetData()
		{
			for (int i = 0; i < m_cMissionDataArray.Length; i++)
			{
				// Calling SetMissionDetail with its defaults leaves every row active with an empty
				// title and blank score and BP. The clear marks are turned off, and the NoMission
				// placeholders are hidden until a "D" title shows them again.
				this.SetMissionDetail(i);
				this.SetClearFlag(i, false);
			}

			m_goEmptyMainMission.SetActive(false);
			m_goEmptyBonusMission.SetActive(false);
		}





		#region 外部提供メソッド

		public void Open(System.Action callback = null)
		{
			this.gameObject.SetActive(true);
			// Replaces any earlier callback without calling it.
			m_Callback = callback;
		}

		public void Close()
		{
			this.gameObject.SetActive(false);
			if (m_Callback != null)
			{
				// The callback is cleared after it runs, so a second Close does not call it again.
				m_Callback();
				m_Callback = null;
			}
		}

		/// <summary>
		/// チャレンジクエストのミッションのクリア状況をセットする
		/// </summary>
		/// <param name="missionNo">Mission no.</param>
		/// <param name="isClear">If set to <c>true</c> is clear.</param>
		public void SetClearFlag(int missionNo, bool isClear)
		{
			// missionNo must be 0 to 5, because it indexes the six-row array.
			m_cMissionDataArray[missionNo].goClearMark.SetActive(isClear);
		}
		
		/// <summary>
		/// クエストIDからミッションをセットする
		/// </summary>
		/// <param name="questId">Quest id.</param>
		public void SetMissionData(int questId)
		{
			ResetData();

			MQuestMasterData qMaster;
			// All six rows are read from qMaster; mission names are looked up as
			// QUEST_MISSION_NAME text by ID.
			MQuestMaster.Instance.TryGetMasterData(questId, out qMaster);

			SetMissionDetail(0, TextManager.Instance.GetText(eTEXT.QUEST_MISSION_NAME, (int)qMaster.Main_mission_1_name), qMaster.Main_mission_1_score, qMaster.Main_mission_1_bp);
			SetMissionDetail(1, TextManager.Instance.GetText(eTEXT.QUEST_MISSION_NAME, (int)qMaster.Main_mission_2_name), qMaster.Main_mission_2_score, qMaster.Main_mission_2_bp);
			SetMissionDetail(2, TextManager.Instance.GetText(eTEXT.QUEST_MISSION_NAME, (int)qMaster.Main_mission_3_name), qMaster.Main_mission_3_score, qMaster.Main_mission_3_bp);

			// Bonus rows pass no BP, so their BP label is always blank.
			SetMissionDetail(3, TextManager.Instance.GetText(eTEXT.QUEST_MISSION_NAME, (int)qMaster.Bonus_mission_1_name), qMaster.Bonus_mission_1_score);
			SetMissionDetail(4, TextManager.Instance.GetText(eTEXT.QUEST_MISSION_NAME, (int)qMaster.Bonus_mission_2_name), qMaster.Bonus_mission_2_score);
			SetMissionDetail(5, TextManager.Instance.GetText(eTEXT.QUEST_MISSION_NAME, (int)qMaster.Bonus_mission_3_name), qMaster.Bonus_mission_3_score);
		}

		/// <summary>
		/// ミッションのデータをセットする
		/// </summary>
		/// <param name="missionNo">Mission no.</param>
		/// <param name="title">Title.</param>
		/// <param name="score">Score.</param>
		/// <param name="bp">Bp.</param>
		private void SetMissionDetail(int missionNo, string title = "", int score = 0, int bp = 0)
		{
			m_cMissionDataArray[missionNo].goMissionRoot.SetActive(true);

			// 暫定的に通常テキストファイルが用意されていない場合はDataBeseにDを指定してもらう
			if (title == "D")
			{
				m_cMissionDataArray[missionNo].goMissionRoot.SetActive(false);

				if (missionNo == 0)
				{
					m_goEmptyMainMission.SetActive(true);
				}

				if (missionNo == 3)
				{
					m_goEmptyBonusMission.SetActive(true);
				}
			}

			m_cMissionDataArray[missionNo].TitleLabel.text = title;

			// スコア
			if (score <= 0)
			{
				// スコアとBPを引数で受け取って　対処している関係で、どちらかが取得できなかった場合にnullが渡ってくるので
				// 落ちないように0が渡されたら空白にしておく
				m_cMissionDataArray[missionNo].ScoreLabel.text = string.Empty;
			}
			else
			{
				m_cMissionDataArray[missionNo].ScoreLabel.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 369), score);
			}

			// BP
			if (bp <= 0)
			{
				m_cMissionDataArray[missionNo].BPLabel.text = string.Empty;
			}
			else
			{
				m_cMissionDataArray[missionNo].BPLabel.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 368), bp);
			}
		}
		#endregion



		#region サブクラス
		/// <summary>
		/// ミッション情報を保持しておくデータクラス
		/// </summary>

		private class CMissionData
		{
			public UILabel TitleLabel;
			public UILabel BPLabel;
			public UILabel ScoreLabel;
			public GameObject goClearMark;
			public GameObject goMissionRoot;
		}
		#endregion
	}
}
