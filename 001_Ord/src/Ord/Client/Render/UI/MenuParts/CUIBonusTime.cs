#undef DEBUG_CODE_ON
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Sound;

namespace Ord.Client.Render.UI.MenuParts{
	/// <summary>
	/// デイリーチャレンジパーツ
	/// 2人でフレンド登録した時にあらわれるUI（不要！）
	/// </summary>
	public class CUIBonusTime : MonoBehaviour {

		private GameObject m_goRoot;				// ルート
		private UILabel m_MessageLabel;				// メッセージラベル

		#region Unity標準
		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake() {

			Transform tf = transform;

			// The "TimeryChallenge" child and its MessageLabel must exist, or Awake throws.
			m_goRoot = tf.FindChild("TimeryChallenge").gameObject;
			m_MessageLabel	= tf.FindChild("TimeryChallenge/MessageLabel").GetComponent<UILabel>();
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update() {

		}
		#endregion

		#region 更新系処理
		/// <summary>
		/// 起動
		/// </summary>
		/// <param name="tankReward">受け取り数</param>
		/// <param name="currentPoint">現在のポイント</param>
		/// <param name="goalPoint">目標ポイント</param>
		public void Open(int tankReward, int currentPoint, int goalPoint) {
			// The counts are not used here. This overload only shows the root, and the label keeps
			// its previous text.
			m_goRoot.SetActive(true);
		}
		
		/// <summary>
		/// フレンド申請完了時の起動
		/// </summary>
		/// <param name="isGet">探索申請完了済みかどうか</param>
		public void Open(bool isGet) {
			// 起動
			m_goRoot.SetActive(true);

			if(isGet){
				// isGet chooses between the registration-complete text and the request-sent text.
				m_MessageLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 529);	// フレンド登録完了
			}else{
				m_MessageLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 527);	// フレンド申請完了
			}
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void Close() {
			m_goRoot.SetActive(false);
		}

		/// <summary>
		/// データセット
		/// </summary>
		/// <param name="tankReward">受け取り数</param>
		/// <param name="currentPoint">現在のポイント</param>
		/// <param name="goalPoint">目標ポイント</param>
		public void SetData(int tankReward, int currentPoint, int goalPoint) {
		}
		#endregion
	}
}
