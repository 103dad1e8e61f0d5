/*
 * Base section for deck organizing: it supplies a cached title and the four DeckEdit prefabs, and
 * it defines no buttons or Update of its own.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	/*============================================================================*/
	/// <summary>
	/// デッキ編成基底セクションクラス
	/// </summary>
	public class CSect_DeckOrganizeBase : CSect_Base {
		//============================================================================
		//== メンバー変数
		//============================================================================
		private string	m_sHeader	 = string.Empty;

		/*========================================================================*/
		/// <summary>
		/// セクションのタイトルを返す
		/// </summary>
		/// <returns>セクションのタイトル</returns>
		public override string Caption() {
			// The title is read once from HOMETOWN entry 15 and kept; if the text read is itself
			// empty, it is read again on the next call.
			if(m_sHeader == string.Empty) {
				m_sHeader = TextManager.Instance.GetText(eTEXT.HOMETOWN, 15);
			}

			return CTrs.T(m_sHeader);
		}

		/*========================================================================*/
		/// <summary>
		/// 利用プレハブ設定
		/// </summary>
		/// <returns>プレハブ名</returns>
		public override string[]	MyPrefabName(){
			// Four prefabs, from the deck area to the edit panel; the order here is the order in
			// which the section lists what it loads.
			return new string[] {
				"MenuPanel/DeckEdit/DeckArea",
				"MenuPanel/DeckEdit/UI_DeckEdit",
				"MenuPanel/DeckEdit",
				"MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit"
			};
		}

	}
}
