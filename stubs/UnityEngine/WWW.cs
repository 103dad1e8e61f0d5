// Stands in for Unity's UnityEngine.WWW and WWWForm: real HTTP through System.Net.Http (file:// reads the file).
// A coroutine yielding a WWW waits until it is done. Asset bundles hold nothing.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>A download (GET, or POST with a form) that runs in the background from the moment it is made.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_oClient = new HttpClient();

		byte[] m_aBytes = new byte[0];
		string m_sError;
		volatile bool m_bDone;

		public WWW(string url) { Begin(url, null); }
		public WWW(string url, WWWForm form) { Begin(url, form.m_oContent); }

		/// <summary>Downloads as new WWW(url) does; there is no cache.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		void Begin(string sUrl, HttpContent oPost)
		{
			Task.Run(async () =>
			{
				try
				{
					var oUri = new Uri(sUrl);
					if (oUri.IsFile) m_aBytes = await File.ReadAllBytesAsync(oUri.LocalPath);
					else
					{
						using (HttpResponseMessage oRes = oPost == null ? await s_oClient.GetAsync(oUri) : await s_oClient.PostAsync(oUri, oPost))
						{
							m_aBytes = await oRes.Content.ReadAsByteArrayAsync();
							if (!oRes.IsSuccessStatusCode) m_sError = (int)oRes.StatusCode + " " + oRes.ReasonPhrase;
						}
					}
				}
				catch (Exception e) { m_sError = e.Message; }
				m_bDone = true;
			});
		}

		public bool isDone { get { return m_bDone; } }
		public float progress { get { return m_bDone ? 1f : 0f; } }
		/// <summary>Null until done, and when the download worked.</summary>
		public string error { get { return m_bDone ? m_sError : null; } }
		public byte[] bytes { get { return m_bDone ? m_aBytes : new byte[0]; } }
		public string text { get { return m_bDone ? Encoding.UTF8.GetString(m_aBytes).TrimStart('\uFEFF') : ""; } }
		/// <summary>An empty bundle once the download worked.</summary>
		public AssetBundle assetBundle { get { return m_bDone && m_sError == null ? new AssetBundle() : null; } }

		public override bool keepWaiting { get { return !m_bDone; } }

		/// <summary>Form URL encoding (UTF-8, space as '+').</summary>
		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }

		public void Dispose() { }
	}

	/// <summary>A multipart form to POST with WWW.</summary>
	public class WWWForm
	{
		internal readonly MultipartFormDataContent m_oContent = new MultipartFormDataContent();

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			var oPart = new ByteArrayContent(contents);
			oPart.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
			m_oContent.Add(oPart, fieldName, fileName);
		}
	}
}
