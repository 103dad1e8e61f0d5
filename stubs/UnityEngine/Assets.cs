// Stands in for Unity's asset loading (Resources, AssetBundle, Caching, TextAsset, AudioClip): no assets
// exist here, so loads give null or nothing, and the cache holds nothing.
using System;

namespace UnityEngine
{
	/// <summary>Assets built into the player: none exist.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return null; }
		public static Object Load(string path, Type systemTypeInstance) { return null; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static T GetBuiltinResource<T>(string path) where T : Object { return null; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_bDone = true }; }
	}

	/// <summary>A downloaded bundle; it holds nothing.</summary>
	public class AssetBundle : Object
	{
		public Object[] LoadAllAssets() { return new Object[0]; }
		public Object LoadAsset(string name) { return null; }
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
		public string text { get { return ""; } }
	}

	public class AudioClip : Object
	{
	}
}
