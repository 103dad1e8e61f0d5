using System;
using UnityEngine;

namespace Ord.Client
{
	/// <summary>
	/// The in-game web view (SharePartsPanel/WebView/WebViewController): it opens the page in the device's
	/// view through the plug-in bridge (002's WebViewObject), and closes the view and calls the close callback
	/// when it is closed.
	/// </summary>
	public class CWebViewController : MonoBehaviour
	{
		public static CWebViewController Instance { get; private set; }

		/// <summary>Terms of use page; set by the start.</summary>
		public static string s_sPolicyURL = string.Empty;

		/// <summary>The game's Lobi community page (CUISNS opens it in a browser otherwise); set by the start.</summary>
		public static string s_sLobiURL = string.Empty;

		private Action m_cOnClose;

		/// <summary>The device's view while a page is open.</summary>
		private WebViewObject m_cView;

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Prepares the device's view; nothing to prepare here.
		/// </summary>
		public void InitWebView()
		{
		}

		/// <summary>
		/// Margins of the view for the event page layout; nothing is drawn.
		/// </summary>
		public void SetInsets_09()
		{
		}

		public void SetOnCloseFunc(Action cOnClose)
		{
			m_cOnClose = cOnClose;
		}

		public void Open(string sURL)
		{
			if (m_cView != null)
			{
				m_cView.LoadURL(sURL);
				return;
			}
			PluginController.WebViewPlugin.RESULT_TYPE eResult;
			m_cView = WebViewObject.CreateWebViewObject(out eResult, sURL);
		}

		public void OpenWebView(string sURL)
		{
			Open(sURL);
		}

		/// <summary>
		/// Opens sURL; cOnClose runs when the view is closed.
		/// </summary>
		public void OpenURL(string sURL, Action cOnClose)
		{
			SetOnCloseFunc(cOnClose);
			Open(sURL);
		}

		/// <summary>
		/// Opens the notices page of the version information (Site "JA").
		/// </summary>
		public void OpenInformation()
		{
			string sURL;
			CStartUp_AssetBundle.s_cVerAdreInfo.Site.TryGetValue("JA", out sURL);
			Open(sURL);
		}

		public void OpenPolicy()
		{
			Open(s_sPolicyURL);
		}

		public void OpenLobi()
		{
			Open(s_sLobiURL);
		}

		/// <summary>
		/// Closes the page and runs the close callback once.
		/// </summary>
		public void OnClickCloseButton()
		{
			if (m_cView != null)
			{
				m_cView.Dispose();
				m_cView = null;
			}
			Action cOnClose = m_cOnClose;
			m_cOnClose = null;
			if (cOnClose != null)
			{
				cOnClose();
			}
		}
	}
}
