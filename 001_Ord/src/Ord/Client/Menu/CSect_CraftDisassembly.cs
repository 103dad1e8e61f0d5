/*
 * Drives the unit disassembly screen. Button presses are forwarded to a shared CCraft component,
 * and each frame Update turns CCraft's flags and state into section jumps. OnBind clears the
 * cached CCraft, so the first ready Update fetches it, builds the disassembly display and may open
 * a one-time help. Later frames watch m_bBackHome, m_bBackSelectMode and m_eCraftState. Every
 * button handler returns early while CCraft is connecting, fading or in help mode. OnSeparate
 * resets the desk and runs base teardown only when leaving for home or the select screen, so a
 * jump into the sort section skips both.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	/*============================================================================*/
	/// <summary>
	/// 分解選択セクションクラス
	/// </summary>
	[OrdMenuResist("CSect_CraftDisassembly")]
	public class CSect_CraftDisassembly : CSect_Base {
		/// <summary>
		/// Shared craft controller; null from OnBind until the first ready frame of Update assigns
		/// it.
		/// </summary>
		private CCraft	m_cCraft;

		/*========================================================================*/
		/// <summary>
		/// セクションのタイトルを返す
		/// </summary>
		/// <returns>セクションのタイトル</returns>
		public override string Caption() {
			// The title is HOMETOWN text entry 28 passed through CTrs.T; the disassembly sort
			// section reads the same entry, so both show one title.
			string _sTitle = TextManager.Instance.GetText(eTEXT.HOMETOWN, 28);
			return CTrs.T(_sTitle);
		}

		/*========================================================================*/
		/// <summary>
		/// UIボタン設定
		/// </summary>
		protected override void GUITable() {
			// Each entry pairs a label, a UI object path and the name of the handler on this class
			// that a press calls. The name is matched as text, so renaming a handler needs the
			// matching string changed too.
			m_pData = new CUIPartsData[] {
				new CUIPartsData(CTrs.T("戻る"),					"BackButton",														"OnClickReturn",		null),
				new CUIPartsData(CTrs.T("ヘルプ"),					"HelpButton",														"OnClickHelp",			null),
				new CUIPartsData(CTrs.T("ホーム"),					"HomeButton",														"OnClickBackHome",		null),
				new CUIPartsData(CTrs.T("売却"),					"MenuPanel/Craft/UI_UnitDisassembly/UI_Edit/Material/Dismantling",	"DisassemblyUnit",		null),
				new CUIPartsData(CTrs.T("拡縮"),					"MenuPanel/Craft/UI_UnitDisassembly/UI_Edit/Craft_Header/Zoom_Button",			"Zoom",					null),
				new CUIPartsData(CTrs.T("ソート"),					"MenuPanel/Craft/UI_UnitDisassembly/UI_Edit/Craft_Header/Sort_Button",			"Sort",					null),
			};
		}

		/*========================================================================*/
		/// <summary>
		/// 拡大縮小ボタン押下
		/// </summary>
		public void Zoom() {
			// Every handler here uses this guard: while a request is in flight, a fade runs or
			// help is open, the press is dropped rather than queued.
			if(m_cCraft.m_bConnect || m_cCraft.m_bFadeNow || m_cCraft.m_bHelpMode) {
				return;
			}

			m_cCraft.DeskScaleChange();
		}

		/*========================================================================*/
		/// <summary>
		/// ソートボタン押下
		/// </summary>
		public void Sort() {
			if(m_cCraft.m_bConnect || m_cCraft.m_bFadeNow || m_cCraft.m_bHelpMode) {
				return;
			}

			m_cCraft.StandBySortMode();
		}

		/*========================================================================*/
		/// <summary>
		/// ホームボタン押下
		/// </summary>
		public void OnClickBackHome() {
			if(m_cCraft.m_bConnect || m_cCraft.m_bFadeNow || m_cCraft.m_bHelpMode) {
				return;
			}

			m_cCraft.BackHome();
		}

		/*========================================================================*/
		/// <summary>
		/// 戻るボタン押下
		/// </summary>
		public void OnClickReturn() {
			if(m_cCraft.m_bConnect || m_cCraft.m_bFadeNow || m_cCraft.m_bHelpMode) {
				return;
			}

			m_cCraft.BackSelectMode();
		}

		/*========================================================================*/
		/// <summary>
		/// ヘルプボタン押下
		/// </summary>
		public void OnClickHelp() {
			if(m_cCraft.m_bConnect || m_cCraft.m_bFadeNow || m_cCraft.m_bHelpMode) {
				return;
			}

			// Help on this screen is the sell help, the same call the first-visit tutorial makes
			// in Update.
			m_cCraft.CraftSellHelp();
		}

		/*========================================================================*/
		/// <summary>
		/// 分解ボタン押下
		/// </summary>
		public void DisassemblyUnit() {
			if(m_cCraft.m_bConnect || m_cCraft.m_bFadeNow || m_cCraft.m_bHelpMode) {
				return;
			}

			// Calls the confirmation step rather than disassembling directly.
			m_cCraft.ConfirmationDisassemblyUnit();
		}

		/*========================================================================*/
		/// <summary>
		/// 利用プレハブ設定
		/// </summary>
		/// <returns>プレハブ名</returns>
		public override string[] MyPrefabName() {
			// Update reads CCraft from m_oMyPrefabs[1], which lines up with the second name here,
			// MenuPanel/Craft, so keep this order in step with that index.
			return new string[] {
				"MenuPanel/Craft/UI_UnitDisassembly",
				"MenuPanel/Craft"
			};
		}

		/*========================================================================*/
		/// <summary>
		/// バインド
		/// </summary>
		public override void OnBind() {
			// HomeButton is used without a null check, while HelpButton gets one because the
			// header may not have it.
			CMenuMan.Header.HomeButton.SetActive(true);
			if(CMenuMan.Header.HelpButton != null) {
				CMenuMan.Header.HelpButton.SetActive(true);
			}

			base.OnBind();

			// Cleared after base.OnBind so the next ready Update fetches CCraft anew and reruns
			// InitDisassemblyDisplay on every entry to this section.
			m_cCraft = null;
		}

		/*========================================================================*/
		/// <summary>
		/// 分離
		/// </summary>
		public override void OnSeparate() {
			// Only an exit to home or the select screen resets the desk and runs base teardown; a
			// jump to the sort section, which loads the same prefabs, skips both.
			if(m_cCraft.m_bBackHome || m_cCraft.m_bBackSelectMode) {
				m_cCraft.InitDesk();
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

			// This runs on the first ready frame only: it grabs CCraft and builds the display,
			// then returns, so the state checks start on the next frame.
			if(m_cCraft == null) {
				m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>();
				m_cCraft.InitDisassemblyDisplay();

				// The score at COUNT_ALL_SUM key 94 acts as a seen flag. When it is 0, help opens,
				// m_bOnceTutorial is set and 1 is written, so later visits skip the help.
				if(CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 94) == 0) {
					m_cCraft.CraftSellHelp();
					m_cCraft.m_bOnceTutorial = true;
					CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 94, 1);
				}

				return;
			}

			// There is no return here, so the select-mode and state checks below still run in the
			// same frame.
			if(m_cCraft.m_bBackHome) {
				OnClickJumpSect(Sect_MainMenu);
			}

			// Returning here skips the state switch, so a sort state is not acted on once the
			// player is leaving.
			if(m_cCraft.m_bBackSelectMode) {
				OnClickJumpSect("CSect_CraftSelect");
				return;
			}

			// Only DESTRUCTIONSORT is handled; any other state keeps this section active.
			switch(m_cCraft.m_eCraftState) {
				case CCraft.eCRAFTSTATE.DESTRUCTIONSORT:
					OnClickJumpSect("CSect_CraftDisassemblySort");
					break;
			}
		}
	}
}
