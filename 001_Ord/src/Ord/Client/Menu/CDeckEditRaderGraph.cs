using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// The deck's pentagon (radar) graph: the average HP, attack, speed, sight and hold of the units in the deck,
	/// each as a share of the highest value in the unit master, drawn as the five corners of the pentagon.
	/// </summary>
	public class CDeckEditRaderGraph : MonoBehaviour
	{
		/// <summary>
		/// Set when the deck is switched: restarts the fade-in and redraws.
		/// </summary>
		public static bool s_bGraphInit;
		/// <summary>
		/// Set to request a redraw on the next frame; Update clears it after use.
		/// </summary>
		public static bool s_bGraphSet;

		private const int AXIS_NUM = 5;

		/// <summary>
		/// The corners of the pentagon, clockwise from the top: HP, attack, speed, sight, hold.
		/// </summary>
		public Transform[] m_tPoint;
		public UILabel[] m_Label;
		/// <summary>
		/// Distance of a corner from the centre at the master's highest value.
		/// </summary>
		public float m_MaxRadius = 100.0f;

		private float m_fAlpha;
		/// <summary>
		/// 前回のデッキの数
		/// </summary>
		private int m_iDeckNumOld = 99;

		void OnEnable()
		{
			m_fAlpha = 0.0f;
			foreach (var cLabel in m_Label) {
				cLabel.alpha = m_fAlpha;
			}
			UpdateGraph();
		}

		void Update()
		{
			if (s_bGraphInit) {
				OnEnable();
				s_bGraphInit = false;
			}
			if (s_bGraphSet) {
				UpdateGraph();
				s_bGraphSet = false;
			}
			if (m_fAlpha < 1.0f) {
				m_fAlpha += 0.1f;
				foreach (var cLabel in m_Label) {
					cLabel.alpha = m_fAlpha;
				}
			}
			if (m_iDeckNumOld != CDeckEditDragDropItem.s_dtInDeck.Count) {
				UpdateGraph();
			}
			m_iDeckNumOld = CDeckEditDragDropItem.s_dtInDeck.Count;
		}

		private static float[] GetValues(MUnitMasterData data)
		{
			return new float[] { data.Hp, data.Attack, data.Speed, data.Visual_field, data.Hold };
		}

		void UpdateGraph()
		{
			float[] afMax = new float[AXIS_NUM];
			foreach (MUnitMasterData data in MUnitMaster.Instance) {
				float[] afValue = GetValues(data);
				for (int i = 0; i < AXIS_NUM; i++) {
					afMax[i] = Mathf.Max(afMax[i], afValue[i]);
				}
			}

			float[] afSum = new float[AXIS_NUM];
			int iCount = 0;
			foreach (var item in CDeckEditDragDropItem.s_dtInDeck.Values) {
				if (item == null || item.m_UnitStatus == null) { continue; }
				float[] afValue = GetValues(item.m_UnitStatus.m_UnitData.masterdata);
				for (int i = 0; i < AXIS_NUM; i++) {
					afSum[i] += afValue[i];
				}
				iCount++;
			}

			// An empty deck draws every corner at the centre.
			for (int i = 0; i < AXIS_NUM && i < m_tPoint.Length; i++) {
				float fRate = (iCount == 0 || afMax[i] <= 0) ? 0 : Mathf.Clamp01(afSum[i] / iCount / afMax[i]);
				float fRad = (90.0f - 360.0f / AXIS_NUM * i) * Mathf.Deg2Rad;
				m_tPoint[i].localPosition = new Vector3(Mathf.Cos(fRad), Mathf.Sin(fRad), 0) * (m_MaxRadius * fRate);
			}
		}
	}
}
