/*
 * Drives potential choice for growth. Each A and B button of levels 1 to 5 passes its level index
 * to CCraft.SelectPotential, while back and home go through CCraft. Update watches CCraft's flags
 * and state: it jumps to the main menu or select screen on the exit flags, back to the growth
 * section on GROWTH, and on to the detail section on GROWTHSELECTDETAIL. The section shares the
 * growth prefabs and turns desk scrolling off on the first ready frame. It also hides the header
 * help button, and its guards check only fading and connecting.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/*============================================================================*/
	/// <summary>
	/// 育成ポテンシャル選択セクションクラス
	/// </summary>
	[OrdMenuResist("CSect_CraftGrowthSelect")]
	public class CSect_CraftGrowthSelect : CSect_Base {
		/// <summary>
		/// Fetched in the first ready Update after OnBind clears it.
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
			// The fourth field is the text argument passed to Select. Both options of a level
			// share one value, the level minus one: MenuLv3/B_Potential passes "2", just as
			// MenuLv3/A_Potential does.
			m_pData = new CUIPartsData[] {
				new CUIPartsData(CTrs.T("戻る"),				"BackButton",																"OnClickReturn"),
				new CUIPartsData(CTrs.T("ホーム"),				"HomeButton",																"OnClickBackHome"),
				new CUIPartsData(CTrs.T("ポテンシャル1A"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv1/A_Potential",		"Select",		"0"),
				new CUIPartsData(CTrs.T("ポテンシャル1B"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv1/B_Potential",		"Select",		"0"),
				new CUIPartsData(CTrs.T("ポテンシャル2A"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv2/A_Potential",		"Select",		"1"),
				new CUIPartsData(CTrs.T("ポテンシャル2B"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv2/B_Potential",		"Select",		"1"),
				new CUIPartsData(CTrs.T("ポテンシャル3A"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv3/A_Potential",		"Select",		"2"),
				new CUIPartsData(CTrs.T("ポテンシャル3B"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv3/B_Potential",		"Select",		"2"),
				new CUIPartsData(CTrs.T("ポテンシャル4A"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv4/A_Potential",		"Select",		"3"),
				new CUIPartsData(CTrs.T("ポテンシャル4B"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv4/B_Potential",		"Select",		"3"),
				new CUIPartsData(CTrs.T("ポテンシャル5A"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv5/A_Potential",		"Select",		"4"),
				new CUIPartsData(CTrs.T("ポテンシャル5B"),		"MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv5/B_Potential",		"Select",		"4"),
			};
		}

		/*========================================================================*/
		/// <summary>
		/// ホームボタン押下
		/// </summary>
		public void OnClickBackHome() {
			// Help is hidden while this section is bound, and no help-mode check is made here.
			if(m_cCraft.m_bFadeNow || m_cCraft.m_bConnect) {
				return;
			}

			m_cCraft.BackHome();
		}

		/*========================================================================*/
		/// <summary>
		/// 戻るボタン押下
		/// </summary>
		public void OnClickReturn() {
			if(m_cCraft.m_bFadeNow || m_cCraft.m_bConnect) {
				return;
			}

			m_cCraft.BackSelectMode();
		}

		/*========================================================================*/
		/// <summary>
		/// ポテンシャル選択押下
		/// </summary>
		public void Select(string no) {
			if(m_cCraft.m_bFadeNow || m_cCraft.m_bConnect) {
				return;
			}
			
			// The table string is parsed here, so "0" to "4" become SelectPotential(0) to
			// SelectPotential(4). A and B of one level reach the same index, so telling them apart
			// is left to CCraft.
			m_cCraft.SelectPotential(int.Parse(no));
		}

		/*========================================================================*/
		/// <summary>
		/// 利用プレハブ設定
		/// </summary>
		/// <returns>プレハブ名</returns>
		public override string[] MyPrefabName() {
			// Same prefabs as the growth section, so index 1 is again MenuPanel/Craft.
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

			base.OnBind();

			// Cleared after base.OnBind so Update fetches CCraft again; the help button is hidden
			// afterwards, so this section shows none.
			m_cCraft = null;
			if(CMenuMan.Header.HelpButton != null) {
				CMenuMan.Header.HelpButton.SetActive(false);
			}
		}

		/*========================================================================*/
		/// <summary>
		/// 分離
		/// </summary>
		public override void OnSeparate() {
			// Base teardown runs only on an exit to home or select; returning to growth or moving
			// to detail skips it.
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

			// No display rebuild is made here; only desk scrolling is turned off, and the frame
			// ends.
			if(m_cCraft == null) {
				m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>();
				m_cCraft.SetDeskScroll(false);

				return;
			}

			// The home and select checks don't return, so the state switch still runs this frame.
			if(m_cCraft.m_bBackHome) {
				OnClickJumpSect(Sect_MainMenu);
			}

			if(m_cCraft.m_bBackSelectMode) {
				OnClickJumpSect("CSect_CraftSelect");
			}

			// GROWTH returns to the growth list and GROWTHSELECTDETAIL moves on to the detail
			// section; other states stay here.
			switch(m_cCraft.m_eCraftState) {
				case CCraft.eCRAFTSTATE.GROWTH:					OnClickJumpSect("CSect_CraftGrowth"); break;
				case CCraft.eCRAFTSTATE.GROWTHSELECTDETAIL:		OnClickJumpSect("CSect_CraftGrowthSelectDetail"); break;
			}
		}
	}
}
