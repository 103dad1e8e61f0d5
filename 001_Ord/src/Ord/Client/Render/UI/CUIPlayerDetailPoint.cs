/*
 * Shows four point totals (battle, capture, skill, other) from CRenderData.PlayerScoreData on
 * child labels, refreshing them every tenth frame; ResetData sets them all to "0".
 */
using UnityEngine;
using Ord.Client.Render.Data;
using Ord.Common;

namespace Ord.Client.Render.UI {
	public class CUIPlayerDetailPoint : MonoBehaviour {

		UILabel m_BattlePtLabel;
		UILabel m_CapturePtLabel;
		UILabel m_SkillPtLabel;
		UILabel m_OtherPtLabel;
		int m_UpdateCycle = 10; // フレーム.

		void Awake() {
			m_BattlePtLabel = transform.FindChild ("BattlePt/Label").GetComponent<UILabel>();
			m_CapturePtLabel = transform.FindChild ("CapturePt/Label").GetComponent<UILabel>();
			m_SkillPtLabel = transform.FindChild ("SkillPt/Label").GetComponent<UILabel>();
			m_OtherPtLabel = transform.FindChild ("EtcPt/Label").GetComponent<UILabel>();

			ResetData();
		}

		/// <summary>
		/// May run before Awake has run. A null first label makes it call Awake to look up the
		/// labels, and Awake ends by calling back here.
		/// </summary>
		public void ResetData() {
			if( m_BattlePtLabel == null)
				Awake();

			m_BattlePtLabel.text = "0";
			m_CapturePtLabel.text = "0";
			m_SkillPtLabel.text = "0";
			m_OtherPtLabel.text  = "0";
		}

		void Update () {
			// 高負荷処理になりかねないので更新をちょっと遅くする.
			m_UpdateCycle--;
			// The counter drops by one each frame, so with a cycle of 10 the labels refresh once
			// every 10 frames. A null score object leaves the old text on screen.
			if (m_UpdateCycle <= 0) {
				m_UpdateCycle = 10;
				
				// スコア更新
				Data.RenderClass.CPartyStatusData data = CRenderData.PlayerScoreData;
				if (data != null) {
					m_BattlePtLabel.text = data.m_BattlePt.ToString ();
					m_CapturePtLabel.text = data.m_CapturePt.ToString ();
					m_SkillPtLabel.text = data.m_SkillPt.ToString ();
					m_OtherPtLabel.text  = data.m_OtherPt.ToString ();
				}
			}
		}
	}
}
