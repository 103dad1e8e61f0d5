// Stands in for Unity's UnityEngine.WWW and WWWForm: real HTTP through System.Net.Http (file:// reads the file at once).
// A coroutine yielding a WWW waits until it is done. A bundle holds what the start added to it (AssetBundle.Add),
// and one whose file:// URL names a folder each file of it as a TextAsset named after the file (Unity's asset
// name: no extension), an image file (.png) as a blank texture of that name, a material file (.mat) as a plain
// material.
using System;
using System.Collections.Generic;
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
		readonly Dictionary<string, string> m_dHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		string m_sError;
		string m_sFolder;
		string m_sUrl;
		volatile bool m_bDone;

		public WWW(string url) { Begin(url, null); }
		public WWW(string url, WWWForm form) { Begin(url, form.Content()); }

		/// <summary>Downloads as new WWW(url) does; there is no cache.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		void Begin(string sUrl, HttpContent oPost)
		{
			m_sUrl = sUrl;
			// A file of this machine is read at once, so a run of file:// data goes the same way every time.
			if (Uri.TryCreate(sUrl, UriKind.Absolute, out Uri oFile) && oFile.IsFile)
			{
				try
				{
					if (Directory.Exists(oFile.LocalPath)) m_sFolder = oFile.LocalPath;
					else m_aBytes = File.ReadAllBytes(oFile.LocalPath);
				}
				catch (Exception e) { m_sError = e.Message; }
				m_bDone = true;
				return;
			}
			Task.Run(async () =>
			{
				try
				{
					var oUri = new Uri(sUrl);
					using (HttpResponseMessage oRes = oPost == null ? await s_oClient.GetAsync(oUri) : await s_oClient.PostAsync(oUri, oPost))
					{
						m_aBytes = await oRes.Content.ReadAsByteArrayAsync();
						m_dHeaders["STATUS"] = "HTTP/" + oRes.Version + " " + (int)oRes.StatusCode + " " + oRes.ReasonPhrase;
						foreach (var kv in oRes.Headers) m_dHeaders[kv.Key] = string.Join(", ", kv.Value);
						foreach (var kv in oRes.Content.Headers) m_dHeaders[kv.Key] = string.Join(", ", kv.Value);
						if (!oRes.IsSuccessStatusCode) m_sError = (int)oRes.StatusCode + " " + oRes.ReasonPhrase;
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
		/// <summary>The response's headers, and its status line under "STATUS" (empty until done).</summary>
		public Dictionary<string, string> responseHeaders { get { return m_bDone ? m_dHeaders : new Dictionary<string, string>(); } }
		public string text { get { return m_bDone ? Encoding.UTF8.GetString(m_aBytes).TrimStart('\uFEFF') : ""; } }
		/// <summary>The bundle once the download worked: the assets the start added to it, a folder's files as text assets (images as blank textures, materials as plain ones).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_bDone || m_sError != null) return null;
				var ab = new AssetBundle();
				if (m_sFolder != null)
					ab.m_aAssets = Array.ConvertAll(Directory.GetFiles(m_sFolder), f => Path.GetExtension(f) == ".png"
						? (Object)new Texture2D { name = Path.GetFileNameWithoutExtension(f) }
						: Path.GetExtension(f) == ".mat"
						? new Material((Shader)null) { name = Path.GetFileNameWithoutExtension(f) }
						: new TextAsset { name = Path.GetFileNameWithoutExtension(f), m_sText = File.ReadAllText(f) });
				ab.m_sFile = Path.GetFileName(new Uri(m_sUrl).AbsolutePath);
				return ab;
			}
		}

		public override bool keepWaiting { get { return !m_bDone; } }

		/// <summary>Form URL encoding (UTF-8, space as '+').</summary>
		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }

		public void Dispose() { }
	}

	/// <summary>A form to POST with WWW: URL-encoded, or multipart once it holds binary data.</summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_lFields = new List<KeyValuePair<string, string>>();
		readonly List<(string, byte[], string)> m_lFiles = new List<(string, byte[], string)>();

		public void AddField(string fieldName, string value) { m_lFields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { m_lFiles.Add((fieldName, contents, fileName)); }

		internal HttpContent Content()
		{
			if (m_lFiles.Count == 0) return new FormUrlEncodedContent(m_lFields);
			var oContent = new MultipartFormDataContent();
			foreach (var kv in m_lFields) oContent.Add(new StringContent(kv.Value), kv.Key);
			foreach (var (sField, aData, sFile) in m_lFiles)
			{
				var oPart = new ByteArrayContent(aData);
				oPart.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
				oContent.Add(oPart, sField, sFile);
			}
			return oContent;
		}
	}
}
