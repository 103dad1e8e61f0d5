/*
 * Shows the player's own god-rank entry, the EXP still needed for the next god level and a
 * bonus-reward panel in a shared window with either an OK button or Yes/No buttons. The window is
 * reached through Instance, which rebinds child references and button handlers through SetUIRoot
 * on every access. The button fields that OpenOk and OpenYesNo use are set only there. Each open
 * stores one callback, and each button handler clears it before reporting, passing true only for
 * Yes. Open fills the own-row item and the next-EXP digits from the connection listener's player
 * data.
 */
namespace Ord.Client.Render.UI.SharePanel
{
	using Ord.Client;
	using Ord.Client.Common;
	using Ord.Client.Menu;
	using Ord.Client.PlayerData;
	using Ord.Client.Render.UI;
	using Ord.Common;
	using Ord.Common.Packet;
	using System;
	using UnityEngine;

	public class CUIGuideWorldBattleWindow : CUIGodRankListWindow
	{
		private Action<bool> m_CallBackFunction;
		private GameObject m_gOKButton;
		private GameObject m_gYesButton;
		private GameObject m_gNoButton;
        /// <summary>
        /// Cached on first access and found through the menu manager's shared parts panel.
        /// </summary>
        private static CUIGuideWorldBattleWindow m_cUIGuideBattleWindow = null;
        public static CUIGuideWorldBattleWindow Instance
        {
            get
            {
                if (m_cUIGuideBattleWindow == null)
                {
                    m_cUIGuideBattleWindow = CMenuMan.Instance.GetGUIParts("SharePartsPanel/GuideWorldBattleWindow").GetComponent<CUIGuideWorldBattleWindow>();
                }
                // Runs on every access, not only the first, so child lookups and handler bindings
                // are refreshed each time. EventDelegate.Set replaces a list's delegates, so the
                // handlers do not pile up.
                m_cUIGuideBattleWindow.SetUIRoot(m_cUIGuideBattleWindow.transform.FindChild("UI_GuideWorldBattleWindow"));
                return m_cUIGuideBattleWindow;
            }
        }

        /// <summary>
        /// Only the OK button is shown; it reports false, as the backdrop does.
        /// </summary>
        public void OpenOk(Action<bool> callback = null)
		{
			this.m_gOKButton.SetActive(true);
			this.m_gYesButton.SetActive(false);
			this.m_gNoButton.SetActive(false);
			this.m_CallBackFunction = callback;
			this.ReadDataAndOpen();
		}

		/// <summary>
		/// Yes reports true and No reports false; tapping the backdrop also reports false.
		/// </summary>
		public void OpenYesNo(Action<bool> callback = null)
		{
			this.m_gOKButton.SetActive(false);
			this.m_gYesButton.SetActive(true);
			this.m_gNoButton.SetActive(true);
			this.m_CallBackFunction = callback;
			this.ReadDataAndOpen();
		}

		private void OnClickCloseButton()
		{
			// The window closes before the callback runs. The callback is cleared before it is
			// invoked, so it fires at most once per open.
			this.Close();
			Action<bool> callBack = this.m_CallBackFunction;
			this.m_CallBackFunction = null;
			if (callBack != null)
			{
				callBack(false);
			}
		}

		private void OnClickYesButton()
		{
			this.Close();
			Action<bool> callBack = this.m_CallBackFunction;
			this.m_CallBackFunction = null;
			if (callBack != null)
			{
				callBack(true);
			}
		}

		private void OnClickNoButton()
		{
			this.Close();
			Action<bool> callBack = this.m_CallBackFunction;
			this.m_CallBackFunction = null;
			if (callBack != null)
			{
				callBack(false);
			}
		}

		public override void Open()
		{
			// Player data is filled after the base open, so the own-row item and the EXP digits
			// are refreshed each time the window opens.
			base.Open();
			this.SetPlayerData();
		}

		public override void Close()
		{
			base.Close();
		}

		private void SetUIRoot(Transform trans)
		{
			this.m_tUIRoot = trans;
			this.m_tScrollRoot = this.m_tUIRoot.FindChild("List/UI_ScrollView_Template/ScrollView/Items");
			this.m_gScrollBar = this.m_tUIRoot.FindChild("List/UI_ScrollView_Template/ScrollBar").gameObject;
			this.m_cScrollBar = this.m_gScrollBar.GetComponent<UIScrollBar>();
			this.m_gOriginalItem = this.m_tScrollRoot.FindChild("Item00").gameObject;
			this.m_cScrollView = this.m_tUIRoot.FindChild("List/UI_ScrollView_Template/ScrollView/").GetComponent<UIScrollView>();
			this.m_tTween = this.m_tUIRoot.FindChild("List");
			this.m_cScrollBarSprite = this.m_gScrollBar.transform.FindChild("Bar_Foreground").GetComponent<UISprite>();
			// These are the only assignments of the three button fields, so OpenOk and OpenYesNo
			// need Instance to have run first.
			this.m_gOKButton = this.m_tUIRoot.FindChild("List/Buttons/OK").gameObject;
			this.m_gYesButton = this.m_tUIRoot.FindChild("List/Buttons/Select_Yes").gameObject;
			this.m_gNoButton = this.m_tUIRoot.FindChild("List/Buttons/Select_No").gameObject;
			TweenScale[] components = this.m_tTween.GetComponents<TweenScale>();
			for (int i = 0; i < components.Length; i++)
			{
				TweenScale tweenScale = components[i];
				EventDelegate.Set(tweenScale.onFinished, new EventDelegate.Callback(this.OnFinishTweenScale));
			}
			// The backdrop and the OK button share OnClickCloseButton, so both report false.
			EventDelegate.Set(this.m_tUIRoot.FindChild("BlackPlate").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnClickCloseButton));
			EventDelegate.Set(this.m_tUIRoot.FindChild("List/Buttons/OK").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnClickCloseButton));
			EventDelegate.Set(this.m_tUIRoot.FindChild("List/Buttons/Select_Yes").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnClickYesButton));
			EventDelegate.Set(this.m_tUIRoot.FindChild("List/Buttons/Select_No").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnClickNoButton));
		}

		protected override void FocusNowLevel()
		{
			// Maps the level index to a scroll position clamped to 0..1. Index 0 gives -78/2820,
			// which clamps to 0; index 10 gives 1162/2820, about 0.41; index 24 and above exceed 1
			// and clamp to 1.
			float num = (-78f + 124f * (float)this.m_iNowLevelIndex) / 2820f;
			if (num < 0f)
			{
				num = 0f;
			}
			if (num > 1f)
			{
				num = 1f;
			}
			this.m_cScrollBar.value = num;
		}

		private void Start()
		{
		}

		private void Update()
		{
			this.UpdateOpen();
			this.UpdateSeason();
		}

		public void SetBonusRewardData(ResDsClChallengeInfo ChallengeInfo)
		{
			// The bonus amount is read from the listener's stored challenge info, not from the
			// argument: the purchase reward when its tc_kakin is set, otherwise the normal reward.
			// All other values come from the argument.
			int num = (!CCLConnect.Listener.ChallengeInfo.tc_kakin) ? CCLConnect.Listener.ChallengeInfo.tc_reward : CCLConnect.Listener.ChallengeInfo.tc_reward_kakin;
			this.SetBonusRewardData(ChallengeInfo.tc_count, ChallengeInfo.tc_goal, num, ChallengeInfo.tc_kakin, ChallengeInfo.tc_start_time, ChallengeInfo.tc_stock);
		}

		public void SetBonusRewardData(int nowCount, int maxCount, int bonusNum, bool isPurchase, long endTicks, int stackCount)
		{
			// The bonus panel is looked up by path on each call rather than cached.
			CUIBonusReward component = base.transform.FindChild("UI_GuideWorldBattleWindow/List/BonusReward").GetComponent<CUIBonusReward>();
			component.SetData(nowCount, maxCount, bonusNum, isPurchase, endTicks, stackCount);
		}

		public void PlayBonusRewardStart()
		{
			CUIBonusReward component = base.transform.FindChild("UI_GuideWorldBattleWindow/List/BonusReward").GetComponent<CUIBonusReward>();
			component.PlayPurchaseModeStart();
		}

		/// <summary>
		/// Empty override, so base-class calls that show the current EXP change nothing in this
		/// window.
		/// </summary>
		protected override void SetNowExpView(int nowEXP)
		{
		}

		private void SetNextExpView(int nextEXP)
		{
			// Digit n is nextEXP / 10^n % 10 and picks the sprite named RANK_POINT_0 followed by
			// that digit; for 4052 the ones, tens, hundreds and thousands show 2, 5, 0 and 4.
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_One").GetComponent<UISprite>().spriteName = "RANK_POINT_0" + (nextEXP % 10).ToString();
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_Ten").GetComponent<UISprite>().spriteName = "RANK_POINT_0" + (nextEXP / 10 % 10).ToString();
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_Hundred").GetComponent<UISprite>().spriteName = "RANK_POINT_0" + (nextEXP / 100 % 10).ToString();
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_Thousand").GetComponent<UISprite>().spriteName = "RANK_POINT_0" + (nextEXP / 1000 % 10).ToString();
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_TenThousand").GetComponent<UISprite>().spriteName = "RANK_POINT_0" + (nextEXP / 10000 % 10).ToString();
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_HundredThousand").GetComponent<UISprite>().spriteName = "RANK_POINT_0" + (nextEXP / 100000 % 10).ToString();
			// Higher digits are hidden below their threshold, so 4052 shows four digits with no
			// leading zeros; only the lowest six digits of larger values appear.
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_Ten").gameObject.SetActive(nextEXP >= 10);
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_Hundred").gameObject.SetActive(nextEXP >= 100);
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_Thousand").gameObject.SetActive(nextEXP >= 1000);
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_TenThousand").gameObject.SetActive(nextEXP >= 10000);
			this.m_tUIRoot.FindChild("List/TotalExpPoints/Value/Point_HundredThousand").gameObject.SetActive(nextEXP >= 100000);
		}

		private void SetPlayerData()
		{
			CProfileDetail cProfileDetail = new CProfileDetail();
			cProfileDetail.SetPacket(CCLConnect.Listener.PlayerData);
			int rank;
			try
			{
				// Any exception while reading the rank, such as a missing list or an array that is
				// too short, falls back to -1.
				rank = CCLConnect.Listener.EventRank.list_rank[1];
			}
			catch
			{
				rank = -1;
			}
			// IsMine true hides the player-page button, so the null callback is never reached;
			// rank -1 gets the Other background.
			this.m_tUIRoot.FindChild("List/Item").GetComponent<CUIGodRankRankingItem>().Setup(new CUIGodRankRankingItem.ArgData
			{
				UserID = cProfileDetail.UserID,
				Rank = rank,
				Name = cProfileDetail.PlayerName,
				Exp = cProfileDetail.GodLevelExp,
				GodRank = cProfileDetail.GodLevel,
				PlayerTitleID = cProfileDetail.NickName,
				IsMine = true,
				FaceIconID = cProfileDetail.FaceIcon,
				OnClickAct = null
			});
			if (rank == -1)
			{
				// Replaces the -1 that Setup wrote into the rank label with text entry 520.
				this.m_tUIRoot.FindChild("List/Item/Label_Rank").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 520);
			}
			MGodLevelMasterData mGodLevelMasterData = null;
			// When the god level has no master entry the display falls back to 0; otherwise it
			// shows the points left, e.g. 5000 - 3200 = 1800.
			MGodLevelMaster.Instance.TryGetMasterData(cProfileDetail.GodLevel, out mGodLevelMasterData);
			if (mGodLevelMasterData == null)
			{
				this.SetNextExpView(0);
			}
			else
			{
				this.SetNextExpView(mGodLevelMasterData.Rankup_level_point - cProfileDetail.GodLevelExp);
			}
		}
	}
}
