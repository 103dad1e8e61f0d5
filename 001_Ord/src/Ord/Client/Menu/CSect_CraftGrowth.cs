/*
 * Drives the unit growth screen. Header and desk buttons forward to the shared CCraft, and Update
 * turns CCraft's flags and state into jumps to the main menu, the craft select screen, potential
 * selection or the growth sort overlay. Every handler is ignored while CCraft fades, connects or
 * shows help, or while any unit sits in CCraftUnit.s_dicSelect. OnBind clears the cached CCraft,
 * so the first ready Update rebuilds the growth display. OnSeparate always clears the zoom and
 * sort click lists, but it runs base teardown only on an exit to home or select.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/*============================================================================*/
	/// <summary>
	/// 育成セクションクラス
	/// </summary>
	[OrdMenuResist("CSect_CraftGrowth")]
	public class CSect_CraftGrowth : CSect_Base{
		/// <summary>
		/// Null between OnBind and the first ready Update.
		/// </summary>
		private CCraft m_cCraft;

		/*========================================================================*/
		/// <summary>
		/// セクションのタイトルを返す
		/// </summary>
		/// <returns>セクションのタイトル</returns>
		public override string Caption() {
			// HOMETOWN entry 26; the growth select, detail and sort sections read the same entry,
			// so they share this title.
			string _sTitle = TextManager.Instance.GetText(eTEXT.HOMETOWN, 26);
			return CTrs.T(_sTitle);
		}

		/*========================================================================*/
		/// <summary>
		/// UIボタン設定
		/// </summary>
		protected override void GUITable() {
			// The third field names the handler called on a press, matched as text; this table
			// gives no argument field.
			m_pData = new CUIPartsData[] {
				new CUIPartsData(CTrs.T("戻る"), "BackButton",																	"OnClickReturn"),
				new CUIPartsData(CTrs.T("ヘルプ"), "HelpButton",															"OnClickHelp"),
				new CUIPartsData(CTrs.T("ホーム"), "HomeButton",															"OnClickBackHome"),
				new CUIPartsData(CTrs.T("拡縮"), "MenuPanel/Craft/UI_UnitGrowth/Craft_Header/Zoom_Button",				"Zoom"),
				new CUIPartsData(CTrs.T("ソート"), "MenuPanel/Craft/UI_UnitGrowth/Craft_Header/Sort_Button",				"Sort"),
			};
		}

		/*========================================================================*/
		/// <summary>
		/// 拡大縮小ボタン押下
		/// </summary>
		public void Zoom() {
			// Besides the busy checks, a non-empty CCraftUnit.s_dicSelect blocks the press, so
			// zoom, sort, help and navigation all wait until no unit is selected.
			if(m_cCraft.m_bFadeNow || m_cCraft.m_bConnect || m_cCraft.m_bHelpMode || CCraftUnit.s_dicSelect.Count != 0) {
				return;
			}

			m_cCraft.DeskScaleChange();
		}

		/*========================================================================*/
		/// <summary>
		/// ソートボタン押下
		/// </summary>
		public void Sort() {
			if(m_cCraft.m_bFadeNow || m_cCraft.m_bConnect || m_cCraft.m_bHelpMode || CCraftUnit.s_dicSelect.Count != 0) {
				return;
			}

			m_cCraft.StandBySortMode();
		}

		/*========================================================================*/
		/// <summary>
		/// ホームボタン押下
		/// </summary>
		public void OnClickBackHome() {
			if(m_cCraft.m_bFadeNow || m_cCraft.m_bConnect || m_cCraft.m_bHelpMode || CCraftUnit.s_dicSelect.Count != 0) {
				return;
			}

			m_cCraft.BackHome();
		}

		/*========================================================================*/
		/// <summary>
		/// 戻るボタン押下
		/// </summary>
		public void OnClickReturn() {
			if(m_cCraft.m_bFadeNow || m_cCraft.m_bConnect || m_cCraft.m_bHelpMode || CCraftUnit.s_dicSelect.Count != 0) {
				return;
			}

			m_cCraft.BackSelectMode();
		}

		/*========================================================================*/
		/// <summary>
		/// ヘルプボタン押下
		/// </summary>
		public void OnClickHelp() {
			if(m_cCraft.m_bFadeNow || m_cCraft.m_bConnect || m_cCraft.m_bHelpMode || CCraftUnit.s_dicSelect.Count != 0) {
				return;
			}

			// Growth has its own help call, separate from the sell help the disassembly screen
			// uses.
			m_cCraft.CraftGrowthHelp();
		}

		/*========================================================================*/
		/// <summary>
		/// 利用プレハブ設定
		/// </summary>
		/// <returns>プレハブ名</returns>
		public override string[] MyPrefabName() {
			// CCraft is read from m_oMyPrefabs[1], which matches MenuPanel/Craft here.
			return new string[] {
				"MenuPanel/Craft/UI_UnitGrowth",
				"MenuPanel/Craft"
			};
		}

		/*========================================================================*/
		/// <summary>
		/// バインド
		/// </summary>
		public override void OnBind() {
			CMenuMan.Header.HomeButton.SetActive(true);
			if(CMenuMan.Header.HelpButton != null) {
				CMenuMan.Header.HelpButton.SetActive(true);
			}

			base.OnBind();

			// Forces Update to fetch CCraft again and rerun InitGrowthDisplay on each entry.
			m_cCraft = null;
		}

		/*========================================================================*/
		/// <summary>
		/// 分離
		/// </summary>
		public override void OnSeparate() {
			// This step is skipped when no CMenuMan instance exists.
			if(CMenuMan.Instance != null) {
				// Removes every onClick entry from the zoom and sort buttons on each exit,
				// including moves to select and sort that skip base teardown.
				CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitGrowth/Craft_Header/Zoom_Button").GetComponent<UIButton>().onClick.Clear();
				CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitGrowth/Craft_Header/Sort_Button").GetComponent<UIButton>().onClick.Clear();
			}

			// Base teardown runs only for an exit to home or select; unlike the disassembly
			// section, no InitDesk call is made.
			if(m_cCraft.m_bBackHome || m_cCraft.m_bBackSelectMode) {
				base.OnSeparate();
			}
		}

		/*========================================================================*/
		/// <summary>
		/// 更新
		/// </summary>
		public override void Update() {
			base.Update();

			if(m_bIsReadyUpdate == false) {
				return;
			}

			// The first ready frame builds the growth display and returns, so navigation starts on
			// the next frame.
			if(m_cCraft == null) {
				m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>();
				m_cCraft.InitGrowthDisplay();

				return;
			}

			// Neither navigation check returns, so the state switch below still runs in the same
			// frame.
			if(m_cCraft.m_bBackHome) {
				OnClickJumpSect(Sect_MainMenu);
			}

			if(m_cCraft.m_bBackSelectMode) {
				OnClickJumpSect("CSect_CraftSelect");
			}

			// GROWTHSELECT leads to potential choice and GROWTHSORT to the sort overlay; other
			// states stay here.
			switch(m_cCraft.m_eCraftState) {
				case CCraft.eCRAFTSTATE.GROWTHSELECT: OnClickJumpSect("CSect_CraftGrowthSelect"); break;
				case CCraft.eCRAFTSTATE.GROWTHSORT: OnClickJumpSect("CSect_CraftGrowthSort"); break;
			}
		}
	}
}
