/*
 * Drives the growth detail step that follows potential choice. Growth and UseChangeItem start
 * CCraft requests, Cancel goes back toward potential choice, and back and home leave through
 * CCraft. Each handler is ignored while the state is GROWTHPERFORMANCE or while CCraft is
 * connecting or fading. Update jumps to the main menu or select screen on the exit flags, to the
 * growth section on GROWTH and to potential choice on GROWTHSELECT. GUITable lists only back and
 * home; Cancel, Growth and UseChangeItem are public methods not named in it.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/*============================================================================*/
	/// <summary>
	/// 育成詳細確認セクションクラス
	/// </summary>
	[OrdMenuResist("CSect_CraftGrowthSelectDetail")]
	public class CSect_CraftGrowthSelectDetail : CSect_Base {
		/// <summary>
		/// Fetched in the first ready Update; OnBind clears it.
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
			// Only the two header buttons are bound through this table.
			m_pData = new CUIPartsData[] {
				new CUIPartsData(CTrs.T("戻る"),				"BackButton",					"OnClickReturn"),
				new CUIPartsData(CTrs.T("ホーム"),				"HomeButton",					"OnClickBackHome"),
			};
		}

		/*========================================================================*/
		/// <summary>
		/// ホームボタン押下
		/// </summary>
		public void OnClickBackHome() {
			// GROWTHPERFORMANCE blocks input along with connecting and fading; the same three
			// checks guard every handler in this section.
			if(m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.GROWTHPERFORMANCE || m_cCraft.m_bConnect || m_cCraft.m_bFadeNow) {
				return;
			}

			m_cCraft.BackHome();
		}

		/*========================================================================*/
		/// <summary>
		/// 戻るボタン押下
		/// </summary>
		public void OnClickReturn() {
			if(m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.GROWTHPERFORMANCE || m_cCraft.m_bConnect || m_cCraft.m_bFadeNow) {
				return;
			}

			m_cCraft.BackSelectMode();
		}

		/*========================================================================*/
		/// <summary>
		/// キャンセルボタン押下
		/// </summary>
		public void Cancel() {
			if(m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.GROWTHPERFORMANCE || m_cCraft.m_bConnect || m_cCraft.m_bFadeNow) {
				return;
			}

			// Update jumps to the potential select section once CCraft's state reads GROWTHSELECT.
			m_cCraft.BackSelectPotential();
		}

		/*========================================================================*/
		/// <summary>
		/// 育成ボタン押下
		/// </summary>
		public void Growth() {
			if(m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.GROWTHPERFORMANCE || m_cCraft.m_bConnect || m_cCraft.m_bFadeNow) {
				return;
			}

			// Starts the growth request on CCraft; this section does not wait for its result.
			m_cCraft.ConnectGrowthUnit();
		}

		/*========================================================================*/
		/// <summary>
		/// 変更アイテム利用ボタン押下
		/// </summary>
		public void UseChangeItem() {
			if(m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.GROWTHPERFORMANCE || m_cCraft.m_bConnect || m_cCraft.m_bFadeNow) {
				return;
			}

			// Same guard as Growth, but calls the change-item request instead.
			m_cCraft.ConnectGrowthChangeItem();
		}

		/*========================================================================*/
		/// <summary>
		/// 利用プレハブ設定
		/// </summary>
		/// <returns>プレハブ名</returns>
		public override string[] MyPrefabName() {
			// Same prefabs as the other growth sections; index 1 is MenuPanel/Craft.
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
			// Help visibility is not touched, so it stays as the previous section left it.
			CMenuMan.Header.HomeButton.SetActive(true);

			base.OnBind();

			// Cleared so the next ready Update fetches CCraft again.
			m_cCraft = null;
		}

		/*========================================================================*/
		/// <summary>
		/// 分離
		/// </summary>
		public override void OnSeparate() {
			// Base teardown runs only on an exit to home or select.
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

			// Only fetches CCraft; no display setup or scroll change is made, so the desk is left
			// as it is.
			if(m_cCraft == null) {
				m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>();

				return;
			}

			// Neither exit check returns, so the state switch still runs this frame.
			if(m_cCraft.m_bBackHome) {
				OnClickJumpSect(Sect_MainMenu);
			}

			if(m_cCraft.m_bBackSelectMode) {
				OnClickJumpSect("CSect_CraftSelect");
			}

			// GROWTH returns to the growth list and GROWTHSELECT to potential choice; other
			// states, GROWTHPERFORMANCE included, keep this section.
			switch(m_cCraft.m_eCraftState) {
				case CCraft.eCRAFTSTATE.GROWTH:					OnClickJumpSect("CSect_CraftGrowth"); break;
				case CCraft.eCRAFTSTATE.GROWTHSELECT:			OnClickJumpSect("CSect_CraftGrowthSelect"); break;
			}
		}
	}
}
