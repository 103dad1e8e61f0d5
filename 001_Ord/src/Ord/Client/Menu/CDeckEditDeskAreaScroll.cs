using UnityEngine;

namespace Ord.Client.Menu
{
/// <summary>
/// 机領域左スライダー制御
/// </summary>
public class CDeckEditDeskAreaScroll : MonoBehaviour
{
	/// <summary>
	/// 机領域
	/// </summary>
	public Transform m_tDesk;
	/// <summary>
	/// Refreshed every frame so it always responds.
	/// </summary>
	public UIScrollBar m_barHeight;
	public UIScrollBar m_barWidth;

	/// <summary>
	/// スクロールバーを表示する処理
	/// 表示切り替え(0：無、1：出る、2：なくなる)
	/// </summary>
	public int m_switchVisibleWidth;

	// Use this for initialization
	void Start ()
	{

	}
	void OnEnable()
	{
		m_switchVisibleWidth = 0;
	}

	

	// Update is called once per frame
	void Update () 
	{
		/// 縦スクロールバーはいつでも反応出来るようにしておく
		m_barHeight.ForceUpdate();

		/// 横スクロールバーの出し入れ
		switch(m_switchVisibleWidth)
		{
		case 0:
			break;
		case 1:
			if( m_barWidth.alpha >= 1.0f )
				m_switchVisibleWidth = 0;
			break;
		case 2:
			if( m_barWidth.alpha <= 0.0f )
				m_switchVisibleWidth = 0;
			break;
		}
	}

	/// <summary>
	/// スクロールバーを制御
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void DispBar(bool flg)
	{
		/// スクロールバーを出す場合
		if( flg )
		{
			m_switchVisibleWidth = 1;
		}
		/// スクロールバーを消す場合
		else
		{
			m_switchVisibleWidth = 2;
		}
	}
}
}
