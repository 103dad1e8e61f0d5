// ----------------------------------------------
// DeskArea
// ----------------------------------------------

using System.Collections;
using UnityEngine;


namespace Ord.Client.Menu
{
	/// <summary>
	/// Keeps the desk sprite dimmed to 70% of its default colour. It fades the sprite to full
	/// colour over five frames while the desk or its scroll bar is pressed, and back down once
	/// neither is.
	/// </summary>
	public class CCraftDeskArea : MonoBehaviour
	{
		// フィールド
		UISprite m_spDesk;
		Color m_colorDefault;
		UIDragScrollView m_scrollView;

		/// <summary>
		/// These two flags let desk and scroll bar presses share one highlight, so releasing one
		/// does not dim while the other is still held.
		/// </summary>
		bool m_bTouchDesk;
		bool m_bTouchScrollBar;

		// オーバーライドメソッド
		//初期化
		void Awake()
		{
			m_scrollView = GetComponent<UIDragScrollView>();

			m_spDesk = this.transform.FindChild("NoSelectScrollView/TableSprite").GetComponent<UISprite>();
			m_colorDefault = m_spDesk.color;

			SetDeskColorDefault();
		}

		// メソッド
		public void TouchScrollBar(bool flg)
		{
			// グリッドにユニットがない
			if( CCraftUnit.CheckGridUnit() )
			{
				// No touch state is recorded or animated in this case.
				return;
			}

			m_bTouchScrollBar = flg;

			if( (true == flg) && (false == m_bTouchDesk) )
			{
				//	コルーチンを停止
				StopCoroutine( "coColorOff" );
				StartCoroutine ( "coColorOn" );
			}
			else if( (false == flg) && (false == m_bTouchDesk) )
			{
				//	コルーチン停止
				StopCoroutine( "coColorOn" );
				StartCoroutine ( "coColorOff" );
			}
		}
		
		// デリゲート
		void OnPress(bool isPress)
		{
			// グリッドにユニットがない
			if( CCraftUnit.CheckGridUnit() ||
				// 動ける
				(m_scrollView.enabled == false) )
			{
				return;
			}

			m_bTouchDesk = isPress;

			if( (true == isPress) && (false == m_bTouchScrollBar) )
			{
				//	コルーチンを停止
				StopCoroutine( "coColorOff" );
				StartCoroutine ( "coColorOn" );
			}
			else if( (false == isPress) && (false == m_bTouchScrollBar) )
			{
				//	コルーチン停止
				StopCoroutine( "coColorOn" );
				StartCoroutine ( "coColorOff" );
			}
		}

		// ゲットメソッド・セットメソッド
		public void SetDeskColorDefault()
		{
			// Multiplying a Color scales alpha too, so alpha is set back to 1 to keep the sprite
			// opaque.
			Color color = m_colorDefault * 0.7f;
			color.a = 1;
			m_spDesk.color = color;
		}

		
		// コルーチン
		IEnumerator coColorOn()
		{
			// Each frame adds a fifth of the remaining gap. With a default of 1 and a current
			// value of 0.7, each step adds 0.06 for five frames.
			Color addColor = ( m_colorDefault - m_spDesk.color ) * 0.2f;
			addColor.a = 0;

			int iCnt = 0;
			while( iCnt != 5 )
			{
				m_spDesk.color += addColor;
				yield return 0;
				iCnt++;
			}

			// The colour is set exactly at the end to remove any rounding drift.
			m_spDesk.color = m_colorDefault;
		}

		IEnumerator coColorOff()
		{
			Color addColor = ( m_colorDefault*0.7f - m_spDesk.color ) * 0.2f;
			addColor.a = 0;

			int iCnt = 0;
			while( iCnt != 5 )
			{
				m_spDesk.color += addColor;
				yield return 0;
				iCnt++;
			}

			addColor = m_colorDefault*0.7f;
			addColor.a = 1;
			m_spDesk.color = addColor;
		}
	}

}
