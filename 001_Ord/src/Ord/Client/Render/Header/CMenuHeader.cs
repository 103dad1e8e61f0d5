/*
 * Wraps a menu header built from its root. The constructor finds the named children and caches
 * their buttons and the caption label, and the setters write to whatever was found. A missing
 * child leaves its field null, and the setters skip it.
 */
using UnityEngine;

namespace Ord.Client.Render.Header
{
	/// <summary>
	/// メニュー上部のヘッダー(戻る・ヘルプ・ホームボタンと画面名)
	/// </summary>
	public class CMenuHeader
	{
		/// <summary>ヘッダーのルート</summary>
		public GameObject	RootObj;
		public GameObject	BackButton;
		public GameObject	HelpButton;
		public GameObject	HomeButton;
		public UIButton		BackButtonUI;
		public UIButton		HelpButtonUI;
		public UIButton		HomeButtonUI;
		/// <summary>ホームボタンの指差し(チュートリアル)</summary>
		public GameObject	HomeFingerTapObj;

		private UILabel		m_lCaption;

		/// <summary>
		/// ヘッダーのルート(子に BackButton・HelpButton・HomeButton・Caption)から作る
		/// </summary>
		public CMenuHeader( GameObject oRoot )
		{
			RootObj = oRoot;
			BackButton = FindChild( "BackButton" );
			HelpButton = FindChild( "HelpButton" );
			HomeButton = FindChild( "HomeButton" );
			BackButtonUI = ( BackButton != null ) ? BackButton.GetComponent<UIButton>() : null;
			HelpButtonUI = ( HelpButton != null ) ? HelpButton.GetComponent<UIButton>() : null;
			HomeButtonUI = ( HomeButton != null ) ? HomeButton.GetComponent<UIButton>() : null;
			if( HomeButton != null )
			{
				// Transform.Find with a plain name looks only at direct children, so the finger
				// tap must sit directly under HomeButton.
				Transform tFinger = HomeButton.transform.Find( "UI_FingerTap" );
				HomeFingerTapObj = ( tFinger != null ) ? tFinger.gameObject : null;
			}
			GameObject oCaption = FindChild( "Caption" );
			// The caption label can sit deeper under Caption and may be inactive; the first one
			// found is used.
			UILabel[] alCaption = ( oCaption != null ) ? oCaption.GetComponentsInChildren<UILabel>( true ) : new UILabel[0];
			m_lCaption = ( alCaption.Length > 0 ) ? alCaption[0] : null;
		}

		private GameObject FindChild( string sName )
		{
			// Without a root, every child lookup yields null.
			Transform tChild = ( RootObj != null ) ? RootObj.transform.Find( sName ) : null;
			return ( tChild != null ) ? tChild.gameObject : null;
		}

		/// <summary>画面名</summary>
		public string Caption
		{
			set
			{
				if( m_lCaption != null )
				{
					m_lCaption.text = value;
				}
			}
		}

		/// <summary>ヘッダーのボタンを押せるか</summary>
		public bool ButtonEnable
		{
			// Write-only: the buttons' current state is never read back.
			set
			{
				if( BackButtonUI != null ) BackButtonUI.isEnabled = value;
				if( HelpButtonUI != null ) HelpButtonUI.isEnabled = value;
				if( HomeButtonUI != null ) HomeButtonUI.isEnabled = value;
			}
		}
	}
}
