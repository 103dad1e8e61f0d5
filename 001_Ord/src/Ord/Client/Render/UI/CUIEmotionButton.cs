/*
 * Runs a slide-out panel of emotion buttons. The open button toggles a position tween, and picking
 * an emotion flags that button and slides the panel shut. A pick is reported through
 * CheckEmotionButtonPush, which must be called in the same frame as the pick, because LateUpdate
 * clears the pick flag at the end of every frame.
 */
using UnityEngine;
using Ord.Client.Common;
using Ord.Common.Enum;

namespace Ord.Client.Render.UI
{
	public class CUIEmotionButton : MonoBehaviour
	{

		class lCEmotionButton
		{
			public UISprite Icon;
			public bool isPush;
			public GameObject gObj;
		}

		TweenPosition m_twPos;
		bool m_bOpen;
		bool m_isPushEmotion;
		lCEmotionButton[] m_cEmotionButton;


		// Use this for initialization
		void Awake()
		{
			{
				Transform EmotionTF = transform.FindChild("Emotions").transform;
				m_twPos = EmotionTF.GetComponent<TweenPosition>();
				m_bOpen = false;
				m_cEmotionButton = new lCEmotionButton[EmotionTF.childCount];
				for (int i = 0; i < EmotionTF.childCount; i++)
				{
					lCEmotionButton tmp = new lCEmotionButton();
					// Children must be named by two-digit index, so the button at index 3 is found
					// as "Emo_03".
					tmp.gObj = EmotionTF.FindChild(string.Format("Emo_{0:D2}", i)).gameObject;
					tmp.Icon = tmp.gObj.transform.FindChild("Icon").GetComponent<UISprite>();
					tmp.isPush = false;
					m_cEmotionButton[i] = tmp;
				}
			}
		}

		// Update is called once per frame
		void Update()
		{
		}

		void LateUpdate()
		{
			m_isPushEmotion = false;
			// While open, releasing touch 0 closes the panel only once the open tween has reached
			// its end, so a release while the panel is still sliding out leaves it open.
			if (m_bOpen)
			{
				// 開いてる状態で離したら、しまう
				if (CInputMan.Instance.IsJustUnPush(0) && m_twPos.tweenFactor >= 1.0f)
				{
					PushOpenButton(true);
				}

				// 押下状態をリセット
				for (int i = 0; i < m_cEmotionButton.Length; i++)
				{
					if (m_cEmotionButton[i].isPush)
					{
						m_cEmotionButton[i].isPush = false;
					}
				}
			}
		}
		//----------------------------
		// Definition Public Function
		//----------------------------
		public void SetEmotionIcon(eEMOTION[] emotion)
		{
			for (int i = 0; i < m_cEmotionButton.Length; i++)
			{
				// The first emotion.Length buttons are shown with their icons and the rest are
				// hidden. Emotions beyond the button count are not shown.
				if (emotion.Length > i)
				{
					m_cEmotionButton[i].gObj.SetActive(true);
					m_cEmotionButton[i].Icon.spriteName = CRenderDef.GetEmotionEnum2SpriteName(emotion[i]);
				}
				else
				{
					m_cEmotionButton[i].gObj.SetActive(false);
				}

			}
		}

		public int CheckEmotionButtonPush()
		{
			int	pushEmotion = -1;
			if (m_isPushEmotion)
			{
				for (int i = 0;i<m_cEmotionButton.Length;i++)
				{
					if (m_cEmotionButton[i].isPush)
					{
						m_cEmotionButton[i].isPush = false;
						pushEmotion = i;
					}
				}
				m_isPushEmotion = false;
			}
			return pushEmotion;
		}

		public void PushOpenButton(bool OnClose = false)
		{
			// A close request always slides the panel in, even when it is already closed. Without
			// it, the call toggles between open and closed.
			if (OnClose)
			{
				m_twPos.PlayReverse();
				m_bOpen = false;
				return;
			}
			if (m_bOpen)
			{
				m_twPos.PlayReverse();
			}
			else
			{
				m_twPos.PlayForward();
			}
			m_bOpen = !m_bOpen;
		}

		public void OnPushEmotionButton(string spriteName)
		{
			foreach (var i in m_cEmotionButton)
			{
				// The pressed button is found by its current sprite name, so only the first button
				// showing that icon is flagged.
				if (i.Icon.spriteName == spriteName)
				{
					i.isPush = true;
					break;
				}
			}
			m_isPushEmotion = true;
			PushOpenButton(true);
		}
	}
}
