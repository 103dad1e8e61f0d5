// Stands in for Unity's asset loading (Resources, AssetBundle, Caching, TextAsset, AudioClip): the player
// holds the assets the start adds, the cache holds nothing; a bundle holds the assets the start added to it and
// the text files WWW found for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Assets built into the player: those the start added, else none.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_dAssets = new Dictionary<string, Object>();

		/// <summary>For the start: the player holds the asset at that path, as a build puts it there.</summary>
		public static void Add(string path, Object asset) { s_dAssets[path] = asset; }
		public static Object Load(string path) { return s_dAssets.TryGetValue(path, out Object o) ? o : null; }
		public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static T GetBuiltinResource<T>(string path) where T : Object { return null; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_bDone = true }; }
	}

	/// <summary>A downloaded bundle: the assets the start added to it, and the text assets WWW read for it (a folder's files).</summary>
	public class AssetBundle : Object
	{
		static readonly Dictionary<string, Dictionary<string, Object>> s_dAdded = new Dictionary<string, Dictionary<string, Object>>(StringComparer.OrdinalIgnoreCase);

		internal Object[] m_aAssets = new Object[0];
		internal string m_sFile = "";

		/// <summary>For the start: the bundle file of that name holds the asset (the last added of its name), as a build puts it there.</summary>
		public static void Add(string bundleFileName, Object asset)
		{
			if (!s_dAdded.TryGetValue(bundleFileName, out Dictionary<string, Object> d)) s_dAdded[bundleFileName] = d = new Dictionary<string, Object>();
			d[asset.name] = asset;
		}

		Object[] Added() { return s_dAdded.TryGetValue(m_sFile, out Dictionary<string, Object> d) ? d.Values.ToArray() : new Object[0]; }

		public Object[] LoadAllAssets() { return Added().Concat(m_aAssets).ToArray(); }
		public Object LoadAsset(string name) { return Array.Find(LoadAllAssets(), o => o.name == name); }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	/// <summary>The bundle cache: always ready, never holds a version.</summary>
	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static long maximumAvailableDiskSpace { get; set; }
		public static bool IsVersionCached(string url, int version) { return false; }
		public static bool CleanCache() { return true; }
		public static bool MarkAsUsed(string url, int version) { return false; }
	}

	public class TextAsset : Object
	{
		internal string m_sText = "";

		public string text { get { return m_sText; } }
	}

	public class AudioClip : Object
	{
	}
}
