/*
 * Runs the sort overlay of the disassembly screen. Every sort option, plus the return and
 * background entries, calls CCraft.Sort. Update jumps back to the disassembly section once
 * CCraft's state is DESTRUCTION, hiding the sort-mode panel on the way. The section loads the same
 * two prefabs as the disassembly section plus that panel, and OnSeparate only drops the cached
 * CCraft.
 */
using UnityEngine;
using System;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	/*============================================================================*/
	/// <summary>
	/// 分解並び替えセクションクラス
	/// </summary>
	[OrdMenuResist("CSect_CraftDisassemblySort")]
	public class CSect_CraftDisassemblySort : CSect_Base {
		/// <summary>
		/// Fetched on the first ready Update and cleared again in OnSeparate.
		/// </summary>
		private CCraft		m_cCraft;

		/*========================================================================*/
		/// <summary>
		/// セクションのタイトルを返す
		/// </summary>
		/// <returns>セクションのタイトル</returns>
		public override string Caption() {
			string	_sTitle	 = TextManager.Instance.GetText(eTEXT.HOMETOWN, 28);

			return CTrs.T(_sTitle);
		}

		/*========================================================================*/
		/// <summary>
		/// UIボタン設定
		/// </summary>
		protected override void GUITable() {
			// All ten entries name the same Sort handler with no argument, so this class does not
			// tell the options apart; any distinction has to come from CCraft.Sort.
			m_pData	 = new CUIPartsData[] {
				new CUIPartsData(CTrs.T("戻る"),				"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/Return_button",		"Sort",		null),
				new CUIPartsData(CTrs.T("入手"),				"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/Acquisition_button",	"Sort",		null),
				new CUIPartsData(CTrs.T("タイプ"),				"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/Type_button",			"Sort",		null),
				new CUIPartsData(CTrs.T("育成度"),				"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/Upbringing_button",	"Sort",		null),
				new CUIPartsData(CTrs.T("レア"),				"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/Rare_button",			"Sort",		null),
				new CUIPartsData(CTrs.T("高コスト"),			"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/High_cost_button",		"Sort",		null),
				new CUIPartsData(CTrs.T("低コスト"),			"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/Low_cost_button",		"Sort",		null),
				new CUIPartsData(CTrs.T("攻撃力"),				"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/Attack_point_button",	"Sort",		null),
				new CUIPartsData(CTrs.T("HP"),					"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/HP_button",			"Sort",		null),
				new CUIPartsData(CTrs.T("戻る(BG)"),			"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/BG",					"Sort",		null)
			};
		}

		/*========================================================================*/
		/// <summary>
		/// 並び替えボタン押下
		/// </summary>
		public void Sort() {
			// Forwards without the busy checks that the disassembly section's handlers make.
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

			// On the first ready frame, desk scrolling is turned off while the overlay is up, and
			// the frame returns before any state check.
			if(m_cCraft == null) {
				m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>();
				m_cCraft.SetDeskScroll(false);

				return;
			}

			// Index 2 is the third prefab name, the sort-mode panel; it is hidden before the jump,
			// so the panel is off when control returns to disassembly.
			if(m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.DESTRUCTION) {
				m_oMyPrefabs[2].SetActive(false);
				OnClickJumpSect("CSect_CraftDisassembly");
			}

			// A device back press is treated as a sort press, taking the same path as the return
			// button.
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
			// The first two names match CSect_CraftDisassembly, so index 1 again resolves to
			// MenuPanel/Craft.
			return new string[] {
				"MenuPanel/Craft/UI_UnitDisassembly",
				"MenuPanel/Craft",
				"MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode"
			};
		}

		/*========================================================================*/
		/// <summary>
		/// 分離
		/// </summary>
		public override void OnSeparate() {
			// Only drops the cached CCraft so the next entry fetches it again; base.OnSeparate is
			// not called.
			m_cCraft = null;
		}

		/*========================================================================*/
		/// <summary>
		/// バインド
		/// </summary>
		public override void OnBind() {
			base.OnBind();

			// Help is hidden for the overlay; the disassembly section turns it back on in its own
			// OnBind.
			if(CMenuMan.Header.HelpButton != null) {
				CMenuMan.Header.HelpButton.SetActive(false);
			}
		}

	}
}
