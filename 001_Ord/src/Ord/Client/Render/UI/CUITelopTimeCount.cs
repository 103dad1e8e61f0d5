/*
 * Shows a limit-time countdown telop. Awake caches the tens, ones and single-digit sprites, the
 * times-up object, the flash object and the tweeners on each. ChangeTimeCountSprite then picks one
 * of three layouts from the count it is given: two digits for 10 and above, one digit for 1 to 9,
 * and the times-up display for zero or below. Start hides times-up, and nothing else in this class
 * hides it again; ResetData only turns the flash off.
 */
using UnityEngine;
using Ord.Client.Sound;

namespace Ord.Client.Render.UI
{
	//-----------------------------------------
	//	CUITelopTimeCount
	//-----------------------------------------
	public class CUITelopTimeCount : MonoBehaviour
	{
		private UISprite m_TimeCountTen;
		private UITweener[] m_twTimeCountTen;

		private UISprite m_TimeCountOne;
		private UITweener[] m_twTimeCountOne;

		private UISprite m_TimeCountOneOnly;
		private UITweener[] m_twTimeCountOneOnly;

		private GameObject m_TimesUp;
		private UITweener[] m_twTimeUp;

		private GameObject m_CountDownFlash;

		void Awake()
		{
			m_TimeCountTen = transform.FindChild( "TimeTen" ).GetComponent<UISprite>();
			m_TimeCountOne = transform.FindChild( "TimeOne" ).GetComponent<UISprite>();
			m_TimeCountOneOnly = transform.FindChild( "TimeOneOnly" ).GetComponent<UISprite>();
			m_TimesUp = transform.FindChild( "TimesUp" ).gameObject;
		
			m_twTimeCountTen = m_TimeCountTen.GetComponents<UITweener>();
			m_twTimeCountOne = m_TimeCountOne.GetComponents<UITweener>();
			m_twTimeCountOneOnly = m_TimeCountOneOnly.GetComponents<UITweener>();
			m_twTimeUp = m_TimesUp.GetComponents<UITweener>();

			m_CountDownFlash = transform.FindChild("TimeFlash").gameObject;
		}

		// Use this for initialization
		void Start () 
		{
			// Times-up starts hidden, so only the zero-or-below branch of ChangeTimeCountSprite
			// can bring it up.
			m_TimesUp.SetActive( false );
		}

		// Update is called once per frame
		void Update () 
		{
		
		}

		public void ResetData()
		{
			m_CountDownFlash.SetActive( false );
		}

		//タイム数変更
		public void ChangeTimeCountSprite( int num )
		{
			// For example, num 37 gives ten 3 and one 7, so the sprites become LimitTimeCount_3
			// and LimitTimeCount_7. A count of 100 or more gives a ten value of 10 or more, and
			// that number goes into the sprite name as it is.
			if( 10 <= num )
			{
				//フラッシュを出す
				m_CountDownFlash.SetActive( true );

				int one = num % 10;
				int ten = num / 10;

				m_TimeCountTen.spriteName = "LimitTimeCount_" + ten;
				m_TimeCountOne.spriteName = "LimitTimeCount_" + one;

				//リセットしないと動かない。
				foreach ( UITweener p in m_twTimeCountTen ) 
				{
					// Rewinding each tweener before PlayForward makes the digit animation start
					// over on every call, even if the last one is still playing.
					p.ResetToBeginning ();

					//最初から。。。
					p.PlayForward ();
				}
				foreach ( UITweener p in m_twTimeCountOne ) 
				{
					p.ResetToBeginning ();

					//最初から。。。
					p.PlayForward ();
				}
				//カウントダウン
				CSoundMan.Play( "SE_b_0065" );
			}
			else if( 0 < num )
			{
				//フラッシュを出す
				m_CountDownFlash.SetActive( true );

				m_TimeCountOneOnly.spriteName = "LimitTimeCount_" + num;

				//リセットしないと動かない。
				foreach ( UITweener p in m_twTimeCountOneOnly ) 
				{
					p.ResetToBeginning ();

					//最初から。。。
					p.PlayForward ();
				}

				//カウントダウン
				CSoundMan.Play( "SE_b_0065" );
			}
			else
			{
				//終了の画像を表示
				m_TimesUp.SetActive( true );
				//フラッシュを止める
				m_CountDownFlash.SetActive( false );

				//リセットしないと動かない。
				foreach ( UITweener p in m_twTimeUp ) 
				{
					p.ResetToBeginning ();

					//最初から。。。
					p.PlayForward ();
				}

				//カウントダウン
				CSoundMan.Play( "SE_b_0064" );
			}
		}
	}
}
