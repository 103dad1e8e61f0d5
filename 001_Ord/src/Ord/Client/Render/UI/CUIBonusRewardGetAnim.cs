using UnityEngine;
using System.Collections;
using Ord.Client.Sound;

namespace Ord.Client.Render.UI {
	/// <summary>
	/// Plays the reward get effect and counts the item number up from the current value to the
	/// capped total.
	/// </summary>
	public class CUIBonusRewardGetAnim : MonoBehaviour {

		[SerializeField]
		private UILabel m_ItemNumLabel;

		[SerializeField]
		private UILabel m_GetNumLabel;

		private int m_NumCount;						// 数のカウントを保持
		private int m_BonusItemAfterNum;			// ボーナスアイテムの数をとっておく格納庫
		private int m_ItemNumMax;					// 最大数

		[SerializeField]
		private float m_RollStartWait = 0.5f;		// スタートまでの待機時間

		[SerializeField]
		private float m_RollTime = 3.0f;			// ボーナスアイテムの数を変化させていくアニメーション時間

		#region Unity標準

		/// <summary>
		/// 開始時
		/// </summary>
		private void Start() {

		}

		/// <summary>
		/// 更新時
		/// </summary>
		private void Update() {

		}
		#endregion
		#region 更新系処理

		/// <summary>
		/// ゲットアニメーションの再生
		/// </summary>
		/// <param name="numNow">ボーナスアイテム 今</param>
		/// <param name="numMax">ボーナスアイテム 最大</param>
		/// <param name="getNum">ボーナスアイテム 取得</param>
		public void PlayGetAnim(int numNow, int numMax, int getNum) {
			this.gameObject.SetActive(true);

			CSoundMan.Play("SE_m_0020");

			// 最大値をいれておく
			m_ItemNumMax = numMax;

			// 目標数値
			int numAfter = numNow + getNum;

			// 超えた場合は最大値に同じにする
			if (numAfter > numMax) {
				// The total is capped at numMax, so the count-up never goes past the maximum. For
				// example, now 4, max 5, get 3 gives 5.
				numAfter = numMax;
			}

			// 格納
			m_BonusItemAfterNum = numAfter;

			// 現在の数を入れておく
			m_ItemNumLabel.text = numNow.ToString();
			// The start value is colored too, so a count already at the maximum shows the max
			// color at once.
			m_ItemNumLabel.color = CheckParameterMax(numNow);

			// ゲットする数はここでセットしておく
			m_GetNumLabel.text = "×" + getNum.ToString();

			// 数の格納
			m_NumCount = numNow;

			// ロールスタート
			StartCoroutine(RollNumber());
		}


		/// <summary>
		/// ボーナスアイテム数をロールさせていく
		/// </summary>
		/// <returns></returns>
		private IEnumerator RollNumber() {

			// 少し待つ
			yield return new WaitForSeconds(m_RollStartWait);

			float time = 0.0f;

			// Mathf.Lerp clamps t to 1, so the last frame cannot overshoot. The int cast
			// truncates, so the target value may show only in the final assignment.
			while (time <= m_RollTime) {
				// 整数にして代入する
				m_ItemNumLabel.text = ((int)Mathf.Lerp(m_NumCount, m_BonusItemAfterNum, time / m_RollTime)).ToString();
				time += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			// 最終的な数を入れてやる
			m_ItemNumLabel.text = m_BonusItemAfterNum.ToString();
			m_ItemNumLabel.color = CheckParameterMax(m_BonusItemAfterNum);
		}


		/// <summary>
		/// 数値が最大値に達しているかチェック
		/// 戻り値は
		/// 達しているならば最大値カラー　達してないならば白
		/// </summary>
		/// <param name="checkNum">実際の数値</param>
		private Color CheckParameterMax(int checkNum) {
			if (checkNum >= m_ItemNumMax) {
				return CRenderParam.Instance.ParameterMaxColor;
			}
			return Color.white;
		}
		#endregion
	}
}
