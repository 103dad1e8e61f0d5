// Stands in for the Java side of the maker's Android plug-in (com.garnorex.androidPlugin.PluginMain), which
// the client's plug-in bridge (002's PluginController) reaches through Unity's Java bridge: the device's web
// views. A view shows nothing; it says on the console which page it opens.
using System.Collections.Generic;
using UnityEngine;

namespace com.garnorex.androidPlugin
{
	/// <summary>
	/// The plug-in's one instance; web views by id.
	/// </summary>
	public class PluginMain
	{
		private static PluginMain s_cInstance;

		/// <summary>The page each open view shows.</summary>
		private readonly Dictionary<int, string> m_dicWebView = new Dictionary<int, string>();

		private int m_iLastId = -1;

		public static PluginMain getInstance()
		{
			return s_cInstance ?? (s_cInstance = new PluginMain());
		}

		/// <summary>Opens a view of the page; its id.</summary>
		public int webViewCreate(string url)
		{
			m_dicWebView[++m_iLastId] = url;
			Debug.Log("WebView: " + url);
			return m_iLastId;
		}

		/// <summary>Opens a view of the page in the rectangle; its id.</summary>
		public int webViewCreate(string url, int left, int top, int width, int height)
		{
			return webViewCreate(url);
		}

		public void webViewLoadURL(int id, string url)
		{
			if (m_dicWebView.ContainsKey(id))
			{
				m_dicWebView[id] = url;
				Debug.Log("WebView: " + url);
			}
		}

		public void webViewDestroy(int id)
		{
			m_dicWebView.Remove(id);
		}
	}
}
