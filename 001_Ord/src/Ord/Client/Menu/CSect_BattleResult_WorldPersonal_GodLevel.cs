/*
 * Shows the result screen for a level-based world ranking personal battle. Once IsReadyUpdate
 * holds, it passes the level and experience before and after, the bonus-reward (tc_*) data and the
 * mission data to CBattleResultManager. Two purchase flows run in two phases: a confirmation
 * callback sets a ready flag and leaves the game room, and a later Update sends the web purchase
 * only when CCLConnect is no longer online, clearing the flag first so the request goes out once.
 * The OnReceive handlers then turn each purchase result into a message window. A banner click
 * stores product ids and, on Yes, goes home.
 */
namespace Ord.Client.Menu
{
	using HutongGames.PlayMaker;

	using UnityEngine;
	using UnityEngine.Purchasing;

	using Ord.Client.Battle;
	using Ord.Client.Common;
	using Ord.Client.Render;
	using Ord.Client.Render.Header;
	using Ord.Client.Render.UI.ShareParts;
	using Ord.Client.Render.UI.SharePanel;
	using Ord.Client.Sound;

	using Ord.Common;
	using Ord.Common.Enum;

	using System;

	/// <summary>
	/// 個人戦リザルト（ワールドランキング用）
	/// </summary>
	[OrdMenuResist( "CSect_BattleResult_WorldPersonal_GodLevel" )]
	public class CSect_BattleResult_WorldPersonal_GodLevel : CSect_BattleResult_PersonalBase
	{
		/// <summary>
		/// Set when the player confirms the ArkBerry bonus purchase. Update sends the purchase
		/// request once the connection is offline.
		/// </summary>
		bool m_bArcBerryPurchaseReady;
		/// <summary>
		/// Same two-phase pattern as the ArkBerry flag, but for the event boost item.
		/// </summary>
		bool m_bEventBoostPurchaseReady;
		/// <summary>
		/// The product id captured from the boost button's data, used when Update sends the
		/// deferred purchase.
		/// </summary>
		int m_PurchaseEventBoostReadyProductID;

		public override String[] MyPrefabName()
		{
			return new String[1] {
				"MenuPanel/BattleResult"
			};
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();

			if ( m_isSkipResult ) {
				OnClickRematchButton();
				return;
			}

			if ( !m_isStart && IsReadyUpdate() )
			{
				m_isStart = true;

				// Old and new level and experience are both passed in, so the manager has the
				// before and after values to show.
				CBattleResultManager.Instance.SetPersonalGodLevelResultData(
					CCLConnect.Listener.JoinTeamID == CCLConnect.Listener.GameResult.VictoryTeam,
					CCLConnect.Listener.GameResult.VictoryType == eVICTORY_TYPE.PERFECT,
					CCLConnect.Listener.GameResult.BattlePoint,
					CCLConnect.Listener.GameResult.LastLevel,
					CCLConnect.Listener.GameResult.Level,
					CCLConnect.Listener.GameResult.LastExp,
					CCLConnect.Listener.GameResult.Exp
				);

				SetBonusRewardData();
				SetMissionAndAchievementData();

				if ( CDebugParam.Instance.ResultAutoSkipTime > 0.0f ) {
					m_NextTime = CDebugParam.Instance.ResultAutoSkipTime;
					m_isAutoSkip = true;
				}

				// Clears any flag left from before this result began, so only a purchase confirmed
				// on this screen is sent.
				m_bArcBerryPurchaseReady = false;
			}

			// Waits until the game room exit, asked for in the confirmation, has left CCLConnect
			// offline. The flag is cleared before the call, so later frames do not send the
			// request again.
			if( m_bArcBerryPurchaseReady && !CCLConnect.Instance.IsOnline )
			{
				m_bArcBerryPurchaseReady = false;
				CWebAPIAccess.Instance.PurchaseArkBerry( OnReceiveBonusRewardPurchase );
			}

			if (m_bEventBoostPurchaseReady && !CCLConnect.Instance.IsOnline)
			{
				m_bEventBoostPurchaseReady = false;
				CWebAPIAccess.Instance.PurchaseItem(m_PurchaseEventBoostReadyProductID, OnReceiveBoostPurchase, 1);
			}
		}

		/// <summary>
		/// ボーナス報酬の受取情報を取得
		/// </summary>
		public void SetBonusRewardData()
		{
			// tc_kakin picks which reward list is shown, the paid one or the normal one.
			var bonus_reward = CCLConnect.Listener.GameResult.tc_kakin ? CCLConnect.Listener.GameResult.tc_reward_kakin : CCLConnect.Listener.GameResult.tc_reward;

			CBattleResultManager.Instance.SetBonusRewardData(
				CCLConnect.Listener.GameResult.tc_count,
				CCLConnect.Listener.GameResult.tc_goal,
				bonus_reward,
				CCLConnect.Listener.GameResult.tc_kakin,
				CCLConnect.Listener.GameResult.tc_start_time,
				CCLConnect.Listener.GameResult.tc_ticket_num,
				CCLConnect.Listener.GameResult.tc_ticket_max,
				CCLConnect.Listener.GameResult.tc_stock
			);
		}

		/// <summary>
		/// ボーナス報酬の購入処理
		/// </summary>
		public void OnClickBonusRewardPurchase()
		{
			MetapsAnalyticsScript.TrackEvent("ArcberryChallenge", "Open");

			// The price shown comes from m_SingleItem.arkBerryBoostPrice. Only Yes marks the
			// purchase as ready and leaves the room. No changes nothing.
			CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 434 ), TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 435 ), CWebAPIAccess.Instance.m_SingleItem.arkBerryBoostPrice , ( isYes ) =>
			{
				if(isYes)
				{
					m_bArcBerryPurchaseReady = true;
					CCLConnect.Instance.ExitGameRoom();
				}
			}, TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 433 ), string.Empty );
		}

		public void OnReceiveBonusRewardPurchase( CWebAPIAccess.ePURCHASERESULT result )
		{
			// Success shows a message and starts the bonus reward playback when that message is
			// closed. A shortage of money opens the GP shortage window. OVER_LIMIT and any other
			// result share one message.
			switch ( result ) {
				case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
					{
						CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 434 ), TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 438 ), (isYes) => {
							CBattleResultManager.Instance.PlayPurchaseBonusRewardStart();
						}, string.Empty );
					}
					break;
				case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
					{
						CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
					}
					break;
				case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
				default:
					{
						CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 434 ), TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 428 ), null, string.Empty );
					}
					break;
			}

			// Clears the ready flag whatever the result, so a late callback cannot leave a
			// purchase queued.
			m_bArcBerryPurchaseReady = false;
		}

		/// <summary>
		/// data[0] is the price shown in the window, data[1] the product id to buy and data[2] the
		/// boost master key whose multiplier is put into the message.
		/// </summary>
		public void OnClickPurchaseBoostButton(int[] data)
		{
			MBoostItemMasterData masterData;
			MBoostItemMaster.Instance.TryGetMasterData(data[2], out masterData);
			CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 589), string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 586), (int)masterData.Boost_item_multiple), data[0], (isYes) =>
			{
				if (isYes)
				{
					// The product id is stored before the flag is set, so Update never sends a
					// request with an old id.
					m_PurchaseEventBoostReadyProductID = data[1];
					m_bEventBoostPurchaseReady = true;
					CCLConnect.Instance.ExitGameRoom();
				}
			}, TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 433), string.Empty);
		}

		public void OnReceiveBoostPurchase(CWebAPIAccess.ePURCHASERESULT result)
		{
			switch (result)
			{
				case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
					{
						// On success the event reward popup is told the boost was bought once the
						// player closes the message.
						CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 589), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 594), (isYes) =>{
							CUIEventRewardPopup.Instance.OnPurchaseBoostBuyComplete();
						}, string.Empty);
					}
					break;
				case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
					{
						CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
					}
					break;
				case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
				default:
					{
						CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 589), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 428), null, string.Empty);
					}
					break;
			}
		}

		/// <summary>
		/// 特別販売の案内バナーを押した時の処理
		/// </summary>
		public void OnClickBanner(int[] id)
		{
			// Keeps the banner's product ids in the base field before asking the player to
			// confirm.
			m_BannerJumpProductID = id;

			CUIYesNoOkWindow.Instance.OpenYesNo( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 518 ), OnSelectPurchaseBannerWindow, string.Empty, string.Empty );
		}

		/// <summary>
		/// 特別販売の案内バナーで、YESを押した時の処理
		/// </summary>
		public void OnSelectPurchaseBannerWindow( bool isYes )
		{
			if ( isYes ) {
				// The jump flag is set before going home, so it is already set when the home town
				// handling runs.
				m_BattleResultBannerJump = true;
				OnClickHomeTown();
			}
		}
	}
}
