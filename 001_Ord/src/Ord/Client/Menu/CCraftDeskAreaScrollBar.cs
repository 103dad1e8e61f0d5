// ----------------------------------------------
// DeskAreaScrollBar
// ----------------------------------------------

using UnityEngine;


namespace Ord.Client.Menu
{
	/// <summary>
	/// Forwards scroll bar presses to the desk area so the desk highlights while the bar is
	/// dragged.
	/// </summary>
	public class CCraftDeskAreaScrollBar : MonoBehaviour
	{
		// フィールド
		CCraftDeskArea m_cDeskArea;

		// オーバーライドメソッド
		//初期化
		void Start()
		{
			//UI変更チーム担当箇所
			m_cDeskArea = transform.parent.GetComponent<CCraftDeskArea>();

			//UI変更チームが最適化をした場合の取得
			if( null == m_cDeskArea ) {
				// When the parent has no CCraftDeskArea, the grandparent is used instead.
				m_cDeskArea = transform.parent.parent.GetComponent<CCraftDeskArea>();
			}
		}

		// デリゲート
		void OnPress(bool isPress)
		{
			m_cDeskArea.TouchScrollBar(isPress);
		}
	}

}
