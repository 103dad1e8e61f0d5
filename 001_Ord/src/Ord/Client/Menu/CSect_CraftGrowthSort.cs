/*
 * Runs the sort overlay of the growth screen, matching the disassembly sort section but with
 * growth paths. Every entry, including return and background, calls CCraft.Sort, and a device back
 * press does the same. Once CCraft's state is GROWTH, the sort panel is hidden and control jumps
 * back to the growth section. OnSeparate only drops the cached CCraft.
 */
using UnityEngine;
using System;
using Ord.Common;

namespace Ord.Client.Menu
{
	/*============================================================================*/
	/// <summary>
	/// 育成並び替えセクションクラス
	/// </summary>
	[OrdMenuResist("CSect_CraftGrowthSort")]
	public class CSect_CraftGrowthSort : CSect_Base{
		/// <summary>
		/// Set on the first ready Update and cleared in OnSeparate.
		/// </summary>
		private CCraft m_cCraft;

		/*========================================================================*/
		/// <summary>
		/// セクションのタイトルを返す
		/// </summary>
		/// <returns>セクションのタイトル</returns>
		public override string Caption() {
			string _sTitle = TextManager.Instance.GetText(eTEXT.HOMETOWN, 26);
			return CTrs.T(_sTitle);
		}

		/*========================================================================*/
		/// <summary>
		/// UIボタン設定
		/// </summary>
		protected override void GUITable() {
			// Ten entries share one handler with no argument, so this class cannot tell which
			// option was pressed.
			m_pData = new CUIPartsData[] {
				new CUIPartsData(CTrs.T("戻る"),			"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/Return_button",			"Sort"),
				new CUIPartsData(CTrs.T("入手"),			"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/Acquisition_button",	"Sort"),
				new CUIPartsData(CTrs.T("タイプ"),			"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/Type_button",			"Sort"),
				new CUIPartsData(CTrs.T("育成度"),			"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/Upbringing_button",		"Sort"),
				new CUIPartsData(CTrs.T("レア"),			"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/Rare_button",			"Sort"),
				new CUIPartsData(CTrs.T("高コスト"),		"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/High_cost_button",		"Sort"),
				new CUIPartsData(CTrs.T("低コスト"),		"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/Low_cost_button",		"Sort"),
				new CUIPartsData(CTrs.T("攻撃力"),			"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/Attack_point_button",	"Sort"),
				new CUIPartsData(CTrs.T("HP"),				"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/HP_button",				"Sort"),
				new CUIPartsData(CTrs.T("戻る(BG)"),		"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/BG",					"Sort")
			};
		}

		/*========================================================================*/
		/// <summary>
		/// 並び替えボタン押下
		/// </summary>
		public void Sort() {
			// No busy checks here, unlike the growth section's handlers.
			m_cCraft.Sort();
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

			// On the first ready frame, desk scrolling is turned off while the overlay is open,
			// and the frame ends.
			if(m_cCraft == null) {
				m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>();
				m_cCraft.SetDeskScroll(false);

				return;
			}

			// m_oMyPrefabs[2] is the sort-mode panel, the third name in MyPrefabName; it is hidden
			// before jumping back to growth.
			if(m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.GROWTH) {
				m_oMyPrefabs[2].SetActive(false);
				OnClickJumpSect("CSect_CraftGrowth");
			}

			// A device back press acts as a sort press, the same as the return button.
			if(CBackButtonProcess.isPush) {
				Sort();
			}
		}

		/*========================================================================*/
		/// <summary>
		/// 利用プレハブ設定
		/// </summary>
		/// <returns>プレハブ名</returns>
		public override string[] MyPrefabName() {
			// The first two names match the growth section, so index 1 stays MenuPanel/Craft.
			return new string[] {
				"MenuPanel/Craft/UI_UnitGrowth",
				"MenuPanel/Craft",
				"MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode"
			};
		}

		/*========================================================================*/
		/// <summary>
		/// 分離
		/// </summary>
		public override void OnSeparate() {
			// base.OnSeparate is not called; only the cached reference is dropped.
			m_cCraft = null;
		}

		/*========================================================================*/
		/// <summary>
		/// バインド
		/// </summary>
		public override void OnBind() {
			base.OnBind();

			// Help stays hidden while the overlay is up; the growth section shows it again in its
			// OnBind.
			if(CMenuMan.Header.HelpButton != null) {
				CMenuMan.Header.HelpButton.SetActive(false);
			}
		}
	}
}
