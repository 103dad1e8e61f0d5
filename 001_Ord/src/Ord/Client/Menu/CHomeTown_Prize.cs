/*
 * Drives the prize exchange screen. It opens and closes the main and lineup UI, runs normal draws
 * paid from the ArcBerry count and premium draws bought through CWebAPIAccess, and plays a staged
 * reveal before showing the result lists. Update is a polling loop: flags such as
 * m_bWaitGachaPrice, m_bWaitBerryPrice, m_bWaitPlayerData, bWaitUnit and m_bWaitGrowthMaterialNum
 * are set when a request is sent, and the matching handler runs once CCLConnect or CWebAPIAccess
 * stops reporting busy. m_eSubSection chooses what Update does each frame, and during a draw
 * gachaStep moves LOTTERY, JUMP, BLACK, GET, CLOSING, LIST on timers. OnGachaSelectSect must run
 * before any draw, because it binds the UI and requests the lineup whose callback fills
 * dicItemInfoData, which result lookups depend on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ord.Common;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.ShareParts;
using Ord.Client.Menu;
using Ord.Client.Common;
using Ord.Client.PlayerData;
using Ord.Client.Sound;
using Ord.Client.Render.UI.MenuParts;
using Enum = Ord.Common.Enum;

namespace Ord.Client.Menu {
/// <summary>
/// A single instance is kept in s_instance by Awake, and OnGachaSelectSect reads it back through
/// that static field.
/// </summary>
public class CHomeTown_Prize : MonoBehaviour {
	public static CHomeTown_Prize s_instance = null;

	/// <summary>
	/// When false, OnPrizeSect and OpenMainUI keep the ArcBerry purchase button disabled. When
	/// true, the button follows m_bOptionPay_ArcBerry.
	/// </summary>
	private bool m_bOptionPay=true;
	private bool m_bOptionPay_ArcBerry=false;
	/// <summary>
	/// When true, CallBack_GetNormalGashaInfo picks the first gacha ID of the response directly. In
	/// that case it does not open the selection panel or queue the unit-list request.
	/// </summary>
	public bool bOptionSkipGachaSelect=true; // デバッグ用ラインナップ先飛ばし
	/// <summary>
	/// When true, the premium single button skips the purchase and feeds a fixed item list into
	/// OnGetPremiumGachaResult, and PlayGetEffect then reads fakeResult instead of the premium
	/// results.
	/// </summary>
	private bool m_bOptionFakeResult=false;  // デバッグ用偽ガチャ結果

	/// <summary>
	/// These are initial values only: bGotGachaPrice overwrites all four from the product list
	/// before a premium purchase is confirmed.
	/// </summary>
	private int m_iSingleGachaPrice=1000;
	private int m_iSingleGachaProductID=160001;
	private int m_iContinuousGachaPrice=11000;
	private int m_iContinuousGachaProductID=160002;

	/// <summary>
	/// These are the ArcBerry costs of a normal draw, compared with m_iLocalArcBerryNum in
	/// GachaButtonEnableCheck and deducted locally after a successful result. Example: with 7
	/// berries the single button stays usable, while the ten button is swapped for its premium
	/// variant.
	/// </summary>
	private int Price_SingleGacha=1;
	private int Price_ContinuousGacha=10;

	/// <summary>
	/// Selects the per-frame work in Update: MAIN handles queued draw buttons and character taps,
	/// and the two gacha sections run GachaUpdate. LINEUP runs neither.
	/// </summary>
	private Subsection m_eSubSection;
	/// <summary>
	/// This is the current reveal stage, meaningful only while m_eSubSection is one of the two
	/// gacha sections.
	/// </summary>
	private GachaStep gachaStep;

	/// <summary>
	/// CallBack_GetNormalGashaInfo fills this with list positions 0 to 2 of each gacha in turn, so
	/// a later gacha overwrites the entries of an earlier one.
	/// </summary>
	private int[] m_iTopicItemIDs;

	public bool IsMainSection() {
		if (m_eSubSection==Subsection.MAIN) return true;
		return false;
	}

	public enum Subsection {
		LINEUP,
		MAIN,
		SINGLEGACHA,
		CONTINUOUSGACHA,
	}

	/// <summary>
	/// The stages are listed in the order GachaUpdate walks them. OnClickNextCollider can jump to
	/// LIST from any stage.
	/// </summary>
	public enum GachaStep {
		LOTTERY,
		JUMP,
		BLACK,
		GET,
		CLOSING,
		LIST,
	}

	/// <summary>
	/// Registers the instance and caches the model controller child. The growth item collection and
	/// its master data are loaded only once here, so later section entries only refresh counts.
	/// </summary>
	private void Awake ( ) {
		s_instance = this;
		modelController = transform.FindChild ("BirdModel").GetComponent <CHomeTown_Prize_ModelController> ();

		if (m_cGrowthItemCollection==null) {
			m_cGrowthItemCollection=new CGrowthItemDataCollection();
			m_cGrowthItemCollection.ReadMasterData ();
		}
	}

	private void Start ( ) {
	}

	/// <summary>
	/// Guards the ArcBerry and premium purchase chains against a second start. The cancel, failure
	/// and completion handlers clear it, and CharacterTapCheck ignores taps while it is set.
	/// </summary>
	private bool m_bShopping=false;
	private bool m_bWaitPlayerData=false;
	private bool m_bWaitGachaPrice=false;
	public bool m_bFromGrowthUnitList=false;
	/// <summary>
	/// Set when arriving from CSect_HomeTown or by BackToGachaSelect. It chooses GetNormalGachaInfo
	/// over GetNormalGachaInfo_Eco and is cleared once a lineup has arrived successfully.
	/// </summary>
	private bool m_bForceUpdateGachaInfo=false;

	/// <summary>
	/// Runs once per frame. Finished price and player-data requests are handled first, then the
	/// delayed sound. While a unit-list request is pending the rest of the frame is skipped, so
	/// reveal timers, queued buttons and taps pause until it completes.
	/// </summary>
	private void Update ( ) {
		// The && keeps bGotGachaPrice, which copies prices into fields as a side effect, from
		// running unless a price request is pending.
		if (m_bWaitGachaPrice && bGotGachaPrice()) {
			 m_bWaitGachaPrice=false;
			 OnGetGachaPrice();
		}
		if (m_bWaitBerryPrice && bGotBerryPrice()) {
			m_bWaitBerryPrice=false;
			OnGetBerryPrice();
		}
		// CCLConnect counts as busy while IsOnline is true. Once it reads false, the ArcBerry data
		// requested in OnClickOKBuyBerrySucceeded is parsed and replaces the locally tracked
		// count.
		if (m_bWaitPlayerData && !CCLConnect.Instance.IsOnline) {
			CProfileDetail profile=new CProfileDetail();
			profile.SetPacket(CCLConnect.Listener.PlayerData);
			m_iLocalArcBerryNum=profile.Ticket;
			m_cUIRoot.SetChildLabel(m_sLabel_ArcBerryNum_Name,m_iLocalArcBerryNum.ToString());
			m_bWaitPlayerData=false;
			
			GachaButtonEnableCheck();
		}
		UpdateSoundTimer();
		// This is a two-stage wait. CalcUnit is only sent after any earlier connection has
		// finished, and OnGetUnitList then runs after that request in turn finishes.
		if (bWaitUnitConnectStart) {
			if (!CCLConnect.Instance.IsOnline) {
				bWaitUnitConnectStart=false;
				CalcUnit();
			}
			return;
		}
		if (bWaitUnit) {
			if (!CCLConnect.Instance.IsOnline) {
				bWaitUnit=false;
				OnGetUnitList();
			}
			return;
		}

		// Handles the delayed model trigger armed by LotteryWaitCheck. The timer clamps at zero,
		// and clearing the name afterwards makes it fire only once.
		fWaitAnimationTimer-=Time.deltaTime;
		if (fWaitAnimationTimer<=0) {
			fWaitAnimationTimer=0;
			if (sWaitAnimationName!=string.Empty) {
				modelController.Triger(sWaitAnimationName);
				sWaitAnimationName=string.Empty;
			}
		}
		switch (m_eSubSection) {
			case Subsection.MAIN:           CheckButtonProcessStart(); CharacterTapCheck(); break;
			case Subsection.SINGLEGACHA:
			case Subsection.CONTINUOUSGACHA:
				GachaUpdate(); break;
		}
		// Growth material counts are applied only when the connection reported no error, but the
		// wait flag is cleared in both cases.
		if (m_bWaitGrowthMaterialNum) {
			if (!CCLConnect.Instance.IsOnline) {
				if (!CCLConnect.Instance.m_bConnectError) {
					OnGetGrowthMaterialNum();
				}
				m_bWaitGrowthMaterialNum=false;
			}
		}
	}

	/// <summary>
	/// This is a single delayed-sound slot: DelaySound arms it and UpdateSoundTimer plays
	/// m_sWaitSound once the countdown reaches zero. A second DelaySound before that replaces the
	/// first.
	/// </summary>
	private bool m_bWaitSound=false;
	private float m_fWaitSound=0;

	private void UpdateSoundTimer () {
		if (m_bWaitSound) {
			m_fWaitSound-=Time.deltaTime;
			if (m_fWaitSound<=0) {
				m_bWaitSound=false;
				CSoundMan.Play(m_sWaitSound);
			}
		}
	}

	/// <summary>
	/// Client-side ArcBerry count used to gate the buttons. A successful draw decrements it and a
	/// successful purchase increments it, before the server value is reloaded.
	/// </summary>
	private int m_iLocalArcBerryNum=0;

	/// <summary>
	/// Set from draw results or from the time limit. GachaButtonEnableCheck disables the matching
	/// buttons, and OnGachaSelectSect clears all three flags.
	/// </summary>
	private bool m_bSoldOut_One=false;
	private bool m_bSoldOut_Ten=false;
	/// <summary>
	/// Sum of the stock of every item in every gacha of the latest lineup response.
	/// </summary>
	private int m_iStockAll=0;
	private bool m_bOutServiceTime=false;

	/// <summary>
	/// These name child paths under m_cUIRoot and are set in the inspector. GetUIs and OpenMainUI
	/// resolve them with FindChild and OpenChild.
	/// </summary>
	public string m_sUI_Linup_ButtonGroup_Name="";
	public string m_sButton_Lineup_Open_Name="";
	public string m_sLabel_Lineup_Timer_Name="";
	public string m_sButton_ExchangeOne_Name="";
	public string m_sButton_ExchangeTen_Name="";
	public string m_sUI_ArcBerryNum_Name="";
	public string m_sLabel_ArcBerryNum_Name="";
	public string m_sButton_OK_SingleGacha_Name="";
	public string m_sButton_OK_ContinuousGacha_Name="";
	public string m_sUI_SingleGachaResult_Name="";
	public string m_sUI_ContinuousGachaResult_Name="";
	public string m_sPrizeExchangeEffect_Name="";
	public string m_sPrizeExchangeEffect_One_Name="";
	public string m_sPrizeExchangeEffect_Ten_Name="";

	private CHomeTown_Prize_ModelController modelController;
	public CHomeTown_PrizeUI m_cUIRoot;

	/// <summary>
	/// Collects the names of results with rarity 4 or more from the latest draw for FBSharePrize.
	/// The array has ten slots, and iGetTopicItemCount is the number filled.
	/// </summary>
	private string[] sGetTopicItemNames;
	private int iGetTopicItemCount;

	/// <summary>
	/// Binds the UI callbacks once. The body runs only while m_cUIRoot is still null, so calling
	/// this on every section entry does not register handlers twice. Both OK buttons and the black
	/// plates behind each result list route to OnClickOK_ResultList.
	/// </summary>
	private void GetUIs () {
		if (m_cUIRoot==null) {
			m_cUIRoot=CMenuMan.Instance.GetGUIParts ("MenuPanel/Prize/UI_Item_Exchange").GetComponent <CHomeTown_PrizeUI> ();
			m_cUIRoot.GetUIs ();
			m_cUIRoot.GachaButtonOne_Premium.SetFunc(OnClickPremiumSingleGachaButton);
			m_cUIRoot.GachaButtonTen_Premium.SetFunc(OnClickPremiumContinuousGachaButton);

			UIButton buttonLineupOpen=m_cUIRoot.transform.FindChild(m_sButton_Lineup_Open_Name).GetComponent <UIButton> ();
			if (buttonLineupOpen==null) CLogMan.Log ("★名前指定ミスです。");
			// EventDelegate.Set replaces the button's handler list with this single callback.
			EventDelegate.Set (buttonLineupOpen.onClick,OnClickOpenLineupButton);

			UIButton singleGacha=m_cUIRoot.transform.FindChild(m_sButton_ExchangeOne_Name).GetComponent <UIButton> ();
			if (singleGacha==null) CLogMan.Log ("★名前指定ミスです。");
			EventDelegate.Set (singleGacha.onClick,OnClickSingleGacha);
		
			UIButton continuousGacha=m_cUIRoot.transform.FindChild(m_sButton_ExchangeTen_Name).GetComponent <UIButton> ();
			if (continuousGacha==null) CLogMan.Log ("★名前指定ミスです。");
			EventDelegate.Set (continuousGacha.onClick,OnClickContinuousGacha);

			UIButton buttonOK_ResultList_Ten=m_cUIRoot.transform.FindChild(m_sButton_OK_ContinuousGacha_Name).GetComponent <UIButton> ();
			if (buttonOK_ResultList_Ten==null) CLogMan.Log ("★名前指定ミスです。");
			EventDelegate.Set (buttonOK_ResultList_Ten.onClick, OnClickOK_ResultList);
			UIEventTrigger blackPanel_ten=m_cUIRoot.transform.FindChild("GetItem_Ten/BlackPlate").GetComponent <UIEventTrigger> ();
			EventDelegate.Set (blackPanel_ten.onClick, OnClickOK_ResultList);

			UIButton buttonOK_ResultList_One=m_cUIRoot.transform.FindChild(m_sButton_OK_SingleGacha_Name).GetComponent <UIButton> ();
			if (buttonOK_ResultList_One==null) CLogMan.Log ("★名前指定ミスです。");
			EventDelegate.Set (buttonOK_ResultList_One.onClick, OnClickOK_ResultList);
			UIEventTrigger blackPanel_one=m_cUIRoot.transform.FindChild("GetItem_One/BlackPlate").GetComponent <UIEventTrigger> ();
			EventDelegate.Set (blackPanel_one.onClick, OnClickOK_ResultList);

			UIButton nextCollider=m_cUIRoot.transform.FindChild(m_sNextCollider_Name).GetComponent <UIButton> ();
			if (nextCollider==null) CLogMan.Log ("★名前指定ミスです。");
			EventDelegate.Set (nextCollider.onClick,OnClickNextCollider);
			// This lookup is optional: the handler is bound only when the label has a UIButton.
			UIButton growthButton=m_cUIRoot.transform.FindChild("GrowthMaterialButton/Label").GetComponent <UIButton> ();
			if (growthButton!=null) EventDelegate.Set (growthButton.onClick, OnClickGrowthMaterialButton);
		}
	}

	public string m_sUI_Lineup_Name="";
	/// <summary>
	/// These are the single-result slot paths. The slot's own UISprite acts as the rare frame, and
	/// NormalFrame is set to its opposite.
	/// </summary>
	public string m_sLabel_SingleResult_ItemName="GetItem_One/Lineup/Item_List/Item1/Remaining";
	public string m_sLabel_SingleResult_NumName="GetItem_One/Lineup/Item_List/Item1/SetNumber";
	public string m_sUI_SingleResult_ItemName="GetItem_One/Lineup/Item_List/Item1";

	/// <summary>
	/// This array and the two below are indexed together by result position, with eleven entries
	/// for slots 00 to 10.
	/// </summary>
	public string[] m_sLabel_ContinuousResult_ItemName={
		"","","","","","","","","","","",
	};
	public string[] m_sLabel_ContinuousResult_NumName={
		"GetItem_Ten/Lineup/Item_List/Item00/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item01/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item02/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item03/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item04/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item05/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item06/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item07/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item08/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item09/SetNumber",
		"GetItem_Ten/Lineup/Item_List/Item10/SetNumber",
	};

	public string[] m_sUI_ContinuousResult_ItemName={
		"GetItem_Ten/Lineup/Item_List/Item00",
		"GetItem_Ten/Lineup/Item_List/Item01",
		"GetItem_Ten/Lineup/Item_List/Item02",
		"GetItem_Ten/Lineup/Item_List/Item03",
		"GetItem_Ten/Lineup/Item_List/Item04",
		"GetItem_Ten/Lineup/Item_List/Item05",
		"GetItem_Ten/Lineup/Item_List/Item06",
		"GetItem_Ten/Lineup/Item_List/Item07",
		"GetItem_Ten/Lineup/Item_List/Item08",
		"GetItem_Ten/Lineup/Item_List/Item09",
		"GetItem_Ten/Lineup/Item_List/Item10",
	};

	/// <summary>
	/// This full-screen collider is shown during the reveal. Tapping it calls OnClickNextCollider,
	/// which skips straight to the result list.
	/// </summary>
	public string m_sNextCollider_Name="NextCollider";

	public string m_sUI_GetOneStartEffect="";
	public string m_sUI_GetTenStartEffect="";
	
	/// <summary>
	/// Delay in seconds before the voice line queued by GachaStart plays.
	/// </summary>
	private float sWaitSoundGacha=1.6f;
	private string sWaitAnimationName=string.Empty;

	/// <summary>
	/// Wait after the fade-in before the first item is revealed. Later reveals use fGetEffectTime.
	/// </summary>
	public float fGetEffectTime_First=2.6f;
	/// <summary>
	/// Pause between the single item's reveal and its result list, used by ClosingCheck.
	/// </summary>
	public float fClosingTime_One=1.0f;
	/// <summary>
	/// Delay from entering JUMP until the jump sound effect plays.
	/// </summary>
	public float fGachaSoundWaitTime=0.38f;

	private string m_sWaitSound=string.Empty;
	/// <summary>
	/// Delay between the two voice lines that OnClickFace plays.
	/// </summary>
	private float sWaitSoundFace=1.45f;

	/// <summary>
	/// Shows the full lineup and hides the header help button, the back button and the main UI.
	/// CloseLineup reverses each of these steps.
	/// </summary>
	private void OpenLineup () {
		CMenuMan.Header.HelpButton.SetActive(false);
		CMenuMan.Header.BackButton.SetActive(false);

		m_cUIRoot.Lineup.Open (true);
		OpenMainUI (false);
	}

	/// <summary>
	/// Also closes any explanation window and releases m_bBlockButton, which
	/// OnClickOpenLineupButton set.
	/// </summary>
	private void CloseLineup () {
		CUIExplanationWindow.Instance.Close();
		CMenuMan.Header.HelpButton.SetActive(true);
		CMenuMan.Header.BackButton.SetActive(true);
		m_cUIRoot.Lineup.Open (false);
		OpenMainUI (true);
		m_bBlockButton=false;
	}

	private  void HideItemListIcon () {
		m_cUIRoot.Lineup.HideIcon();
	}

	/// <summary>
	/// Shows or hides the main-screen controls together. The ArcBerry purchase button appears only
	/// when both pay options are on, bOpen is true and the tutorial check below passes.
	/// GachaButtonEnableCheck runs after the button roots are set, so its ViewRoot choices take
	/// precedence.
	/// </summary>
	private void OpenMainUI (bool bOpen) {
		if (m_bOptionPay) {
			if (m_bOptionPay_ArcBerry) {
				m_cUIRoot.EnableBuyArcBerryButton(bOpen);
			}
			else {
				m_cUIRoot.EnableBuyArcBerryButton(false);
			}
		}
		else {
			m_cUIRoot.EnableBuyArcBerryButton(false);
		}
		// Applied last so it overrides the pay options: the purchase button stays off while the
		// tutorial is on and the state is below 96.
		if (CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.m_iTutorialState<96) m_cUIRoot.EnableBuyArcBerryButton(false);

		m_cUIRoot.OpenChild(m_sButton_ExchangeOne_Name, bOpen, false);
		m_cUIRoot.OpenChild(m_sButton_ExchangeTen_Name, bOpen, false);
		m_cUIRoot.GachaButtonOne_Premium.ViewRoot(bOpen);
		m_cUIRoot.GachaButtonTen_Premium.ViewRoot(bOpen);

		GachaButtonEnableCheck();

		m_cUIRoot.OpenChild(m_sUI_Linup_ButtonGroup_Name, bOpen, false);
		m_cUIRoot.OpenChild(m_sUI_ArcBerryNum_Name, bOpen, false);
		m_cUIRoot.OpenChild("CautionStatement", bOpen, false);
		m_cUIRoot.OpenChild("GrowthMaterialButton", bOpen, false);
		m_cUIRoot.OpenChild("GachaSelectDisplay", bOpen, false);

		// The finger hint on the header home button is shown only when the tutorial state is
		// exactly 86, whatever bOpen is.
		if (CCLConnect.Instance.m_iTutorialState==86) {
			CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(true);
		}
		else {
			CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Indexed by unit number, with one slot more than the master count so that numbers up to Count
	/// fit. OpenUnitList reads it by unit list ID.
	/// </summary>
	private bool[] bArrayHavingUnits;
	private bool bWaitUnitConnectStart=false;
	private bool bWaitUnit=false;


	/// <summary>
	/// Sends the troops request. Update calls OnGetUnitList once CCLConnect is idle again.
	/// </summary>
	private void CalcUnit () {
		bWaitUnit=true;
		CCLConnect.Instance.ConnectTroopsOrganized();
	}

	/// <summary>
	/// Rebuilds the ownership table from the troops packets. An exception during parsing is logged
	/// and leaves only the entries set so far, so the frame continues instead of aborting.
	/// </summary>
	private void OnGetUnitList () {
		bArrayHavingUnits=new bool[MUnitListMaster.Instance.Count+1];
		for (int i=0;i<bArrayHavingUnits.Length;++i) {
			bArrayHavingUnits[i]=false;
		}
		try {
			CTroopsOrganizedDataManager troopsOrganizedDataManager=new CTroopsOrganizedDataManager();
			troopsOrganizedDataManager.SetPacket(CCLConnect.Listener.TroopsData, CCLConnect.Listener.TroopsOrganizedData,null);
			foreach (int unitID in troopsOrganizedDataManager.GetUnitIDs()) {
				COneUnitDataEx oneUnitData=troopsOrganizedDataManager.GetUnit(unitID);
				bArrayHavingUnits[oneUnitData.UnitNo]=true;
			}
		}
		catch {
			CLogMan.Log ("CTroopsOrganizedDataManagerで問題発生");
		}
	}

	/// <summary>
	/// Entry point for the main prize screen. It resets the purchase waits, points the mini lineup
	/// at its root with 12 slots, loads the lineup icons and shows the main UI. Score counter 97
	/// gates a help sequence that runs once.
	/// </summary>
	public void OnPrizeSect () {
		if (m_bOptionPay) {
			m_cUIRoot.SetPayButtonFunc(OnClickBuyBerryButton);
			m_bWaitBerryPrice=false;
			m_bShopping=false;
			m_bWaitPlayerData=false;
			m_bWaitGachaPrice=false;
			m_iPremiumGachaNum=0;
		}
		else {
			m_cUIRoot.EnableBuyArcBerryButton(false);
		}
		m_bWaitSound=false;
		m_bBlockButton=false;
	
		m_cUIRoot.Lineup.SetUIRoot (m_cUIRoot.transform.FindChild ("Item_LineupMini"), 12);

		SetItemListIcon();
		m_cUIRoot.Lineup.SetOnCloseFunc(OnClickCloseLineupButton);
		if (!bOptionSkipGachaSelect) {
			m_cUIRoot.ResetGachaSelectDisplay();
		}

		OpenMainUI (true);
		// The score is set to 1 right after the sequence starts, so it runs only once. The
		// finger-hint check waits for the sequence's completion callback.
		if (CCLConnect.Instance.ScoreData.GetScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 97)==0) {
			CTutorial.Instance.StartPlaymakerFSM("PrizeHelp3",()=>{CheckInitialFlow_SingleGachaButton();});
			CCLConnect.Instance.ScoreData.SetScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 97, 1);
		}
		else {
			CheckInitialFlow_SingleGachaButton();
		}
	}

	/// <summary>
	/// The finger hint on the single draw button is shown only while the tutorial state is below
	/// 86.
	/// </summary>
	private void CheckInitialFlow_SingleGachaButton () {
		if (CCLConnect.Instance.m_iTutorialState<86) {
			m_cUIRoot.GachaButtonOne.ViewFingerTap(true);
		}
		else {
			m_cUIRoot.GachaButtonOne.ViewFingerTap(false);
		}
	}

	#region ガチャ設定パネル

	/// <summary>
	/// Writes both premium prices onto the button labels. It looks the panel up again by path, so
	/// it does not depend on GetUIs having cached m_cUIRoot.
	/// </summary>
	private void SetGachaPriceLabelParam(int singlePrice, int tenPrice){
		CMenuMan.Instance.GetGUIParts("MenuPanel/Prize/UI_Item_Exchange").transform.FindChild("OnePremiumGachaButton/ArcBerryIcon/Label").GetComponent<Enum.CEnumLabel>().NumberValue = singlePrice;
		CMenuMan.Instance.GetGUIParts("MenuPanel/Prize/UI_Item_Exchange").transform.FindChild("TenPremiumGachaButton/ArcBerryIcon/Label").GetComponent<Enum.CEnumLabel>().NumberValue = tenPrice;
	}

	#endregion

	/// <summary>
	/// Entry point for the draw screen. GetUIs must run before any use of m_cUIRoot. The sold-out
	/// and out-of-term flags are cleared before the new lineup request, and the main UI stays
	/// hidden until CallBack_GetNormalGashaInfo reports the lineup. The ArcBerry label is refreshed
	/// from the player packet only when coming from CSect_HomeTown.
	/// </summary>
	public void OnGachaSelectSect () {
		//ラベルのパラメータを書き換え
		SetGachaPriceLabelParam(CWebAPIAccess.Instance.m_SingleItem.premiumGachaSinglePrice,CWebAPIAccess.Instance.m_SingleItem.premiumGachaContinuousPrice);
		OnGetGrowthMaterialNum_First();

		// Coming from home town forces the full gacha info request instead of the Eco variant.
		if(CMenuMan.Instance.LastSect=="CSect_HomeTown"){
			m_bForceUpdateGachaInfo = true;
		}
		isWaitSingleGachaButton=false;
		isWaitContinuousGachaButton=false;

		transform.FindChild(m_sPrizeExchangeEffect_Name).gameObject.SetActive(true);
		transform.FindChild(m_sPrizeExchangeEffect_One_Name).gameObject.SetActive(false);
		transform.FindChild(m_sPrizeExchangeEffect_Ten_Name).gameObject.SetActive(false);

		modelController.ChangeModeltoAnimationModel();
		b_CanTouch=true;
		// The object's own BoxCollider is off on this screen, and OnHometownSect turns it back on.
		GetComponent<BoxCollider>().enabled=false;
		GetUIs();

		m_bSoldOut_One=false;
		m_bSoldOut_Ten=false;
		m_bOutServiceTime=false;

		m_eSubSection=Subsection.MAIN;

		// CloseLineup reopens the main UI, so the OpenMainUI(false) right after it hides the UI
		// again until the lineup arrives.
		CloseLineup();
		OpenMainUI(false);
		HideItemListIcon();

		if(m_bForceUpdateGachaInfo){
			CCLConnect.Instance.GetNormalGachaInfo();
		}else{
			CCLConnect.Instance.GetNormalGachaInfo_Eco();
		}

		CProfileDetail profile=new CProfileDetail();
		profile.SetPacket(CCLConnect.Listener.PlayerData);
		m_cUIRoot.OpenSelf(true);
		if (CMenuMan.Instance.LastSect=="CSect_HomeTown") {
			m_cUIRoot.SetChildLabel(m_sLabel_ArcBerryNum_Name,profile.Ticket.ToString());
			m_iLocalArcBerryNum=profile.Ticket;

		}

		// Zeroes the tap cooldown so the character can react at once.
		fCommunicateTimer=0;

		m_bWaitGrowthMaterialNum=false;
		CloseGrowthMaterialWindow();

		// Clears any pending unit-list wait from an earlier visit before
		// CallBack_GetNormalGashaInfo can set it again.
		bWaitUnitConnectStart=false;
		bWaitUnit=false;
		m_cUIRoot.UnitList.Close();

		if (bOptionSkipGachaSelect) {
			CHomeTown_Prize.s_instance.m_cUIRoot.transform.FindChild("GachaSelectDisplay").gameObject.SetActive(false);
		}
	}

	

	/// <summary>
	/// Switches the model to its mini form, turns off character taps and hides the prize UI.
	/// OnFailedGachaResultConnect also calls it to back out after a connection failure.
	/// </summary>
	public void OnHometownSect () {
		modelController.ChangeModeltoMiniModel();
		b_CanTouch=false;
		GetComponent<BoxCollider>().enabled=true;
		GetUIs();

		CloseLineup();
		m_cUIRoot.OpenChild(m_sUI_Linup_ButtonGroup_Name, false, false);
		m_cUIRoot.OpenSelf(false);
	}

	/// <summary>
	/// Handles the lineup response. On success it rebuilds one ItemInfoData list per gacha ID in
	/// ItemInfoDataListDic and adds new prize IDs to dicItemInfoData, which persists across calls.
	/// On failure it returns to CSect_HomeTown.
	/// </summary>
	public void CallBack_GetNormalGashaInfo (bool bSuccess) {
		m_iStockAll=0;

		if (bSuccess) {
			// date_end is read here but overwritten by the next midnight computed below.
			long timeLimit=CCLConnect.Instance.NormalGachaInfo.date_end[0];
			DateTime nowDate=DateTime.UtcNow;

			DateTime nowDateJapanTime=nowDate+TimeSpan.FromHours(9);

			// Computes the next midnight by adding one day and subtracting the current hour,
			// minute and second. Example: 21:30:15 on day D becomes 00:00:00 on day D+1. Fractions
			// of a second are not subtracted and remain in the result.
			DateTime tomorrow=nowDateJapanTime+TimeSpan.FromDays(1) - TimeSpan.FromHours(nowDateJapanTime.Hour) - TimeSpan.FromMinutes(nowDateJapanTime.Minute) - TimeSpan.FromSeconds(nowDateJapanTime.Second);
			//timeLimit without timezone
			timeLimit=tomorrow.Ticks;
			// SetTimeLimit uses m_cUIRoot and text resources. Any exception is reported with an OK
			// window instead of stopping the lineup setup.
			try {
				SetTimeLimit(timeLimit);
			}
			catch {
				CUIYesNoOkWindow.Instance.OpenOk("不正な残り期間");
			}
			
			// Only three topic IDs are kept, taken from list positions 0 to 2.
			m_iTopicItemIDs=new int[3];

			// dicItemInfoData is keyed by prize ID and never cleared. A prize ID seen earlier, in
			// this or an earlier lineup, keeps its first ItemInfoData.
			if (dicItemInfoData==null) dicItemInfoData=new Dictionary<int, ItemInfoData>();
			// The per-gacha map is rebuilt from scratch on every response.
			ItemInfoDataListDic=new Dictionary<int, List<ItemInfoData>>();
			int gachaNum=CCLConnect.Instance.NormalGachaInfo.gacha_id.Length;
			for (int i=0;i<gachaNum;++i) {
				List<ItemInfoData> itemList=new List<ItemInfoData>();
				for (int j=0;j<CCLConnect.Instance.NormalGachaInfo.list_item[i].Length;++j) {
					ItemInfoData itemInfoData=new ItemInfoData();
					// infoID is the item's position within its gacha's list.
					itemInfoData.infoID=j;
					itemInfoData.prizeID=CCLConnect.Instance.NormalGachaInfo.list_item[i][j];
					if (j<3) {
						m_iTopicItemIDs[j]=itemInfoData.prizeID;
					}
					itemInfoData.stock=CCLConnect.Instance.NormalGachaInfo.list_item_stock[i][j];
					m_iStockAll+=itemInfoData.stock;
					// Resolves the name, sprite and rarity from master data. Items with missing
					// master data are still listed, with ErrorFlag set.
					itemInfoData.ReadMasterData();
					itemList.Add(itemInfoData);
					if (!dicItemInfoData.ContainsKey(itemInfoData.prizeID)) {
						dicItemInfoData.Add(itemInfoData.prizeID,itemInfoData);
					}
				}
				ItemInfoDataListDic.Add(CCLConnect.Instance.NormalGachaInfo.gacha_id[i],itemList);
			}

			List<int> gachaIDs=new List<int>();
			CMenuMan.Header.BackButton.SetActive(true);
			for (int i=0;i<gachaNum;++i) {
				gachaIDs.Add(CCLConnect.Instance.NormalGachaInfo.gacha_id[i]);
			}
			// With the select skip on, the first gacha in the response is chosen and its lineup is
			// loaded at once. Otherwise a unit-list request is queued for Update and the selection
			// panel is opened.
			if (bOptionSkipGachaSelect) {
				m_cUIRoot.GachaSelect.SelectedGachaID=gachaIDs[0];

				if (itemInfoDataList==null) itemInfoDataList=new List<ItemInfoData>();
				if (dicItemInfoData==null) dicItemInfoData=new Dictionary<int, ItemInfoData>();

				int selectedID=m_cUIRoot.GachaSelect.SelectedGachaID;
				m_cUIRoot.Lineup.SetItemInfoDataList(ItemInfoDataListDic[selectedID]);
				m_cUIRoot.ResetGachaSelectDisplay();
			}
			else {
				bWaitUnitConnectStart=true;
			}

			// The ID list is handed to the selection panel in both modes.
			m_cUIRoot.GachaSelect.SetGachaIDList(gachaIDs);
			if (!bOptionSkipGachaSelect) {
				m_cUIRoot.GachaSelect.SetOpenUnitListFunc(OpenUnitList);
				m_cUIRoot.GachaSelect.Open();
			}
			m_bForceUpdateGachaInfo=false;
		}
		else {
			CloseLineup();
			CMenuMan.Instance.ChangeSect("CSect_HomeTown");
			return;
		}
	}

	/// <summary>
	/// Handles the normal draw response. Failures show a message and return to MAIN through
	/// OnFailedGetGachaResult. Success charges the local count, records metadata and fills the
	/// result slots, and the item count must match the section: 1 for single, 10 or 11 for
	/// continuous. Clearing bWaitGachaResult at the end is what lets LotteryWaitCheck start the
	/// reveal.
	/// </summary>
	public void CallBack_Result_Gacha (bool bSuccess) {
		m_cUIRoot.GachaButtonOne.ViewFingerTap(false);
		if (bSuccess) {
			switch (CCLConnect.Instance.ResultOfNormalGacha.result) {
				case eRESULT_GACHA.FAILED_LACK_OF_TICKET:
					CUIYesNoOkWindow.Instance.OpenOk("No ArcBerry");
					OnFailedGetGachaResult();
					break;
				// Out of stock marks only the section that was drawing as sold out, and
				// GachaButtonEnableCheck at the end disables that button.
				case eRESULT_GACHA.FAILED_OUT_OF_STOCK:
					CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,48));
					if (m_eSubSection==Subsection.SINGLEGACHA) {
						m_bSoldOut_One=true;
					}
					if (m_eSubSection==Subsection.CONTINUOUSGACHA) {
						m_bSoldOut_Ten=true;
					}
					OnFailedGetGachaResult();
					break;
				// Out of term blanks the timer label. When the OK window closes, BackToGachaSelect
				// forces a full reload of the gacha info.
				case eRESULT_GACHA.FAILED_OUT_OF_TERM:
					CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,49),BackToGachaSelect);
					m_bOutServiceTime=true;
					m_cUIRoot.SetChildLabel(m_sLabel_Lineup_Timer_Name, string.Empty);
					OnFailedGetGachaResult();
					break;
				case eRESULT_GACHA.SUCCEEDED:
					CLobiRecController.Instance.Meta.AddScene(eLobiCategory.GACHA);
					//ガチャタイプ追加
					string gachaName = TextManager.Instance.GetText(eTEXT.GACHA_NAME, m_cUIRoot.GachaSelect.SelectedGachaID);
					CLobiRecController.Instance.Meta.AddGachaName(gachaName);
					
					// The local count drops by the draw price and score 116 rises by the number of
					// draws. Example: with 25 berries, a continuous draw leaves 15 on the label.
					if (m_eSubSection==Subsection.SINGLEGACHA) {
						CLobiRecController.Instance.Meta.AddGachaMode("シングル");
						m_iLocalArcBerryNum-=Price_SingleGacha;
						CCLConnect.Instance.ScoreData.AddScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 116, 1);
					}
					if (m_eSubSection==Subsection.CONTINUOUSGACHA) {
						CLobiRecController.Instance.Meta.AddGachaMode("11連");
						m_iLocalArcBerryNum-=Price_ContinuousGacha;
						CCLConnect.Instance.ScoreData.AddScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 116, 10);
					}
					m_cUIRoot.SetChildLabel(m_sLabel_ArcBerryNum_Name,m_iLocalArcBerryNum.ToString());

					//Facebook投稿用リストを用意しておく。皮以外のAランク以上のユニット名が入る
					sGetTopicItemNames=new string[10];
					iGetTopicItemCount=0;

					//ローバルメタ計測データ
					for (int i=0;i<CCLConnect.Instance.ResultOfNormalGacha.list_item.Length;++i) {
						// The names of all results with rarity 4 or more are recorded before the
						// slots are filled.
						if (dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].rarity>=4) {
							CLobiRecController.Instance.Meta.AddPrizeName(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].name);
						}
					}
					
					// In the single slot, rarity 4 or more enables the slot's own sprite as a rare
					// frame and hides NormalFrame, and lower rarity does the reverse. Unknown
					// prize IDs are only logged.
					if (CCLConnect.Instance.ResultOfNormalGacha.list_item.Length==1 && m_eSubSection==Subsection.SINGLEGACHA) {
						if (dicItemInfoData.ContainsKey(CCLConnect.Instance.ResultOfNormalGacha.list_item[0])) {
							bool bTopicFrame=false;
							if (dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[0]].rarity>=4) {
								CLobiRecController.Instance.Meta.AddFlag("Aランク");
								bTopicFrame=true;
							
								sGetTopicItemNames[iGetTopicItemCount]=dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[0]].name;
								iGetTopicItemCount+=1;
							}
							m_cUIRoot.SetChildLabel(m_sLabel_SingleResult_ItemName, dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[0]].name);
							m_cUIRoot.SetChildLabel(m_sLabel_SingleResult_NumName, "x"+dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[0]].itemNum.ToString());
							m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[0]].spriteName);
							m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName).GetComponent<UISprite>().enabled = bTopicFrame;
							m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName+"/NormalFrame").GetComponent<UISprite>().enabled = ! bTopicFrame;

							// The rarity effect child is optional and is set up only when present.
							if(m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName).FindChild("UI_RarityEffect") !=null){
								m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName).FindChild("UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[0]].rarity);
							}
						}
						else {
							CLogMan.Log ("ラインナップにない商品");
						}
					}
					else if (CCLConnect.Instance.ResultOfNormalGacha.list_item.Length==10 && m_eSubSection==Subsection.CONTINUOUSGACHA) {
						// Ten results fill slots 00 to 09, using the same frame rules as the
						// single slot.
						for (int i=0;i<10;++i) {
							if (dicItemInfoData.ContainsKey(CCLConnect.Instance.ResultOfNormalGacha.list_item[i])) {
								bool bTopicFrame=false;
								if (dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].rarity>=4) {
									bTopicFrame=true;
							
									sGetTopicItemNames[iGetTopicItemCount]=dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].name;
									iGetTopicItemCount+=1;
								}

								m_cUIRoot.SetChildLabel(m_sLabel_ContinuousResult_ItemName[i], dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].name);
								m_cUIRoot.SetChildLabel(m_sLabel_ContinuousResult_NumName[i], "x"+dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].itemNum.ToString());
								m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].spriteName);
								m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]+"/RareFrame").GetComponent<UISprite>().enabled = bTopicFrame;
								m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]+"/NormalFrame").GetComponent<UISprite>().enabled = ! bTopicFrame;

								if (m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).FindChild("UI_RarityEffect")!=null) {
									m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).FindChild("UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].rarity);
								}
							}
							else {
								CLogMan.Log ("ラインナップにない商品");
							}
						}
					}
					else if (CCLConnect.Instance.ResultOfNormalGacha.list_item.Length==11 && m_eSubSection==Subsection.CONTINUOUSGACHA) {
						// Eleven results fill every slot from 00 to 10.
						for (int i=0;i<11;++i) {
							if (dicItemInfoData.ContainsKey(CCLConnect.Instance.ResultOfNormalGacha.list_item[i])) {
								bool bTopicFrame=false;
								if (dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].rarity>=4) {
									CLobiRecController.Instance.Meta.AddFlag("Aランク");
									bTopicFrame=true;
									
									sGetTopicItemNames[iGetTopicItemCount]=dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].name;
									iGetTopicItemCount+=1;
								}
								m_cUIRoot.SetChildLabel(m_sLabel_ContinuousResult_ItemName[i], dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].name);
                                m_cUIRoot.SetChildLabel(m_sLabel_ContinuousResult_NumName[i], "x" + dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].itemNum.ToString());
                                m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].spriteName);
								m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]+"/RareFrame").GetComponent<UISprite>().enabled = bTopicFrame;
								m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]+"/NormalFrame").GetComponent<UISprite>().enabled = ! bTopicFrame;

								if (m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).FindChild("UI_RarityEffect")!=null) {
									m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).FindChild("UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].rarity);
								}
							}
							else {
								CLogMan.Log ("ラインナップにない商品");
							}
						}
					}
					else {
						// Any other item count, or a count that does not match the section, is
						// treated as a failed result and returns to MAIN.
						CLogMan.Log ("不正なリザルトリスト");
						OnFailedGetGachaResult();
						break;
					}
					break;
			}
		}
		else {
			OnFailedGachaResultConnect();
		}
		// Cleared on every path, so LotteryWaitCheck, CharacterTapCheck and the click guards stop
		// waiting.
		bWaitGachaResult=false;

		GachaButtonEnableCheck();
	}

	/// <summary>
	/// OK-window callback whose bool is ignored. Re-entering CSect_GachaSelect with the force flag
	/// set makes the next OnGachaSelectSect request the full gacha info.
	/// </summary>
	private void BackToGachaSelect (bool b) {
		m_bForceUpdateGachaInfo = true;
		CMenuMan.Instance.ChangeSect("CSect_GachaSelect");
	}

	/// <summary>
	/// On a connection failure the whole prize screen is closed back to its home town state.
	/// </summary>
	private void OnFailedGachaResultConnect () {
		m_eSubSection=Subsection.MAIN;
		OpenMainUI (false);
		OnHometownSect ();
	}

	/// <summary>
	/// On a result-level failure the player stays on the draw screen, with the main UI and the
	/// header shown again.
	/// </summary>
	private void OnFailedGetGachaResult () {
		CLogMan.Log ("ガチャ結果取得失敗");
		m_eSubSection=Subsection.MAIN;
		OpenMainUI (true);
		CMenuMan.Header.RootObj.SetActive(true);
	}

	/// <summary>
	/// Passes the selected gacha's items to the lineup panel. With the select skip on, a null
	/// ItemInfoDataListDic is tolerated, which lets OnPrizeSect run before any lineup has arrived.
	/// </summary>
	private void SetItemListIcon ()
	{
		if (itemInfoDataList==null) itemInfoDataList=new List<ItemInfoData>();
		if (dicItemInfoData==null) dicItemInfoData=new Dictionary<int, ItemInfoData>();
        if (!bOptionSkipGachaSelect)
        {
            int selectedID = m_cUIRoot.GachaSelect.SelectedGachaID;
            m_cUIRoot.Lineup.SetItemInfoDataList(ItemInfoDataListDic[selectedID]);
        }
        else
        {
            int selectedID = m_cUIRoot.GachaSelect.SelectedGachaID;
            if (ItemInfoDataListDic != null&& ItemInfoDataListDic[selectedID]!=null)
                m_cUIRoot.Lineup.SetItemInfoDataList(ItemInfoDataListDic[selectedID]);
        }
	}


	/// <summary>
	/// Returns true once the stored deadline has passed. The stored ticks include the nine-hour
	/// offset, so it is subtracted before comparing with UTC now. If the check itself throws, it
	/// counts as not expired so the player can continue.
	/// </summary>
	private bool CheckTimeLimit () {
		try {
			DateTime dead=new DateTime(m_lTimeLimitDate);
			DateTime deadJP=dead-TimeSpan.FromHours(9);

			DateTime nowLocal=DateTime.UtcNow;
			TimeSpan t=deadJP-nowLocal;
			//残り時間がない
			if (TimeSpan.Compare(t,TimeSpan.FromMinutes(0))<=0) return true;
			return false;
		}
		catch { //判定に失敗した場合は、先にアクセスできる。
			CLogMan.Log ("タイムリミット判定失敗");
			return false;
		}
	}

	/// <summary>
	/// Deadline ticks as stored by SetTimeLimit; zero until the first lineup response.
	/// </summary>
	private long m_lTimeLimitDate=0;

	/// <summary>
	/// Stores the deadline and formats the remaining time with the largest non-zero unit. Example:
	/// 1 day 5 hours uses text 141 with {0}=1, and 3 hours 20 minutes uses text 142 with {0}=3.
	/// When no time is left the label is blanked and m_bOutServiceTime is set.
	/// </summary>
	private void SetTimeLimit (long date) {
		m_lTimeLimitDate=date;
		string timeLimit;
		
		DateTime dead=new DateTime(date);
		DateTime deadJP=dead-TimeSpan.FromHours(9);

		DateTime nowLocal=DateTime.UtcNow;
		TimeSpan t=deadJP-nowLocal;
		//残り時間がない
		if (TimeSpan.Compare(t,TimeSpan.FromMinutes(0))<=0) {
			timeLimit=string.Empty;
			m_bOutServiceTime=true;
		}
		else if (t.Days>0) {
			timeLimit=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,141);
			timeLimit=timeLimit.Replace("{0}", t.Days.ToString());
		}
		else if (t.Hours>0) {
			timeLimit=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,142);
			timeLimit=timeLimit.Replace("{0}", t.Hours.ToString());
		}
		else if (t.Minutes>0) {
			timeLimit=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,143);
			timeLimit=timeLimit.Replace("{0}", t.Minutes.ToString());
		}
		else if (t.Seconds>0) {
			timeLimit=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,143);
			timeLimit=timeLimit.Replace("{0}", t.Minutes.ToString());
		}
		else {
			timeLimit=string.Empty;
			m_bOutServiceTime=true;
		}

		m_cUIRoot.SetChildLabel(m_sLabel_Lineup_Timer_Name, timeLimit);
	}

	private List<ItemInfoData> itemInfoDataList;
	/// <summary>
	/// Maps a prize ID to its display data; all result and reveal code looks items up here.
	/// </summary>
	private Dictionary<int, ItemInfoData> dicItemInfoData;
	/// <summary>
	/// Maps a gacha ID to that gacha's lineup, in response order.
	/// </summary>
	private Dictionary<int,List<ItemInfoData>> ItemInfoDataListDic;

	/// <summary>
	/// Display record for one lineup entry. The server supplies prizeID and stock, and
	/// ReadMasterData fills the rest from the prize table and then from the item or unit master,
	/// depending on category.
	/// </summary>
	public class ItemInfoData {
		public ItemInfoData () {}

		public int infoID;
		public int prizeID;
		public int stock;
		public string spriteName;
		public string name=string.Empty;
		MPrizeTableMasterData masterData;
		public byte category;
		public Enum.eREWARD_CATEGORY eCategory;
		public int itemNum;
		public int itemID;
		int item_outline;
		public string sItem_outline;
		public int rarity;
		MItemMasterData itemMasterData;
		MUnitListMasterData unitListMasterData;
		public bool ErrorFlag;

		/// <summary>
		/// On any missing master entry it logs, sets ErrorFlag and a placeholder name, and returns
		/// early, so spriteName and rarity keep their defaults. Only EN_GACHA_MATZ items get a
		/// rarity; cards keep 0, so they never count as rarity 4 or more.
		/// </summary>
		public void ReadMasterData () {
			MPrizeTableMaster.Instance.TryGetMasterData(prizeID,out masterData);
			if (masterData==null) {
				CLogMan.Log("ERROR　prizeID("+prizeID+")がマスターデータにありません。");
				ErrorFlag=true;
				name="不正なマスター";
				return;
			}
			ErrorFlag=false;
			category=masterData.Prize_category;
			itemNum=masterData.Prise_item_num;
			itemID=masterData.Item_id_prize;

			// The byte category is cast to the reward enum. Categories other than EN_GACHA_MATZ
			// and CARD are flagged as errors but keep the item number and ID read above.
			eCategory=(Enum.eREWARD_CATEGORY)category;
			switch (eCategory) {
				case Enum.eREWARD_CATEGORY.EN_GACHA_MATZ:
					MItemMaster.Instance.TryGetMasterData(itemID,out itemMasterData);
					if (itemMasterData==null) {
						CLogMan.Log("ERROR　itemID("+itemID+")がマスターデータにありません。");
						ErrorFlag=true;
						name="No MasterData";
						return;
					}
					name=CRenderDef.GetItemNo2ItemName(itemMasterData.ID);
					spriteName=itemMasterData.Matz_sprite_id;

					item_outline=itemMasterData.Item_info;
					sItem_outline=TextManager.Instance.GetText(eTEXT.PRIZE_ITEM_INFO, item_outline);
					rarity=itemMasterData.Growth_matz_grade;
					break;
				case Enum.eREWARD_CATEGORY.CARD:
					MUnitListMaster.Instance.TryGetMasterData(itemID,out unitListMasterData);
					if (unitListMasterData==null) {
						CLogMan.Log("ERROR　itemID("+itemID+")がマスターデータにありません。");
						ErrorFlag=true;
						name="No MasterData";
						return;
					}
					name=TextManager.Instance.GetText(eTEXT.UNIT_NAME, unitListMasterData.ID);
					spriteName=unitListMasterData.Id_card;

					item_outline=0;
					sItem_outline="no outline";
					break;
				default:
					name="invalid Category";
					CLogMan.Log("不正なアイテムカテゴリー");
					ErrorFlag=true;
					break;
			}
		}
	}

	/// <summary>
	/// Skip handler for the reveal. From any stage it stops the jump sound, ends the fade if in
	/// BLACK and shows the result list at once, doing the work that GetEffectCheck or ClosingCheck
	/// would otherwise do. It also cancels any pending delayed voice.
	/// </summary>
	private void OnClickNextCollider () {
		m_bWaitSound=false;
		if (m_eSubSection==Subsection.CONTINUOUSGACHA) {
			CSoundMan.Stop("SE_m_0019");
			switch (gachaStep) {
				case GachaStep.JUMP:
					break;
				case GachaStep.BLACK:
					// Skipping during BLACK would leave the screen faded out, so it is faded back
					// in instantly.
					CFadeManager.FadeIn(0);
					break;
				case GachaStep.GET:
					break;
			}
			gachaStep=GachaStep.LIST;

			m_cUIRoot.OpenChild (m_sButton_OK_ContinuousGacha_Name, true, false);
			m_cUIRoot.OpenChild (m_sUI_ContinuousGachaResult_Name, true, false);
			m_cUIRoot.OpenChild (m_sUI_ContinuousGachaResult_Name+"/Lineup", true, false);
			m_cUIRoot.PlayChildTween (m_sUI_ContinuousGachaResult_Name+"/BlackPlate");

			m_cUIRoot.OpenChild (m_sUI_GetTenStartEffect, false, false);
			m_cUIRoot.transform.FindChild (m_sUI_GetTenStartEffect).GetComponent <CLoadTexture>().ResetTexture();
			m_cUIRoot.OpenChild (m_sNextCollider_Name, false, false);
			sWaitAnimationName=string.Empty;
			// trgGetEnd may already be queued on the model, so it is reset here and the model goes
			// straight to the end idle.
			modelController.ResetTriger("trgGetEnd");
			modelController.Triger("trgGetEndIdle");
			CSoundMan.Play("SE_m_0021");
		}
		if (m_eSubSection==Subsection.SINGLEGACHA) {
			CSoundMan.Stop("SE_m_0018");
			switch (gachaStep) {
				case GachaStep.JUMP:
					break;
				case GachaStep.BLACK:
					CFadeManager.FadeIn(0);
					break;
				case GachaStep.GET:
					break;
			}
			gachaStep=GachaStep.LIST;
			m_cUIRoot.OpenChild (m_sButton_OK_SingleGacha_Name, true, false);
			m_cUIRoot.OpenChild (m_sUI_SingleGachaResult_Name, true, false);
			m_cUIRoot.OpenChild (m_sUI_SingleGachaResult_Name+"/Lineup", true, false);
			m_cUIRoot.PlayChildTween (m_sUI_SingleGachaResult_Name+"/BlackPlate");
			
			m_cUIRoot.OpenChild (m_sUI_GetOneStartEffect, false, false);
			m_cUIRoot.transform.FindChild (m_sUI_GetOneStartEffect).GetComponent <CLoadTexture>().ResetTexture();
			m_cUIRoot.OpenChild (m_sNextCollider_Name, false, false);
			
			modelController.ResetTriger("trgGetEnd");
			modelController.Triger("trgGetEndIdle");
			CSoundMan.Play("SE_m_0021");
		}
	}

	/// <summary>
	/// Ignored while a connection is busy; otherwise the lineup closes and the section returns to
	/// MAIN.
	/// </summary>
	private void OnClickCloseLineupButton () {
		if (CCLConnect.Instance.IsOnline) return;
		CloseLineup();
		CSoundMan.Play("SE_c_0003");
		m_eSubSection=Subsection.MAIN;
	}

	/// <summary>
	/// Lock shared by the lineup and growth material windows. It is set when either opens and
	/// cleared by CloseLineup, CloseGrowthMaterialWindow and the growth window's close action.
	/// </summary>
	private bool m_bBlockButton=false;

	/// <summary>
	/// An expired term is checked before the lock and sends the player back to selection. The icons
	/// are hidden and then reloaded so the panel shows the current gacha's items.
	/// </summary>
	private void OnClickOpenLineupButton () {
		if (CheckTimeLimit()) {
			CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,49),BackToGachaSelect);
			return;
		}
		if (m_bBlockButton) return;
		m_bBlockButton=true;
		m_cUIRoot.Lineup.SetOnCloseFunc(OnClickCloseLineupButton);
		m_cUIRoot.Lineup.Open (true);
		OpenMainUI (false);
		HideItemListIcon();
		SetItemListIcon();

		CSoundMan.Play("SE_c_0002");
	}

	/// <summary>
	/// Countdown before sWaitAnimationName is fired on the model.
	/// </summary>
	private float fWaitAnimationTimer=0;
	/// <summary>
	/// Cooldown after a character tap, during which further taps are ignored.
	/// </summary>
	private float fCommunicateTimer=0;

	/// <summary>
	/// A draw button press is only queued here, and at most one of the two flags is set at a time.
	/// CheckButtonProcessStart starts the draw when the model is idle.
	/// </summary>
	private bool isWaitSingleGachaButton=false;
	private bool isWaitContinuousGachaButton=false;

	/// <summary>
	/// Runs in MAIN each frame and waits for the Idle state with no transition, so a draw never
	/// starts on top of a tap reaction.
	/// </summary>
	private void CheckButtonProcessStart () {
		if (!modelController.IsNowStateName("Idle")) return;
		if (modelController.IsNowTransition()) return;
		if (isWaitSingleGachaButton) {
			isWaitSingleGachaButton=false;
			SingleGachaProcessStart();
			return;
		}
		if (isWaitContinuousGachaButton) {
			isWaitContinuousGachaButton=false;
			ContinuousGachaStart();
			return;
		}
	}

	/// <summary>
	/// Switches the section before sending the request, so CallBack_Result_Gacha sees SINGLEGACHA.
	/// The request asks for 1 draw.
	/// </summary>
	private void SingleGachaProcessStart () {
		m_eSubSection=Subsection.SINGLEGACHA;
		GachaStart();
		CCLConnect.Instance.RequestNormalGacha(1, m_cUIRoot.GachaSelect.SelectedGachaID);
		CMenuMan.Header.RootObj.SetActive(false);
	}

	/// <summary>
	/// Requests 10 draws; the result handler accepts either 10 or 11 items for this section.
	/// </summary>
	private void ContinuousGachaStart () {
		m_eSubSection=Subsection.CONTINUOUSGACHA;
		GachaStart();
		CCLConnect.Instance.RequestNormalGacha(10, m_cUIRoot.GachaSelect.SelectedGachaID);
		CMenuMan.Header.RootObj.SetActive(false);
	}

	/// <summary>
	/// Accepted only with no busy connection, in MAIN and with no result pending. The press is just
	/// recorded here, and OnClickGachaCommon hides the UI while the draw waits for the idle model.
	/// </summary>
	private void OnClickSingleGacha () {
		if (CCLConnect.Instance.IsOnline) return;

		if (m_eSubSection!=Subsection.MAIN) return;
		if (bWaitGachaResult) return;
		isWaitSingleGachaButton=true;
		isWaitContinuousGachaButton=false;
		OnClickGachaCommon();
	}

	private void OnClickContinuousGacha () {	
		if (CCLConnect.Instance.IsOnline) return;

		if (m_eSubSection!=Subsection.MAIN) return;
		if (bWaitGachaResult) return;

		isWaitSingleGachaButton=false;
		isWaitContinuousGachaButton=true;
		OnClickGachaCommon();
	}

	/// <summary>
	/// Clears pending tap reactions so the model can reach Idle. Both reveal rarity effects are
	/// reset to 1 before the new draw.
	/// </summary>
	private void OnClickGachaCommon () {
		modelController.ResetTriger("trgHappy");
		modelController.ResetTriger("trgAngry");
		modelController.ResetTriger("trgLaugh");
		CSoundMan.Play("SE_c_0002");
		m_cUIRoot.OpenChild(m_sUI_Linup_ButtonGroup_Name, false, false);
		CMenuMan.Header.RootObj.SetActive(false);
		OpenMainUI(false);
		if (m_cUIRoot.transform.FindChild("OneVersionProduction/Item/UI_RarityEffect") != null) {
			m_cUIRoot.transform.FindChild("OneVersionProduction/Item/UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(1);
		}
		if (m_cUIRoot.transform.FindChild("TenVersionProduction/Item/UI_RarityEffect") != null) {
			m_cUIRoot.transform.FindChild("TenVersionProduction/Item/UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(1);
		}
	}

	/// <summary>
	/// Starts the ArcBerry purchase chain. It runs a product-list request, then OnGetBerryPrice via
	/// Update, the amount picker, a yes/no window with the total, a balance check and PurchaseItem.
	/// m_bShopping blocks a second chain until one of its end points clears it.
	/// </summary>
	private void OnClickBuyBerryButton () {
		if (m_bShopping) return;
		m_bShopping=true;

		MetapsAnalyticsScript.TrackEvent("Arcberry", "Open");

		RequestBerryPrice();
	}

	private void RequestBerryPrice () {
		m_bWaitBerryPrice=true;
		CWebAPIAccess.Instance.GetProductList(false, false, string.Empty, string.Empty);
	}

	/// <summary>
	/// Reports ready once CWebAPIAccess is no longer connecting, and caches the ArcBerry price and
	/// product ID at that point.
	/// </summary>
	private bool bGotBerryPrice () {
		if (CWebAPIAccess.Instance.bConnecting) return false;
		m_iBerryPrice=CWebAPIAccess.Instance.m_SingleItem.arkBerryPrice;
		m_iBerryProductID=CWebAPIAccess.Instance.m_SingleItem.arkBerryProductID;
		return true;
	}

	private bool m_bWaitBerryPrice=false;

	private int m_iBerryPrice=0;
	private int m_iRequestBerryNum=0;
	private int m_iBerryProductID=0;

	private void OnGetBerryPrice () {
		CUIBuyOption.Instance.OpenArcBerryOption(m_iBerryPrice,BuyOptionCallBack);
	}

	private void BuyOptionCallBack (bool buy, int berryNum) {
		if (buy) {
			OpenBuyArcBerryYesNoWindow(berryNum);
		}
		else {
			m_bShopping=false;
		}
	}

	/// <summary>
	/// Keeps the amount for OnAgreeBuyArcberry and OnBuyArcBerrySucceeded. The window shows unit
	/// price times amount; at 100 per berry, 5 berries shows 500.
	/// </summary>
	private void OpenBuyArcBerryYesNoWindow (int berryNum) {
		m_iRequestBerryNum=berryNum;
		string title="";
		title=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,478);
		string arkBerry=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,325);
		string message="アークベリーを"+berryNum.ToString()+"個購入しますか仮";
		message = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 474);

		message=string.Format(message, arkBerry, berryNum);
		CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(title,message,m_iBerryPrice*berryNum,OnSelectedBuyArcberryQuestion);
	}

	private void OnSelectedBuyArcberryQuestion (bool bYes) {
		if (bYes) {
			OnAgreeBuyArcberry();
		}
		else {
			OnCancelBuyArcberry();
		}
	}

	private void OnLackGodPower () {
		m_bShopping=false;
		CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
	}

	private void OnCancelBuyArcberry () {
		m_bShopping=false;
	}

	/// <summary>
	/// Compares the held GodPower with unit price times amount. If it is short, the shortage window
	/// opens and the chain ends.
	/// </summary>
	private void OnAgreeBuyArcberry () {
		if (CWebAPIAccess.Instance.m_iPossessionGodPower>=m_iBerryPrice*m_iRequestBerryNum) {
			//代金は買い物の処理でひかれる
			RequestArcberry(m_iRequestBerryNum);
		}
		else {
			OnLackGodPower();
		}
	}

	private void RequestArcberry (int berryNum) {
		CWebAPIAccess.Instance.PurchaseItem(m_iBerryProductID,RequestBerryCallBack,berryNum);
	}

	private void RequestBerryCallBack (CWebAPIAccess.ePURCHASERESULT result) {
		if (result==CWebAPIAccess.ePURCHASERESULT.SUCCESS) {
			OnBuyArcBerrySucceeded();
		}
		else {
			OnBuyArcBerryFailed();
		}
	}

	/// <summary>
	/// Adds the bought amount to the local count straight away, then waits for OK before reloading
	/// the server value.
	/// </summary>
	private void OnBuyArcBerrySucceeded () {
		m_iLocalArcBerryNum+=m_iRequestBerryNum;
		string title="";
		string message="";
		title=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,478);
		string ArcBerry = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 325);
		message=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,420);
		message=string.Format(message,ArcBerry);
		CUIYesNoOkWindow.Instance.OpenOk(title,message,OnClickOKBuyBerrySucceeded);
	}

	private void OnBuyArcBerryFailed () {
		string title="";
		string message="";
		title=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,478);
		message=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,428);
		CUIYesNoOkWindow.Instance.OpenOk(title,message,OnClickOKBuyBerryFailed);
	}

	private void OnClickOKBuyBerryFailed (bool b) {
		m_bShopping=false;
	}

	/// <summary>
	/// Requests fresh ArcBerry data, which Update applies once CCLConnect is idle. If the storebox
	/// update reports the item box, an extra notice keeps m_bShopping set until that window closes.
	/// </summary>
	private void OnClickOKBuyBerrySucceeded (bool b) {
		m_bWaitPlayerData=true;
		CCLConnect.Instance.ConnectGetArcBerryData();
		if (CCLConnect.Listener.UpdateStorebox.b_itembox) {
			string title="";
			string message="";
			title=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,478);
			message=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,421);
			CUIYesNoOkWindow.Instance.OpenOk(title,message,OnClickOKItemBox);
		}
		else {
			m_bShopping=false;
		}
	}

	private void OnClickOKItemBox (bool b) {
		m_bShopping=false;
	}

	/// <summary>
	/// Number of draws in the pending premium purchase: 1 or 10, with 0 meaning none. Any other
	/// value ends the chain without a purchase.
	/// </summary>
	private int m_iPremiumGachaNum;
	/// <summary>
	/// Makes PlayGetEffect read the premium or fake results instead of the normal draw response.
	/// GachaStart clears it, so callers set it after GachaStart.
	/// </summary>
	private bool m_bPremiumEffect;
	private int[] fakeResult;
	
	/// <summary>
	/// With fake results on, the reveal runs locally without any purchase. Otherwise this starts
	/// the same price, confirm, balance and purchase chain as ArcBerry, with m_iPremiumGachaNum set
	/// to 1.
	/// </summary>
	private void OnClickPremiumSingleGachaButton () {
		if (CCLConnect.Instance.IsOnline) return;

		if (m_eSubSection != Subsection.MAIN) return;
		if (bWaitGachaResult) return;
		
		if(m_bOptionFakeResult){
			m_eSubSection= Subsection.SINGLEGACHA;
			GachaStart();

			m_bPremiumEffect = true;
			
			m_eSubSection = Subsection.CONTINUOUSGACHA;
			
			m_eSubSection = Subsection.SINGLEGACHA;
			int[] fakeItemIDs = {40};
			fakeResult=fakeItemIDs;
			OnGetPremiumGachaResult(fakeItemIDs);
			
			return;
		}

		// ネットが切れてないか？
		if (CCLConnect.Instance.IsOnline) return;
		// Also returns while IsOnline2 is true, so both connection checks must read false.
		if (CCLConnect.Instance.IsOnline2) return;
		if (m_bShopping) return;
		m_bShopping=true;
		m_iPremiumGachaNum = 1;
		
		RequestPremiumGachaPrice();
	}

	/// <summary>
	/// Same premium chain as the single button, with m_iPremiumGachaNum set to 10.
	/// </summary>
	private void OnClickPremiumContinuousGachaButton () {
		// ネットが切れてないか？
		if (CCLConnect.Instance.IsOnline) return;
		if (CCLConnect.Instance.IsOnline2) return;
		if (m_bShopping) return;
		m_bShopping=true;
		m_iPremiumGachaNum = 10;
		
		RequestPremiumGachaPrice();
	}

	private void RequestPremiumGachaPrice () {
		m_bWaitGachaPrice=true;
		CWebAPIAccess.Instance.GetProductList(false, false, string.Empty, string.Empty);
	}

	/// <summary>
	/// Reports ready once CWebAPIAccess is no longer connecting, and caches both premium prices and
	/// product IDs.
	/// </summary>
	private bool bGotGachaPrice () {
		if (CWebAPIAccess.Instance.bConnecting) return false;

		m_iSingleGachaPrice=CWebAPIAccess.Instance.m_SingleItem.premiumGachaSinglePrice;
		m_iSingleGachaProductID=CWebAPIAccess.Instance.m_SingleItem.premiumGachaSingleProductID;
		m_iContinuousGachaPrice=CWebAPIAccess.Instance.m_SingleItem.premiumGachaContinuousPrice;
		m_iContinuousGachaProductID=CWebAPIAccess.Instance.m_SingleItem.premiumGachaContinuousProductID;
		return true;
	}
	
	/// <summary>
	/// Builds the confirmation from text 525 formatted with the draw count, and shows the price
	/// that matches it.
	/// </summary>
	private void OnGetGachaPrice () {
		string title=TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,535);
		string message;
		int price;
		switch (m_iPremiumGachaNum) {
		case 1:
			message="1回収集しますか仮";
			message = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 525);
			message = string.Format(message, 1);
			price=m_iSingleGachaPrice;
			break;
		case 10:
			message="10回収集しますか仮";
			message = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 525);
			message = string.Format(message, 10);
			price=m_iContinuousGachaPrice;
			break;
		default:
			m_bShopping=false;
			return;
		}
		CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(title,message,price,OnSelectedBuyGachaQuestion);
	}

	private void OnSelectedBuyGachaQuestion (bool bYes) {
		if (bYes) {
			OnAgreeBuyGacha();
		}
		else {
			OnCancelBuyGacha();
		}
	}

	private void OnCancelBuyGacha () {
		m_bShopping=false;
	}
	
	/// <summary>
	/// price starts at 9999999 and is replaced only for counts 1 and 10 before the balance check.
	/// </summary>
	private void OnAgreeBuyGacha () {
		
		int price=9999999;
		switch (m_iPremiumGachaNum) {
		case 1:
			price=m_iSingleGachaPrice;
			break;
		case 10:
			price=m_iContinuousGachaPrice;
			break;
		}
		
		if (CWebAPIAccess.Instance.m_iPossessionGodPower>=price) {
			RequestPremiumGacha();
		}
		else {
			OnLackGodPower();
		}
	}
	
	/// <summary>
	/// Both products are bought with quantity 1. Any other count reports NOT_SALES through the same
	/// callback.
	/// </summary>
	private void RequestPremiumGacha () {
		switch (m_iPremiumGachaNum) {
		case 1:
			int productID=m_iSingleGachaProductID;
			CWebAPIAccess.Instance.PurchaseItem(productID,RequestPremiumGachaCallBack,1);
			break;
		case 10:
			productID=m_iContinuousGachaProductID;
			CWebAPIAccess.Instance.PurchaseItem(productID,RequestPremiumGachaCallBack,1);
			break;
		default:
			RequestPremiumGachaCallBack(CWebAPIAccess.ePURCHASERESULT.NOT_SALES);
			break;
		}
	}
	
	/// <summary>
	/// The header is shown again on either result; OnBuyGachaSucceeded hides it once more when the
	/// reveal starts.
	/// </summary>
	private void RequestPremiumGachaCallBack (CWebAPIAccess.ePURCHASERESULT result) {
		CMenuMan.Header.RootObj.SetActive(true);

		if (result==CWebAPIAccess.ePURCHASERESULT.SUCCESS) {
			OnBuyGachaSucceeded();
		}
		else {
			OnBuyGachaFailed();
		}
	}
	
	/// <summary>
	/// Sets the section and score before GachaStart, then marks the reveal as premium and uses the
	/// storebox update's item list as the result.
	/// </summary>
	private void OnBuyGachaSucceeded () {
		m_bShopping=false;
		switch (m_iPremiumGachaNum) {
		case 1:
			m_eSubSection=Subsection.SINGLEGACHA;
			CCLConnect.Instance.ScoreData.AddScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 116, 1);
			break;
		case 10:
			m_eSubSection=Subsection.CONTINUOUSGACHA;
			CCLConnect.Instance.ScoreData.AddScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 116, 10);
			break;
		default:
			return;
		}
		GachaStart();
		m_bPremiumEffect=true;
		OnGetPremiumGachaResult(CCLConnect.Listener.UpdateStorebox.list_gacha_item);
		CMenuMan.Header.RootObj.SetActive(false);
	}
	
	private int[] m_iPremiumGachaResults;

	/// <summary>
	/// Fills the result slots from a premium or fake item list, using the same frame and rarity
	/// rules as the normal draw. Only lengths 1 and 11 fill slots and clear bWaitGachaResult.
	/// </summary>
	private void OnGetPremiumGachaResult (int[] listGachaItem) {
		m_iPremiumGachaResults=listGachaItem;
		//Facebook投稿用リストを用意しておく。皮以外のAランク以上のユニット名が入る
		sGetTopicItemNames=new string[10];
		iGetTopicItemCount=0;
		CLogMan.Log("ListGachaItem:"+ listGachaItem.Length);
		switch (listGachaItem.Length) {
		case 1:
			if (dicItemInfoData.ContainsKey(listGachaItem[0])) {
				bool bTopicFrame=false;
				if (dicItemInfoData[listGachaItem[0]].rarity >=4){
					CLobiRecController.Instance.Meta.AddFlag("Aランク");
					bTopicFrame=true;
					
					sGetTopicItemNames[iGetTopicItemCount]=dicItemInfoData[listGachaItem[0]].name;
					iGetTopicItemCount+=1;
				}
				m_cUIRoot.SetChildLabel(m_sLabel_SingleResult_ItemName, dicItemInfoData[listGachaItem[0]].name);
				m_cUIRoot.SetChildLabel(m_sLabel_SingleResult_NumName, "x"+dicItemInfoData[listGachaItem[0]].itemNum.ToString());
				m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[listGachaItem[0]].spriteName);
				m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName).GetComponent<UISprite>().enabled = bTopicFrame;
				m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName+"/NormalFrame").GetComponent<UISprite>().enabled = ! bTopicFrame;
				if(m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName).FindChild("UI_RarityEffect") !=null){
					m_cUIRoot.transform.FindChild(m_sUI_SingleResult_ItemName).FindChild("UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(dicItemInfoData[listGachaItem[0]].rarity);
				}
			}
			break;
		case 11:
			for (int i=0;i<11;++i) {
				CLogMan.Log(i.ToString());
				if (dicItemInfoData.ContainsKey(listGachaItem[i])) {
					bool bTopicFrame=false;
					if (dicItemInfoData[listGachaItem[i]].rarity>=4) {
						CLobiRecController.Instance.Meta.AddFlag("Aランク");
						bTopicFrame=true;
						
						sGetTopicItemNames[iGetTopicItemCount]=dicItemInfoData[listGachaItem[i]].name;
						iGetTopicItemCount+=1;
					}
					m_cUIRoot.SetChildLabel(m_sLabel_ContinuousResult_ItemName[i], dicItemInfoData[listGachaItem[i]].name);
					m_cUIRoot.SetChildLabel(m_sLabel_ContinuousResult_NumName[i], "x"+dicItemInfoData[listGachaItem[i]].itemNum.ToString());
					m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[listGachaItem[i]].spriteName);
					m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]+"/RareFrame").GetComponent<UISprite>().enabled = bTopicFrame;
					m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]+"/NormalFrame").GetComponent<UISprite>().enabled = ! bTopicFrame;
					
					if (m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).FindChild("UI_RarityEffect")!=null) {
						m_cUIRoot.transform.FindChild(m_sUI_ContinuousResult_ItemName[i]).FindChild("UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(dicItemInfoData[listGachaItem[i]].rarity);
					}
				}
				else {
					CLogMan.Log ("ラインナップにない商品");
				}
			}
			break;
		default:
			return;
		}
		
		bWaitGachaResult=false;
	}
	
	private void OnBuyGachaFailed () {
		m_bShopping=false;
	}

	/// <summary>
	/// Closes whichever result list is open, shares the collected rare names and returns to MAIN,
	/// restoring the model, UI, header and home town BGM. At tutorial state 86 it starts the
	/// follow-up help and advances the state to 87.
	/// </summary>
	private void OnClickOK_ResultList () {
		// Resets the current section's reveal rarity effect to 1 before the section switches to
		// MAIN.
		PlayGetRareItemEffect(1);
		// Shrinking the array to the filled count means FBSharePrize receives only real names.
		Array.Resize(ref sGetTopicItemNames,iGetTopicItemCount);

		if (iGetTopicItemCount>0) {
			//Facebook投稿
			CFacebookAccess.Instance.FBSharePrize(sGetTopicItemNames);
		}

		if (m_eSubSection==Subsection.SINGLEGACHA) {
			m_cUIRoot.OpenChild (m_sUI_SingleGachaResult_Name+"/Lineup", false, false);
			m_cUIRoot.OpenChild (m_sButton_OK_SingleGacha_Name, false, false);
			m_cUIRoot.PlayChildTweenReverce (m_sUI_SingleGachaResult_Name+"/BlackPlate");
		}
		if (m_eSubSection==Subsection.CONTINUOUSGACHA) {
			m_cUIRoot.OpenChild (m_sUI_ContinuousGachaResult_Name+"/Lineup", false, false);
			m_cUIRoot.OpenChild (m_sButton_OK_ContinuousGacha_Name, false, false);
			m_cUIRoot.PlayChildTweenReverce (m_sUI_ContinuousGachaResult_Name+"/BlackPlate");
		}
		m_eSubSection=Subsection.MAIN;
		modelController.Triger("trgIdle");
		OpenMainUI (true);
		CMenuMan.Header.RootObj.SetActive(true);

		CSoundMan.Play("SE_c_0002");
		CHomeTown.HometownBGMOn();

		if(CCLConnect.Instance.m_iTutorialState==86){
			CTutorial.Instance.StartPlaymakerFSMTutorial("AfterFirstGachaHelp",null);
			CCLConnect.Instance.ConnectTutorialProgressUpdate(87);
		}
	}

	/// <summary>
	/// Opens the growth material window after fetching counts. It is ignored while busy or locked,
	/// and an expired term redirects to selection first. The lock stays set until the window's
	/// close action runs.
	/// </summary>
	private void OnClickGrowthMaterialButton ()
	{
		// ネットが切れてないか？
		if (CCLConnect.Instance.IsOnline) return;

		if (m_bBlockButton) return;
		if (CheckTimeLimit()) {
			CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,49),BackToGachaSelect);
			return;
		}
		m_bBlockButton=true;
		CCLConnect.Instance.ConnectGetGrowthMaterial();
		m_bWaitGrowthMaterialNum=true;
	}

	private CGrowthItemDataCollection m_cGrowthItemCollection;
	private CItemData m_cItemData;
	// 成長素材コレクションと所有数だけを最初に更新する
	private void OnGetGrowthMaterialNum_First () {
		// An error is only logged: counts are still read from the current item packet and
		// memorized, and the collection save data is loaded and saved back.
		if (CCLConnect.Instance.m_bConnectError) {
			CLogMan.Log("ERROR!!!");
		}
		m_cItemData=new CItemData();
		m_cItemData.SetPacket(CCLConnect.Listener.ItemData);

		m_cGrowthItemCollection.SetItemNum();
		
		m_cGrowthItemCollection.MemorizeItemNum();
		CLocalSaveData.Load(CLocalSaveData.eDATATYPE.COLLECTION_GROWTH_MATERIAL);
		CLocalSaveData.Save(CLocalSaveData.eDATATYPE.COLLECTION_GROWTH_MATERIAL);
	}
	// 所持している成長素材一覧のデータを更新して、ウィンドウをオープンする
	private void OnGetGrowthMaterialNum () {
		// Limits the collection's lineup to the selected gacha's EN_GACHA_MATZ items, refreshes
		// counts from the item packet and flags new items. It then opens the window, whose close
		// action releases m_bBlockButton.
		if (CCLConnect.Instance.m_bConnectError) {
			CLogMan.Log("ERROR!!!");
		}

		m_cGrowthItemCollection.ResetGachaLineup();
		List<int> lineupItemIDs=new List<int>();
		foreach (ItemInfoData itemInfoData in ItemInfoDataListDic[m_cUIRoot.GachaSelect.SelectedGachaID]) {
			if (itemInfoData.eCategory==Enum.eREWARD_CATEGORY.EN_GACHA_MATZ) {
				lineupItemIDs.Add(itemInfoData.itemID);
			}
		}
		m_cGrowthItemCollection.SetGachaLineup_UseableItem (lineupItemIDs);

		m_cItemData=new CItemData();
		m_cItemData.SetPacket(CCLConnect.Listener.ItemData);
		
		m_cGrowthItemCollection.SetItemNum();
		
		m_cGrowthItemCollection.SetNewFlag();
		m_cUIRoot.GrowthMaterial.SetItemData(m_cGrowthItemCollection);
		OpenGrowthMaterialWindow();
		m_cUIRoot.GrowthMaterial.SetOnCloseAction(()=>{m_bBlockButton=false;});
	}

	private void OpenGrowthMaterialWindow ()
	{
		m_cUIRoot.GrowthMaterial.OpenWindow();
	}
	private void CloseGrowthMaterialWindow ()
	{
		m_cUIRoot.GrowthMaterial.CloseWindow();
		m_bBlockButton=false;
	}

	private bool m_bWaitGrowthMaterialNum=false;

	#region キャラクタータップ

	private  bool b_CanTouch;
	private string m_sCollide;

	/// <summary>
	/// Tap reactions run only in MAIN, with no purchase, model transition, pending result or queued
	/// draw button. After each reaction fCommunicateTimer blocks taps for that part's wait time.
	/// </summary>
	void CharacterTapCheck () {
		if (m_bShopping) return;
		if (modelController.IsNowTransition()) return;
		if (m_eSubSection != Subsection.MAIN) return;
		if (bWaitGachaResult) return;
		
		fCommunicateTimer-=Time.deltaTime;
		if (fCommunicateTimer<0) {
			fCommunicateTimer=0;
		}
		if (fCommunicateTimer>0) {
			b_CanTouch=false;
			return;
		}
		else b_CanTouch=true;
		if (isWaitSingleGachaButton) b_CanTouch=false;
		if (isWaitContinuousGachaButton) b_CanTouch=false;
		
		if (b_CanTouch && CInputMan.Instance.IsTap(0)) {
			
			// タッチ位置にRay出して、コリジョンある部分のposition取得
			Ray ray=Camera.main.ScreenPointToRay(CInputMan.Instance.CursorPosition () - new Vector3(0,10,0));
			// The ray starts 10 pixels below the cursor position. The name of the hit collider
			// picks Face, Body or Tail, and any other name does nothing.
			RaycastHit hit;
			hit=new RaycastHit();
			// コリジョン部分に従って感触出す
			if ( Physics.Raycast(ray,out hit) ) {
				m_sCollide=string.Format("{0}",hit.collider.name);
				switch (m_sCollide) {
				case "Face":
					OnClickFace(); break;
				case "Body":
					OnClickBody(); break;
				case "Tail":
					OnClickTail(); break;
				}
			}
		}
	}

	/// <summary>
	/// Arms the single delayed-sound slot that UpdateSoundTimer counts down.
	/// </summary>
	private void DelaySound(string name, float time) {
		m_sWaitSound=name;
		m_bWaitSound=true;
		m_fWaitSound=time;
	}

	/// <summary>
	/// Plays one voice line now and a second one after sWaitSoundFace seconds.
	/// </summary>
	private void OnClickFace () {
		fCommunicateTimer=fWaitHeadActionTime;
		modelController.Triger("trgHappy");
		CSoundMan.Play("Voi_Kurikiyo01_yoro_a");
		DelaySound("Voi_Kurikiyo01_yoro_b",sWaitSoundFace);
	}
	
	private void OnClickBody () {
		fCommunicateTimer=fWaitBodyActionTime;
		modelController.Triger("trgAngry");
		CSoundMan.Play("Voi_Kurikiyo01_ika_b");
	}
	
	private void OnClickTail () {
		fCommunicateTimer=fWaitTailActionTime;
		modelController.Triger("trgLaugh");
		CSoundMan.Play("Voi_Kurikiyo01_tano_b");
	}

	public float fWaitHeadActionTime;
	public float fWaitBodyActionTime;
	public float fWaitTailActionTime;

	#endregion

	#region アニメーション関連

	/// <summary>
	/// fTimer counts down the current reveal stage and iGetCount counts the items revealed so far.
	/// fWaitSoundTimer and bWaitSound delay the jump sound.
	/// </summary>
	private float fTimer;
	private int iGetCount;
	private float fWaitSoundTimer;
	private bool bWaitSound;

	/// <summary>
	/// Stage durations in seconds, set in the inspector. JUMP lasts fJumpTime, BLACK holds for
	/// fBlackTime after a fFadeOutTime fade, and each later reveal waits fGetEffectTime.
	/// </summary>
	public float fJumpTime;
	public float fFadeOutTime;
	public float fBlackTime;
	public float fFadeInTime;
	public float fGetEffectTime;
	public float fWaitGetEndTime;

	/// <summary>
	/// Resets the reveal state for a new draw and marks a result as pending; LotteryWaitCheck waits
	/// for that mark to clear. It clears m_bPremiumEffect, so premium callers set it afterwards.
	/// </summary>
	void GachaStart () {
		m_bPremiumEffect=false;
		DelaySound("Voi_Kurikiyo01_siyu_a",sWaitSoundGacha);

		gachaStep=GachaStep.LOTTERY;
		bWaitGachaResult=true;
		fWaitEffectTimer=0;
		bWaitEffectStart=true;
		modelController.ResetTriger("trgGetEndIdle");
		modelController.ResetTriger("trgGetEnd");
		modelController.ResetTriger("trgIdle");
	}

	private bool bWaitEffectStart=false;
	private float fWaitEffectTimer=0;

	/// <summary>
	/// Advances the reveal once per frame while in a gacha section.
	/// </summary>
	void GachaUpdate () {
		if (bWaitEffectStart) {
			fWaitEffectTimer-=Time.deltaTime;
			if (fWaitEffectTimer<0) {
				fWaitEffectTimer=0;
				bWaitEffectStart=false;
			}
		}

		fTimer-=Time.deltaTime;
		if (fTimer<0) fTimer=0;

		switch (gachaStep) {
		case GachaStep.LOTTERY:
			LotteryWaitCheck();
			break;
		case GachaStep.JUMP:
			if (bWaitSound) {
				fWaitSoundTimer-=Time.deltaTime;
				if (fWaitSoundTimer<0) {
					if (m_eSubSection==Subsection.CONTINUOUSGACHA) CSoundMan.Play("SE_m_0019");
					if (m_eSubSection==Subsection.SINGLEGACHA) CSoundMan.Play("SE_m_0018");
					bWaitSound=false;
				}
			}

			// When the jump ends, the screen fades out and holds black for fBlackTime.
			if (fTimer<=0) {
				gachaStep=GachaStep.BLACK;
				CFadeManager.FadeOut(fFadeOutTime);
				fTimer=fBlackTime;
			}
			break;
		case GachaStep.BLACK:
			BlackWaitCheck();
			break;
		case GachaStep.GET:
			GetEffectCheck();
			break;
		case GachaStep.CLOSING:
			ClosingCheck();
			break;
		// LIST keeps both exchange effects hidden each frame until the section changes.
		case GachaStep.LIST:
			transform.FindChild(m_sPrizeExchangeEffect_One_Name).gameObject.SetActive(false);
			transform.FindChild(m_sPrizeExchangeEffect_Ten_Name).gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Leaves LOTTERY only once the result has arrived and the section is still a gacha section. A
	/// failed result has already switched to MAIN, so GachaUpdate no longer runs for it.
	/// </summary>
	void LotteryWaitCheck () {
		if (!bWaitGachaResult) {
			if(m_eSubSection==Subsection.SINGLEGACHA || m_eSubSection==Subsection.CONTINUOUSGACHA){
				if(m_eSubSection==Subsection.SINGLEGACHA){
					// Deactivating before activating restarts the effect object even if it was
					// still active.
					transform.FindChild(m_sPrizeExchangeEffect_One_Name).gameObject.SetActive(false);
					transform.FindChild(m_sPrizeExchangeEffect_One_Name).gameObject.SetActive(true);
				}
				if(m_eSubSection==Subsection.CONTINUOUSGACHA){
					transform.FindChild(m_sPrizeExchangeEffect_Ten_Name).gameObject.SetActive(false);
					transform.FindChild(m_sPrizeExchangeEffect_Ten_Name).gameObject.SetActive(true);
				}
			
			//判定用コリジョン
			m_cUIRoot.OpenChild(m_sNextCollider_Name, true, false);
			gachaStep=GachaStep.JUMP;
			fTimer=fJumpTime;
			modelController.Triger("trgGetStart");
			
			// The single reveal texture is cleared in both sections, before the per-section reset.
			m_cUIRoot.transform.FindChild(m_sUI_GetOneStartEffect).GetComponent<CLoadTexture>().targetTexture.mainTexture=null;
			
			if (m_eSubSection==Subsection.SINGLEGACHA) {
				m_cUIRoot.ResetChildTween(m_sUI_GetOneStartEffect+"/Item");
				m_cUIRoot.OpenChild (m_sUI_GetOneStartEffect, true, true);
				m_cUIRoot.transform.FindChild (m_sUI_GetOneStartEffect).GetComponent <CLoadTexture>().ResetTexture();
			}
			if (m_eSubSection==Subsection.CONTINUOUSGACHA) {
				m_cUIRoot.ResetChildTween(m_sUI_GetTenStartEffect+"/Item");
				m_cUIRoot.OpenChild (m_sUI_GetTenStartEffect, true, true);
				m_cUIRoot.transform.FindChild (m_sUI_GetTenStartEffect).GetComponent <CLoadTexture>().ResetTexture();
			}

			// Queues trgGetEnd on the model after fWaitGetEndTime, using the timer in Update.
			fWaitAnimationTimer=fWaitGetEndTime;
			sWaitAnimationName="trgGetEnd";
			OpenMainUI(false);

			if (m_eSubSection==Subsection.SINGLEGACHA) {
				fWaitSoundTimer=fGachaSoundWaitTime;
				bWaitSound=true;
			}
			if (m_eSubSection==Subsection.CONTINUOUSGACHA) {
				fWaitSoundTimer=fGachaSoundWaitTime;
				bWaitSound=true;
			}

			CHomeTown.HometownBGMOff();
			}
		}
	}

	private bool bWaitGachaResult=false;

	/// <summary>
	/// After the black hold, fades in and waits fGetEffectTime_First before the first reveal,
	/// starting the item count at 0.
	/// </summary>
	void BlackWaitCheck () {
		if (fTimer>0) return;
		CFadeManager.FadeIn(fFadeInTime);
		gachaStep=GachaStep.GET;
		fTimer=fGetEffectTime_First;
		iGetCount=0;
	}

	/// <summary>
	/// Shows item i of the current draw in the reveal panel and sets its rarity effect. With
	/// m_bPremiumEffect the item comes from the fake or premium list, otherwise from the normal
	/// draw response.
	/// </summary>
	void PlayGetEffect (int i) {
		if(m_bPremiumEffect){
			if(m_eSubSection==Subsection.SINGLEGACHA){
				if(m_bOptionFakeResult){
					m_cUIRoot.transform.FindChild(m_sUI_GetOneStartEffect).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[fakeResult[i]].spriteName);
				}else{
					m_cUIRoot.transform.FindChild(m_sUI_GetOneStartEffect).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[m_iPremiumGachaResults[i]].spriteName);
				}
				m_cUIRoot.OpenChild("OneVersionProduction/Item/IconTexture", true, true);
			}
			if(m_eSubSection==Subsection.CONTINUOUSGACHA){
				if(m_bOptionFakeResult){
					m_cUIRoot.transform.FindChild(m_sUI_GetTenStartEffect).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[fakeResult[i]].spriteName);
				}else{
					m_cUIRoot.transform.FindChild(m_sUI_GetTenStartEffect).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[m_iPremiumGachaResults[i]].spriteName);
				}
				m_cUIRoot.OpenChild("TenVersionProduction/Item/IconTexture", true, true);
			}
			if(m_bOptionFakeResult){
				PlayGetRareItemEffect(dicItemInfoData[fakeResult[i]].rarity);
			}else{
				PlayGetRareItemEffect(dicItemInfoData[m_iPremiumGachaResults[i]].rarity);
			}
		}else{
			if(m_eSubSection==Subsection.SINGLEGACHA){
				m_cUIRoot.transform.FindChild(m_sUI_GetOneStartEffect).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].spriteName);
				m_cUIRoot.OpenChild("OneVersionProduction/Item/IconTexture", true, true);
			}
			if(m_eSubSection==Subsection.CONTINUOUSGACHA){
				m_cUIRoot.transform.FindChild(m_sUI_GetTenStartEffect).GetComponent<CLoadTexture>().LoadAssetBundle(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].spriteName);
				m_cUIRoot.OpenChild("TenVersionProduction/Item/IconTexture", true, true);
			}
			PlayGetRareItemEffect(dicItemInfoData[CCLConnect.Instance.ResultOfNormalGacha.list_item[i]].rarity);
		}
	}

	void PlayGetRareItemEffect (int rarity) {
		if(m_eSubSection==Subsection.SINGLEGACHA){
			if(m_cUIRoot.transform.FindChild("OneVersionProduction/Item/UI_RarityEffect") !=null){
				m_cUIRoot.transform.FindChild("OneVersionProduction/Item/UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(rarity);
			}
		}
		if(m_eSubSection==Subsection.CONTINUOUSGACHA){
			if(m_cUIRoot.transform.FindChild("TenVersionProduction/Item/UI_RarityEffect") !=null){
				m_cUIRoot.transform.FindChild("TenVersionProduction/Item/UI_RarityEffect").GetComponent<CRarityEffect>().SetRarity(rarity);
			}
		}
	}

	/// <summary>
	/// Each expiry reveals item iGetCount and rearms the timer. Single: item 0 is shown, and at the
	/// next expiry iGetCount is 1, so it moves to CLOSING. Continuous: items 0 to 10 are shown, and
	/// when iGetCount reaches 11 the list opens. The voice plays at the expiry where iGetCount is
	/// 1.
	/// </summary>
	void GetEffectCheck () {
		if (fTimer>0) return;

		if (iGetCount==1) CSoundMan.Play("Voi_Kurikiyo01_kita_a");

		if (iGetCount==1 && m_eSubSection==Subsection.SINGLEGACHA) {
			gachaStep=GachaStep.CLOSING;
			fTimer=fClosingTime_One;
			return;
		}
		if (iGetCount==11 && m_eSubSection==Subsection.CONTINUOUSGACHA) {
			gachaStep=GachaStep.LIST;
			
			m_cUIRoot.OpenChild (m_sButton_OK_ContinuousGacha_Name, true, false);
			m_cUIRoot.OpenChild (m_sUI_ContinuousGachaResult_Name, true, false);
			m_cUIRoot.OpenChild (m_sUI_ContinuousGachaResult_Name+"/Lineup", true, false);
			m_cUIRoot.PlayChildTween (m_sUI_ContinuousGachaResult_Name+"/BlackPlate");
			
			m_cUIRoot.OpenChild (m_sUI_GetTenStartEffect, false, false);
			m_cUIRoot.transform.FindChild (m_sUI_GetTenStartEffect).GetComponent <CLoadTexture>().ResetTexture();
			m_cUIRoot.OpenChild (m_sNextCollider_Name, false, false);
			CSoundMan.Play("SE_m_0021");
			
			return;
		}

		PlayGetEffect(iGetCount);
		fTimer=fGetEffectTime;

		iGetCount++;
	}

	/// <summary>
	/// Single draw only: after fClosingTime_One it opens the result list and moves to LIST.
	/// </summary>
	void ClosingCheck () {
		if (fTimer>0) return;
		if (iGetCount==1 && m_eSubSection==Subsection.SINGLEGACHA) {
			m_cUIRoot.OpenChild (m_sButton_OK_SingleGacha_Name, true, false);
			m_cUIRoot.OpenChild (m_sUI_SingleGachaResult_Name, true, false);
			m_cUIRoot.OpenChild (m_sUI_SingleGachaResult_Name+"/Lineup", true, false);
			m_cUIRoot.PlayChildTween (m_sUI_SingleGachaResult_Name+"/BlackPlate");

			m_cUIRoot.OpenChild (m_sUI_GetOneStartEffect, false, false);
			m_cUIRoot.transform.FindChild (m_sUI_GetOneStartEffect).GetComponent <CLoadTexture>().ResetTexture();
			m_cUIRoot.OpenChild (m_sNextCollider_Name, false, false);
			CSoundMan.Play("SE_m_0021");
			
			gachaStep=GachaStep.LIST;
		}
	}

	/// <summary>
	/// Recomputes all four draw buttons from scratch. For each size, a local count below the price
	/// disables and hides the normal button and shows the premium one; otherwise the reverse.
	/// Sold-out and out-of-term then disable both variants with a caution, out-of-term last. During
	/// the tutorial before state 99 both premium buttons are hidden.
	/// </summary>
	public void GachaButtonEnableCheck () {
		m_cUIRoot.GachaButtonOne.Activate(true);
		m_cUIRoot.GachaButtonTen.Activate(true);
		m_cUIRoot.GachaButtonOne_Premium.Activate(true);
		m_cUIRoot.GachaButtonTen_Premium.Activate(true);
		if (m_iLocalArcBerryNum<Price_SingleGacha) {
			m_cUIRoot.GachaButtonOne.Activate(false);
			m_cUIRoot.GachaButtonOne.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,271));
			m_cUIRoot.GachaButtonOne_Premium.ViewRoot(true);
			m_cUIRoot.GachaButtonOne.ViewRoot(false);
		}
		else {
			m_cUIRoot.GachaButtonOne_Premium.ViewRoot(false);
			m_cUIRoot.GachaButtonOne.ViewRoot(true);
		}
		if (m_iLocalArcBerryNum<Price_ContinuousGacha) {
			m_cUIRoot.GachaButtonTen.Activate(false);
			m_cUIRoot.GachaButtonTen.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,271));
			m_cUIRoot.GachaButtonTen.ViewRoot(false);
			m_cUIRoot.GachaButtonTen_Premium.ViewRoot(true);
		}
		else {
			m_cUIRoot.GachaButtonTen_Premium.ViewRoot(false);
			m_cUIRoot.GachaButtonTen.ViewRoot(true);
		}

		if (m_bSoldOut_One) {
			m_cUIRoot.GachaButtonOne.Activate(false);
			m_cUIRoot.GachaButtonOne_Premium.Activate(false);
			m_cUIRoot.GachaButtonOne.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,270));
			m_cUIRoot.GachaButtonOne_Premium.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,270));
		}
		if (m_bSoldOut_Ten) {
			m_cUIRoot.GachaButtonTen.Activate(false);
			m_cUIRoot.GachaButtonTen.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,270));
			m_cUIRoot.GachaButtonTen_Premium.Activate(false);
			m_cUIRoot.GachaButtonTen_Premium.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,270));
		}
		
		if (m_bOutServiceTime) {
			m_cUIRoot.GachaButtonOne.Activate(false);
			m_cUIRoot.GachaButtonTen.Activate(false);
			m_cUIRoot.GachaButtonOne_Premium.Activate(false);
			m_cUIRoot.GachaButtonTen_Premium.Activate(false);
			m_cUIRoot.GachaButtonOne.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,272));
			m_cUIRoot.GachaButtonTen.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,272));
			m_cUIRoot.GachaButtonOne_Premium.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,272));
			m_cUIRoot.GachaButtonTen_Premium.SetCaution(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,272));
		}
		if (CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.m_iTutorialState<99) {
			m_cUIRoot.GachaButtonTen_Premium.ViewRoot(false);
			m_cUIRoot.GachaButtonOne_Premium.ViewRoot(false);
		}
	}

	#endregion

	/// <summary>
	/// Builds growth data for every non-skin unit in the master except ID 1, marking ownership and
	/// setting bNoMaterial when a required material other than 1 is missing from the selected
	/// gacha's lineup. It needs OnGetUnitList to have filled bArrayHavingUnits first. The sorted
	/// list goes to the unit list window before the section changes.
	/// </summary>
	void OpenUnitList () {
		List<int> lineupItemIDs=new List<int>();
		foreach (ItemInfoData itemInfoData in ItemInfoDataListDic[m_cUIRoot.GachaSelect.SelectedGachaID]) {
			lineupItemIDs.Add(itemInfoData.itemID);
		}
		m_cGrowthUnitDataManager=new UnitGrowthDataManager();
		foreach (int id in MUnitListMaster.Instance.GetIDs()) {
			if (id==1) continue; // "空"の特殊化が必要
			// getMasterdata
			MUnitListMasterData masterData;
			MUnitListMaster.Instance.TryGetMasterData(id, out masterData);
			// skinDataなら次のデータ
			if (masterData.Id_skin!=0) continue;
			// UnitGrowthData生成
			CUnitGrowthData unitGrowthData=new CUnitGrowthData();
			unitGrowthData.SetUnitListMasterData(masterData);
			// フレームデータを確定
			unitGrowthData.CalcFrameData();
			// 持ってるかの確認
			if (bArrayHavingUnits[unitGrowthData.i_unitListID]) {
				unitGrowthData.b_Have=true;
			}
			else {
				unitGrowthData.b_Have=false;
			}
			// 最終合成するガチャに必要な素材番号のリスト
			unitGrowthData.bNoMaterial=false;
			if (unitGrowthData.useMaterialList!=null) {
				foreach (int mat in unitGrowthData.useMaterialList) {
					if (mat==1) continue;
					if (!lineupItemIDs.Contains(mat)) {
						unitGrowthData.bNoMaterial=true;
						break;
					}
				}
			}
			else {
				CLogMan.Log ("NoUseMaterialList:"+id);
			}
			m_cGrowthUnitDataManager.AddData(unitGrowthData);
		}

		m_cGrowthUnitDataManager.Sort_Default();

		// ユニットリストウィンドウを開く
		m_cUIRoot.UnitList.SetOnClickStoneFunc (onClickStoneFunc);
		m_cUIRoot.UnitList.Close();
		m_cUIRoot.UnitList.SetGrowthItemCollection(m_cGrowthItemCollection);
		m_cUIRoot.UnitList.SetUnitDataList (m_cGrowthUnitDataManager.m_unitGrowthDataList);
		m_cUIRoot.UnitList.Open();
		CMenuMan.Instance.ChangeSect("CSect_GrowthUnitList");
	}
	
	/// <summary>
	/// Opens the material window for the unit with this unit ID; the manager keeps only the first
	/// entry per ID.
	/// </summary>
	void onClickStoneFunc (int id) {
		m_cUIRoot.UnitList.UseMaterialWindow.Open (m_cGrowthUnitDataManager.m_unitGrowthDataDic[id]);
	}
	
	/// <summary>
	/// Display record for one unit in the growth list, filled by SetUnitListMasterData and then by
	/// CalcFrameData.
	/// </summary>
	public class CUnitGrowthData {
		public int i_rarity;
		public int i_type;
		public int i_cost;
		public int i_hp;
		public int i_atk;
		public int i_unitListID;
		public int i_unitID;
		public string s_UnitName;
		public string s_imageName;
		public string s_FrameName;
		public string s_MaterialName;
		public bool b_Have;

		public int iGrowthPotencialID;
		public int iReleaseLevel;
		public int[] growthMaterialIDs;

		public List<int> useMaterialList;
		public useItems[] cUseItemsData;

		public int iReleasedFlag;

		public bool bNoMaterial;//Userの持っているガチャで構成されていないユニットかどうか

		public CUnitGrowthData() {
		}

		/// <summary>
		/// Visible only when every needed material is in the lineup and the unit is unlocked.
		/// </summary>
		public bool CanView () {
			if (bNoMaterial) return false;
			if (iReleasedFlag==0) return false;
			return true;
		}
		
		/// <summary>
		/// Skins are always treated as locked. Stats and growth data are filled only when the unit
		/// master has an entry; otherwise they stay 0 and useMaterialList stays null.
		/// </summary>
		public void SetUnitListMasterData (MUnitListMasterData unitListMasterData) {
			i_unitListID=unitListMasterData.ID;
			i_unitID=unitListMasterData.Id_from_unit_status;
			s_imageName=unitListMasterData.Id_card;
			s_UnitName=TextManager.Instance.GetText(eTEXT.UNIT_NAME,i_unitListID);
			if (unitListMasterData.Id_skin==0) {
				iReleasedFlag=unitListMasterData.Flag_unloked;
			}
			else {
				iReleasedFlag=0;
			}

			MUnitMasterData masterData;
			MUnitMaster.Instance.TryGetMasterData(i_unitID,out masterData);
			if (masterData!=null) {
				i_rarity=masterData.Rarity;
				i_type=masterData.Type;
				i_cost=masterData.Cost;
				i_atk=masterData.Attack;
				i_hp=masterData.Hp;
				SetGrowthPotentialID(masterData.Grow_pote_set);
			}
			else {
				CLogMan.Log("NoUnitMasterData:"+i_unitID);
			}
		}

		/// <summary>
		/// Builds the frame sprite name from type, then "_Frame_", then a rarity code. Example:
		/// type 3 with rarity 4 gives "Range_Frame_R". Values not listed add nothing, so type 1
		/// with rarity 4 gives "_Frame_R", and the mask material stays on the attack mask.
		/// </summary>
		public void CalcFrameData () {
			string tempString=string.Empty;
            s_MaterialName="IllustMask_Attack";
			switch (i_type) {
			case 2:
				tempString="Attack";
                s_MaterialName = "IllustMask_Attack";
				break;
			case 3:
				tempString="Range";
                s_MaterialName = "IllustMask_Range";
				break;
			case 4:
				tempString="Support";
                s_MaterialName = "IllustMask_Support";
				break;
			}
			tempString+="_Frame_";
			switch (i_rarity) {
			case 2:
				tempString+="C";
				break;
			case 3:
				tempString+="UC";
				break;
			case 4:
				tempString+="R";
				break;
			case 5:
				tempString+="SR";
				break;
			}
			s_FrameName=tempString;
		}

		/// <summary>
		/// Reads how many growth stages are released and the five stage material set IDs, then
		/// loads the first Released_growth sets. Each set adds three material IDs to
		/// useMaterialList and one useItems entry.
		/// </summary>
		public void SetGrowthPotentialID (int GrowthPotencialID) {
			iGrowthPotencialID=GrowthPotencialID;
			MGrowthPotentialMasterData masterData;
			MGrowthPotentialMaster.Instance.TryGetMasterData(GrowthPotencialID,out masterData);
			int cnt=masterData.Released_growth;
			iReleaseLevel=cnt;

			cUseItemsData=new useItems[5];
			useMaterialList=new List<int>();
			growthMaterialIDs=new int[5];
			growthMaterialIDs[0]=masterData.Growth_1_material_num;
			growthMaterialIDs[1]=masterData.Growth_2_material_num;
			growthMaterialIDs[2]=masterData.Growth_3_material_num;
			growthMaterialIDs[3]=masterData.Growth_4_material_num;
			growthMaterialIDs[4]=masterData.Growth_5_material_num;

			cUseItemsData=new useItems[5];
			// cnt must not exceed 5, the size of both arrays indexed by i.
			for (int i=0;i<cnt;++i) {
				MGrowthMaterialMasterData gmMasterData;
				MGrowthMaterialMaster.Instance.TryGetMasterData(growthMaterialIDs[i],out gmMasterData);
				SetPotentialMasterData(i,gmMasterData);
			}
		}

		/// <summary>
		/// Copies one stage's three material IDs and counts into slot i.
		/// </summary>
		void SetPotentialMasterData (int i, MGrowthMaterialMasterData MasterData) {
			useMaterialList.Add(MasterData.Growth_material_1);
			useMaterialList.Add(MasterData.Growth_material_2);
			useMaterialList.Add(MasterData.Growth_material_3);

			cUseItemsData[i]=new useItems();
			cUseItemsData[i].items=new useItem[3];
			cUseItemsData[i].items[0]=new useItem();
			cUseItemsData[i].items[0].itemId=MasterData.Growth_material_1;
			cUseItemsData[i].items[0].num=MasterData.Grouth_material_num_1;
			cUseItemsData[i].items[1]=new useItem();
			cUseItemsData[i].items[1].itemId=MasterData.Growth_material_2;
			cUseItemsData[i].items[1].num=MasterData.Grouth_material_num_2;
			cUseItemsData[i].items[2]=new useItem();
			cUseItemsData[i].items[2].itemId=MasterData.Growth_material_3;
			cUseItemsData[i].items[2].num=MasterData.Grouth_material_num_3;
		}
	}

	/// <summary>
	/// Holds the three material slots of one growth stage.
	/// </summary>
	public class useItems {
		public useItems() {
			items=new useItem[3];
		}
		public useItem[] items;
	}
	
	public class useItem {
		public int itemId;
		public int num;
	}

	private UnitGrowthDataManager m_cGrowthUnitDataManager;
	
	/// <summary>
	/// The list keeps every unit in insertion order until Sort_Default runs; the dictionary keeps
	/// only the first unit for each i_unitID.
	/// </summary>
	public class UnitGrowthDataManager {
		public UnitGrowthDataManager () {
			Initialize();
		}
		
		public void Initialize () {
			m_unitGrowthDataList=new List<CUnitGrowthData>();
			m_unitGrowthDataDic=new Dictionary<int, CUnitGrowthData>();
		}
		
		public void AddData (CUnitGrowthData Data) {
			m_unitGrowthDataList.Add(Data);
			if (!m_unitGrowthDataDic.ContainsKey(Data.i_unitID)) {
				m_unitGrowthDataDic.Add(Data.i_unitID,Data);
			}
		}

		public Dictionary<int, CUnitGrowthData> m_unitGrowthDataDic;
		public List<CUnitGrowthData> m_unitGrowthDataList;

		public void Sort_Default () {
			m_unitGrowthDataList.Sort(CompareDefault);
		}
		
		/// <summary>
		/// Sorts by rarity high to low, then cost high to low, then type low to high, then unit ID
		/// low to high. Example: rarity 5 with cost 10 comes before rarity 5 with cost 8, which
		/// comes before any rarity 4 unit.
		/// </summary>
		private static int CompareDefault (CUnitGrowthData one, CUnitGrowthData other) {
			if (one.i_rarity>other.i_rarity) {
				return -1;
			}
			else if (one.i_rarity<other.i_rarity) {
				return 1;
			}
			if (one.i_cost>other.i_cost) {
				return -1;
			}
			else if (one.i_cost<other.i_cost) {
				return 1;
			}
			if (one.i_type>other.i_type) {
				return 1;
			}
			else if (one.i_type<other.i_type) {
				return -1;
			}
			if (one.i_unitID>other.i_unitID) {
				return 1;
			}
			else if (one.i_unitID<other.i_unitID) {
				return -1;
			}
			
			return 0;
		}
	}
}
}
