/*
 * Shows a title logo while the client is online or when asked to by hand, except while a player is
 * joining. Update sets the automatic flag from the two online states of CCLConnect and combines it
 * with the manual flag. SetLogoActive then either starts a coroutine that shows the logo after
 * m_ActiveLateTime seconds, or stops that coroutine and hides the logo.
 */
namespace Ord.Client.Render.UI.SystemPanel
{
	using Ord.Client.Menu;
	using System.Collections;
	using UnityEngine;

	public class CUILoadingLogo : MonoBehaviour
	{
		private GameObject m_TitleLogo;
		
		private bool m_isCoroutineNow;
		private bool m_bAutoActive = false;     //自動表示状態
		private bool m_bManualActive = false;   //手動表示状態

		public float m_ActiveLateTime = 0.5f;

		private static CUILoadingLogo s_instance = null;
		public static CUILoadingLogo Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = CMenuMan.Instance.GetGUIParts("SystemPanel/LoadingLogo").GetComponent<CUILoadingLogo>();
				}
				return s_instance;
			}
		}

		private void Awake()
		{
			s_instance = this;

			m_TitleLogo = transform.FindChild("UI_LoadingLogo/TitleLogo").gameObject;
		}

		private bool m_bActive
		{
			get
			{
				// Either flag shows the logo, but a join in progress hides it no matter what the
				// flags say.
				return (m_bAutoActive || m_bManualActive)
					&& !CCLConnect.Listener.IsInJoinPlayer;
			}
		}

		private void Update()
		{
			// On either branch the automatic flag ends up true exactly when at least one online
			// state is on.
			if (m_bAutoActive)
			{
				if (!CCLConnect.Instance.IsOnline && !CCLConnect.Instance.IsOnline2)
				{

					m_bAutoActive = false;
				}
			}
			else
			{
				if (CCLConnect.Instance.IsOnline || CCLConnect.Instance.IsOnline2)
				{
					m_bAutoActive = true;
				}
			}

			SetLogoActive(m_bActive);
		}

		public void SetLoadingLogo(bool isView)
		{
			// Takes effect on the next Update.
			m_bManualActive = isView;
		}

		/// <summary>
		/// オンライン表示設定
		/// </summary>
		/// <param name="isView"></param>
		private void SetLogoActive(bool isView)
		{
			if (isView)
			{
				// m_isCoroutineNow stays true after the logo appears, so the coroutine starts only
				// once for each period the logo is shown.
				if (!m_isCoroutineNow)
				{
					m_isCoroutineNow = true;
					StartCoroutine("WaitSetActiveTime");
				}
			}
			else
			{
				// The logo is hidden only if a show was started; otherwise its state is left
				// unchanged.
				if (m_isCoroutineNow)
				{
					StopCoroutine("WaitSetActiveTime");
					m_TitleLogo.SetActive(false);
					m_isCoroutineNow = false;
				}
			}


		}

		/// <summary>
		/// オンライン表示時間
		/// </summary>
		/// <returns></returns>
		private IEnumerator WaitSetActiveTime()
		{
			yield return new WaitForSeconds(m_ActiveLateTime);
			m_TitleLogo.SetActive(true);
		}
	}
}
