/*
 * Shows three daily challenges behind three tabs. Awake wires the tab buttons and the reward-list
 * button, and Open copies the parallel arrays into one CChallengeData per tab and shows the
 * requested tab. SetViewData draws one entry into the shared detail area: the tab's background,
 * the challenge text, a progress bar, the completed mark and a reward display chosen by reward
 * category. Clicking a tab finds its entry by comparing buttons with UIButton.current and redraws
 * the detail area. The reward list is a separate child window with its own open and close methods.
 */
using System;
using Ord.Client.Render.UI.SharePanel;
using Ord.Common;
using Ord.Common.Enum;
using UnityEngine;

namespace Ord.Client.Render.UI.MenuParts
{
	public class CUIDailyChallenge : MonoBehaviour
	{
		/// <summary>
		/// Holds one tab's challenge values together with that tab's sprite, button and dark cover.
		/// </summary>
		public class CChallengeData
		{
			public string	m_ChallengeTitle;		//チャレンジのタイトル
			public int		m_RewardCategory;		//報酬カテゴリ
			public int		m_RewardItemId;			//報酬アイテムID
			public int		m_RewardNum;			//報酬数
			public int		m_NowValue;				//現在の進捗度
			public int		m_GoalValue;			//必要量

			public UISprite	m_spTabTitle;			//タブのスプライト
			public UIButton	m_TabButton;			//ボタン

			public GameObject	m_goTabBlackPlate;		//グレーアウト

			public bool		 	m_bComplete;		//完了してるか
		}

		GameObject				m_goRoot;

		UISprite				m_spDetailBack;
		UILabel					m_lLeftTime;		//表示期間
		UILabel					m_lReward;			//報酬発生タイミング
		UILabel					m_lChallenge;		//チャレンジの条件

		UITexture				m_texRewardIcon;	//報酬アイコン
		GameObject				m_goUnitIcon;		//報酬ユニットアイコン
		CProgressBar			m_cProgressBar;		//達成度
		GameObject				m_goComplete;		//完了済み表示

		UIButton				m_RewardListButton;

		CChallengeData[]		m_ChallengeData;	//データ



		void Awake()
		{
			m_goRoot = transform.FindChild("LoginChallenge").gameObject;

			m_lLeftTime		= m_goRoot.transform.FindChild("LoginChallengeMission/LeftTime").GetComponent<UILabel>();

			m_RewardListButton = m_goRoot.transform.FindChild("LoginChallengeMission/RemunerationListButton").GetComponent<UIButton>();

			EventDelegate.Add(m_RewardListButton.onClick, OnClickRewardListButton);



			Transform tfDetail = m_goRoot.transform.FindChild("LoginChallengeMission/ChallengeDetail");
			m_spDetailBack	= tfDetail.FindChild("BG").GetComponent<UISprite>();

			m_texRewardIcon	= tfDetail.FindChild("Reward/Item/IconTexture").GetComponent<UITexture>();
			m_goUnitIcon	= tfDetail.FindChild("Reward/Item/Unit").gameObject;

			m_lReward		= tfDetail.FindChild("Reward/Label").GetComponent<UILabel>();
			m_lChallenge	= tfDetail.FindChild("Mission/Label").GetComponent<UILabel>();
			m_cProgressBar	= tfDetail.FindChild("ProgressBar").GetComponent<CProgressBar>();	
			m_goComplete	= tfDetail.FindChild("Complete").gameObject;



			// The tab count is fixed at three. Open reads the first three entries of each value
			// array and clamps the focus tab to 0 through 2.
			m_ChallengeData	= new CChallengeData[3];

			for(int i = 0; i < m_ChallengeData.Length; i++)
			{
				m_ChallengeData[i] = new CChallengeData();

				// Tabs must be children named "Tab0" to "Tab2", each with a UIButton and a
				// "BlackPlate" child.
				m_ChallengeData[i].m_spTabTitle  = tfDetail.FindChild("Tab" + i).GetComponent<UISprite>();
				m_ChallengeData[i].m_TabButton   = m_ChallengeData[i].m_spTabTitle.GetComponent<UIButton>();
				EventDelegate.Add(m_ChallengeData[i].m_TabButton.onClick, OnClickChangeTab);

				m_ChallengeData[i].m_goTabBlackPlate = m_ChallengeData[i].m_spTabTitle.transform.FindChild("BlackPlate").gameObject;
			}

			// ResetData runs after the tab lookups because it turns on every tab's cover.
			ResetData();
		}
		void Update () 
		{

		}

		/// <summary>
		/// データ初期化
		/// </summary>
		void ResetData()
		{
			m_lReward.text = string.Empty;
			m_lChallenge.text = string.Empty;
			m_cProgressBar.setData(0, 100);
			m_goComplete.SetActive(false);
			for(int i = 0; i < m_ChallengeData.Length; i++)
			{
				m_ChallengeData[i].m_bComplete		= false;
				m_ChallengeData[i].m_ChallengeTitle = string.Empty;
				m_ChallengeData[i].m_RewardCategory = 0;
				m_ChallengeData[i].m_RewardItemId	= 0;
				m_ChallengeData[i].m_RewardNum		= 0;
				m_ChallengeData[i].m_NowValue		= 0;
				// A goal of 100 matches the empty progress bar of 0 out of 100 set above.
				m_ChallengeData[i].m_GoalValue		= 100;

				m_ChallengeData[i].m_goTabBlackPlate.SetActive(true);
			}
		} 

		/// <summary>
		/// 開く
		/// </summary>
		public void Open(string[] tabTitle, string[] challengeTitle, int[] nowValue, int[] endValue, int[] rewardCate, int[] itemID, int[] rewardNum, int focusTabNo = 0)
		{
			m_goRoot.SetActive(true);

			//残り時間を設定
			m_lLeftTime.text = CRenderDef.GetLeftTimeStringDeily();

			//タブのタイトルを設定
			Transform tfDetail = m_goRoot.transform.FindChild("LoginChallengeMission/ChallengeDetail");
			for(int i = 0; i < tabTitle.Length; i++)
			{
				// Only as many tab labels as tabTitle holds are written. Labels without a title
				// keep their previous text.
				tfDetail.FindChild("Tab" + i).FindChild("Label").GetComponent<UILabel>().text = tabTitle[i];
			}

			//データ設定
			for(int i = 0; i < m_ChallengeData.Length; i++)
			{
				// A challenge counts as complete once progress reaches the goal, so 5 of 5 is
				// complete and 4 of 5 is not.
				m_ChallengeData[i].m_bComplete			= (nowValue[i] >= endValue[i]);
				m_ChallengeData[i].m_ChallengeTitle		= challengeTitle[i];
				m_ChallengeData[i].m_RewardCategory		= rewardCate[i];
				m_ChallengeData[i].m_RewardItemId		= itemID[i];
				m_ChallengeData[i].m_RewardNum			= rewardNum[i];
				m_ChallengeData[i].m_NowValue			= nowValue[i];
				m_ChallengeData[i].m_GoalValue			= endValue[i];
			}

			//初めはデフォルトを確認できるようにする
			focusTabNo = focusTabNo > 2 ? 2 : focusTabNo < 0 ? 0 : focusTabNo;
			// focusTabNo was clamped just above, so 5 shows the third tab and -1 shows the first.
			SetViewData(m_ChallengeData[focusTabNo]);
		}

		public void Close()
		{
			m_goRoot.SetActive(false);
		}

		/// <summary>
		/// 表示物にデータをセットする
		/// </summary>
		/// <param name="data"></param>
		void SetViewData(CChallengeData data)
		{
			// Every tab is covered and then only the chosen one is uncovered, so exactly one tab
			// appears lit.
			for(int i = 0; i < m_ChallengeData.Length; i++)
			{
				m_ChallengeData[i].m_goTabBlackPlate.SetActive(true); //押されていないので黒にしておく
			}

			data.m_goTabBlackPlate.SetActive(false);

			// The detail background takes the chosen tab's sprite name, so its look follows that
			// tab.
			m_spDetailBack.spriteName = data.m_spTabTitle.spriteName;
			m_lChallenge.text		  = data.m_ChallengeTitle;
			m_cProgressBar.setData(data.m_NowValue, data.m_GoalValue);
			m_goComplete.SetActive(data.m_bComplete);

			// By default the item icon is shown and the unit icon hidden. The title and unit cases
			// below switch them.
			m_texRewardIcon.gameObject.SetActive(true);
			m_goUnitIcon.gameObject.SetActive(false);

			//報酬タイプで変える
			switch(data.m_RewardCategory)
			{
				case (int)eLEARNING_REWARD_CATEGORY.CURRENCY:
				case (int)eLEARNING_REWARD_CATEGORY.ITEM:
				case (int)eLEARNING_REWARD_CATEGORY.EQUIP_TRESURE:
					m_lReward.text = "x" + data.m_RewardNum.ToString();
					// The texture returned here is shown at once. GetABTexture replaces it when
					// the loader calls back with a non-null object.
					m_texRewardIcon.mainTexture = CRenderDef.GetABTexture(CRenderDef.GetItemNo2Name(data.m_RewardItemId), GetABTexture);
					break;
				case (int)eLEARNING_REWARD_CATEGORY.PLAYER_TITLE:
					m_texRewardIcon.gameObject.SetActive(false);
					MPlayerTitleMasterData playerTitleMaster;
					MPlayerTitleMaster.Instance.TryGetMasterData(data.m_RewardItemId, out playerTitleMaster);
                    // A title reward shows no icon. Its label joins the common present-name text
                    // with the title's name text, looked up by the ID from the title master data.
                    m_lReward.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCommonUI.PresentName) 
                                      + TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, playerTitleMaster.ID);
					break;
				case (int)eLEARNING_REWARD_CATEGORY.UNIT:
					m_lReward.text = "x" + data.m_RewardNum.ToString();
					m_texRewardIcon.gameObject.SetActive(false);
					m_goUnitIcon.gameObject.SetActive(true);
					// A unit reward shows the unit display instead, filled in from the reward item
					// ID.
					m_goUnitIcon.GetComponent<CUIUnitDisp>().SetUnitInfo(data.m_RewardItemId
						                                                ,CUIUnitDetails.eDETAILSTYPE.ALLUNIT
						                                                ,null
					);
					break;
				case (int)eLEARNING_REWARD_CATEGORY.NONE:
				default:
					break;
			}
		}

		private void GetABTexture(UnityEngine.Object obj)
		{
			if(obj != null)
			{
				// A null object leaves the current texture in place.
				m_texRewardIcon.mainTexture = (Texture2D)obj;
			}
		}

		public void OnClickChangeTab()
		{
			for(int i = 0; i < m_ChallengeData.Length; i++)
			{
				// UIButton.current is the NGUI button whose click is being handled, so this finds
				// which of the three tabs was pressed. A click from any other button matches none
				// and changes nothing.
				if(m_ChallengeData[i].m_TabButton == UIButton.current)
				{
					SetViewData(m_ChallengeData[i]);
					break;
				}
			}
		}

		public void OnClickRewardListButton()
		{
			// The list is a child of the root, so it is also hidden whenever Close hides the root.
			m_goRoot.transform.FindChild("RemunerationList").gameObject.SetActive(true);
		}

		public void CloseRewardListWindow()
		{
			m_goRoot.transform.FindChild("RemunerationList").gameObject.SetActive(false);
		}
	}
}
