/*
 * Keeps static tables shared by every instance: bundle versions, loaded bundles by lowercase name,
 * and names being downloaded. Bundles are fetched through the Unity cache, keyed by URL and
 * version. CoInitAssetBundle loads the dependent bundles at startup and keeps them.
 * DownloadAndGetAsset returns an asset at once from a loaded bundle; otherwise a coroutine waits
 * out any download of the same bundle, downloads it, stores it and answers through the callback.
 * PartUnload keeps only dependent and in-flight bundles, and Delete drops everything. Battle
 * scenes load additively from bundles that are unloaded once the scene is in. s_dicVersion must be
 * filled before any of this runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アセットバンドル管理：バージョン表、ダウンロード(キャッシュ)、アセット取得、解放、対戦シーン読み込み
/// </summary>
public class CAssetBundleManager : MonoBehaviour
{
	/// <summary>アセットバンドルのバージョンとCRC</summary>
	public class AssetBundleVersionCrc
	{
		/// <summary>
		/// Passed with the URL to LoadFromCacheOrDownload and Caching.MarkAsUsed, so a new number
		/// makes the cache fetch the bundle again.
		/// </summary>
		public int	Version;
		public uint	Crc;
	}

	/// <summary>取得先URL(プラットフォームのフォルダまで)</summary>
	public static string sHOSTURL = string.Empty;
	/// <summary>アセットバンドルの拡張子</summary>
	public static string sEXTENSION = ".unity3d";
	/// <summary>取得先URLのプラットフォームのフォルダ</summary>
	public static string sCHAR = "android/";

	/// <summary>バージョン表(アセットバンドル名 → バージョン)</summary>
	public static Dictionary<string, AssetBundleVersionCrc> s_dicVersion = new Dictionary<string, AssetBundleVersionCrc>();
	/// <summary>起動時にキャッシュへ落としておくアセットバンドル</summary>
	public static string[] InitAssetBundleName = new string[0];
	/// <summary>起動時に読み込んで常駐させる(他が依存する)アセットバンドル</summary>
	public static string[] DependentAssetBundleName = new string[0];

	/// <summary>常駐アセットバンドルの読み込み完了</summary>
	public static bool s_bInitAssetBundleComp = false;
	/// <summary>アセットバンドルを使わない(Resources から読む)</summary>
	public static bool s_bNoUseAssetBundle = false;
	/// <summary>常駐アセットバンドルの読み込み失敗</summary>
	public static bool s_bVersionFailure = false;

	/// <summary>読み込み中のアセットバンドル(名前 → バンドル)</summary>
	private static Dictionary<string, AssetBundle> s_dicAssetBundle = new Dictionary<string, AssetBundle>();
	/// <summary>ダウンロード中のアセットバンドル名</summary>
	private static HashSet<string> s_hsLoading = new HashSet<string>();

	/// <summary>アセットバンドルの取得先を指定する(起動シーンを通らないとき)</summary>
	public bool bABAccessCustom = false;
	/// <summary>指定時のアセットバンドル取得先</summary>
	public Ord.Client.Menu.CStartUp.eACCESSPOINT_AB eAccessAB = Ord.Client.Menu.CStartUp.eACCESSPOINT_AB.RELEASE;

	private static CAssetBundleManager s_instance = null;
	public static CAssetBundleManager Instance
	{
		get { return s_instance; }
	}

	private void Awake()
	{
		// The last instance to wake becomes Instance; until one wakes it is null.
		s_instance = this;
	}

	//--------------------------------------------------
	// バージョン
	//--------------------------------------------------
	/// <summary>
	/// アセットバンドルのバージョン。表になければ -1
	/// </summary>
	public static int GetAssetBundleVersion( string sAssetBundleName )
	{
		AssetBundleVersionCrc cVer;
		// Gives -1 for a null name, a null table, or a name found neither as given nor lowercased;
		// for example "Map01" is tried as "Map01", then as "map01".
		if( sAssetBundleName == null || s_dicVersion == null
			|| ( !s_dicVersion.TryGetValue( sAssetBundleName, out cVer ) && !s_dicVersion.TryGetValue( sAssetBundleName.ToLower(), out cVer ) ) )
		{
			return -1;
		}
		return cVer.Version;
	}

	private static string GetURL( string sAssetBundleName )
	{
		return sHOSTURL + sAssetBundleName + sEXTENSION;
	}

	/// <summary>
	/// 共通で使うアセットバンドルのキャッシュを使用中にしておく
	/// </summary>
	public static void CommonSceneCachingMark()
	{
		MarkAsUsed( InitAssetBundleName );
		MarkAsUsed( DependentAssetBundleName );
	}

	private static void MarkAsUsed( string[] asName )
	{
		for( int i = 0; i < asName.Length; i++ )
		{
			int iVersion = GetAssetBundleVersion( asName[i] );
			if( iVersion != -1 )
			{
				// Lowercased like every download URL here, so the touched cache entry is the same
				// one the download wrote.
				Caching.MarkAsUsed( GetURL( asName[i].ToLower() ), iVersion );
			}
		}
	}

	//--------------------------------------------------
	// 起動時
	//--------------------------------------------------
	/// <summary>
	/// 他が依存するアセットバンドルを読み込んで常駐させる
	/// </summary>
	public static IEnumerator CoInitAssetBundle()
	{
		// Both flags are reset so a retry starts fresh; callers poll them to learn the outcome.
		s_bVersionFailure = false;
		s_bInitAssetBundleComp = false;

		if( !s_bNoUseAssetBundle )
		{
			for( int i = 0; i < DependentAssetBundleName.Length; i++ )
			{
				string sName = DependentAssetBundleName[i].ToLower();
				int iVersion = GetAssetBundleVersion( sName );
				if( iVersion == -1 )
				{
					// One missing version stops the whole run; bundles loaded earlier stay, and
					// s_bInitAssetBundleComp stays false.
					s_bVersionFailure = true;
					yield break;
				}

				while( !Caching.ready ) yield return null;

				using( WWW www = WWW.LoadFromCacheOrDownload( GetURL( sName ), iVersion ) )
				{
					while( !www.isDone && www.error == null )
					{
						// Progress of the current bundle only; s_DownloadNow below counts finished
						// bundles.
						CStartUp_AssetBundle.s_fSubProgress = www.progress;
						yield return null;
					}
					if( www.error != null )
					{
						Debug.Log( www.error + " " + GetURL( sName ) );
						s_bVersionFailure = true;
						yield break;
					}
					// A bundle already stored under this name is unloaded (its assets kept) before
					// the new one takes its slot.
					UnloadBundle( sName, false );
					s_dicAssetBundle[sName] = www.assetBundle;
				}
				CStartUp_AssetBundle.s_DownloadNow++;
			}
		}

		// Also set when bundles are off, with nothing downloaded.
		s_bInitAssetBundleComp = true;
	}

	//--------------------------------------------------
	// アセット取得
	//--------------------------------------------------
	/// <summary>
	/// アセットを取得する。読み込み済みならすぐ返す。まだならダウンロードして cbGetAsset に渡す
	/// (取得できなければ null を渡す)。fTimeOut 秒で打ち切る。bUnload なら取得後にバンドルを解放する
	/// </summary>
	public UnityEngine.Object DownloadAndGetAsset( string sAssetBundleName, string sAssetName, Action<UnityEngine.Object> cbGetAsset, float fTimeOut = 100.0f, bool bUnload = false )
	{
		if( s_bNoUseAssetBundle )
		{
			// This path ignores the bundle name, callback and bUnload, and the callback is never
			// called.
			return Resources.Load( sAssetName );
		}

		string sName = sAssetBundleName.ToLower();
		AssetBundle cBundle;
		// The asset is found in the same call: the return gives it, and the callback is called
		// only when it is missing, with null.
		if( !s_hsLoading.Contains( sName ) && s_dicAssetBundle.TryGetValue( sName, out cBundle ) && cBundle != null )
		{
			UnityEngine.Object oAsset = cBundle.LoadAsset( sAssetName );
			if( bUnload )
			{
				Unload( sName, false );
			}
			if( oAsset == null && cbGetAsset != null )
			{
				cbGetAsset( null );
			}
			return oAsset;
		}

		StartCoroutine( CoDownloadAndGetAsset( sName, sAssetName, cbGetAsset, fTimeOut, bUnload ) );
		// The asset arrives later through cbGetAsset.
		return null;
	}

	private IEnumerator CoDownloadAndGetAsset( string sName, string sAssetName, Action<UnityEngine.Object> cbGetAsset, float fTimeOut, bool bUnload )
	{
		// One deadline covers both the wait for another download and this download; with fTimeOut
		// 100 at Time.time 5, it stops at 105.
		float fLimit = Time.time + fTimeOut;
		// The answer comes in a later frame, never inside DownloadAndGetAsset: its callers set from the
		// callback the same field they set from its return (null while loading).
		yield return null;

		// 同じバンドルを読み込み中なら待つ
		while( s_hsLoading.Contains( sName ) && Time.time < fLimit )
		{
			yield return null;
		}

		AssetBundle cBundle;
		// If another request finished the same bundle during the wait, it is taken from the table
		// here.
		if( !s_dicAssetBundle.TryGetValue( sName, out cBundle ) || cBundle == null )
		{
			cBundle = null;
			int iVersion = GetAssetBundleVersion( sName );
			// No version, or another download still running after the deadline, skips the
			// download, and the callback gets null.
			if( iVersion != -1 && !s_hsLoading.Contains( sName ) )
			{
				while( !Caching.ready ) yield return null;

				// Marked before the first yield, so requests started meanwhile wait instead of
				// downloading twice.
				s_hsLoading.Add( sName );
				using( WWW www = WWW.LoadFromCacheOrDownload( GetURL( sName ), iVersion ) )
				{
					while( !www.isDone && www.error == null && Time.time < fLimit )
					{
						yield return null;
					}
					if( www.isDone && www.error == null )
					{
						cBundle = www.assetBundle;
					}
					else
					{
						Debug.Log( "DownloadAndGetAsset failed " + GetURL( sName ) + " " + www.error );
					}
				}
				// Cleared on success, failure or timeout alike, so waiting requests move on.
				s_hsLoading.Remove( sName );
				if( cBundle != null )
				{
					s_dicAssetBundle[sName] = cBundle;
				}
			}
		}

		UnityEngine.Object oAsset = null;
		if( cBundle != null )
		{
			oAsset = cBundle.LoadAsset( sAssetName );
			if( bUnload )
			{
				// false keeps the just-loaded asset alive after its bundle goes.
				Unload( sName, false );
			}
		}
		if( cbGetAsset != null )
		{
			// Called on every path that reaches here, with null for any failure.
			cbGetAsset( oAsset );
		}
	}

	//--------------------------------------------------
	// 解放
	//--------------------------------------------------
	/// <summary>
	/// アセットバンドルを解放する(bAll なら読み込んだアセットも)
	/// </summary>
	public void Unload( string sAssetBundleName, bool bAll )
	{
		UnloadBundle( sAssetBundleName.ToLower(), bAll );
	}

	private static void UnloadBundle( string sName, bool bAll )
	{
		AssetBundle cBundle;
		// An unknown name does nothing; an entry holding null is only removed.
		if( s_dicAssetBundle.TryGetValue( sName, out cBundle ) )
		{
			if( cBundle != null )
			{
				cBundle.Unload( bAll );
			}
			s_dicAssetBundle.Remove( sName );
		}
	}

	/// <summary>
	/// 常駐以外のアセットバンドルを解放する
	/// </summary>
	public void PartUnload()
	{
		// Keys are copied because UnloadBundle removes entries while the loop runs.
		List<string> lsName = new List<string>( s_dicAssetBundle.Keys );
		for( int i = 0; i < lsName.Count; i++ )
		{
			if( Array.IndexOf( DependentAssetBundleName, lsName[i] ) < 0 && !s_hsLoading.Contains( lsName[i] ) )
			{
				UnloadBundle( lsName[i], false );
			}
		}
	}

	/// <summary>
	/// 読み込みを止め、常駐も含めすべてのアセットバンドルを解放する
	/// </summary>
	public void Delete()
	{
		// Stopped requests never call back and never clear their names, so the set is cleared by
		// hand.
		StopAllCoroutines();
		s_hsLoading.Clear();
		List<string> lsName = new List<string>( s_dicAssetBundle.Keys );
		for( int i = 0; i < lsName.Count; i++ )
		{
			// true also destroys assets loaded from these bundles.
			UnloadBundle( lsName[i], true );
		}
		// Dependent bundles are gone, so CoInitAssetBundle must run again before they are used.
		s_bInitAssetBundleComp = false;
	}

	//--------------------------------------------------
	// 対戦シーン
	//--------------------------------------------------
	/// <summary>
	/// 施設と地形のシーンをアセットバンドルから追加で読み込み、結果を cbResult に渡す
	/// </summary>
	public void AssetBundleBattleSceneLoad( string sFacilitySceneName, string sMapSceneName, Action<bool> cbResult )
	{
		StartCoroutine( CoAssetBundleBattleSceneLoad( sFacilitySceneName, sMapSceneName, cbResult ) );
	}

	private IEnumerator CoAssetBundleBattleSceneLoad( string sFacilitySceneName, string sMapSceneName, Action<bool> cbResult )
	{
		// A one-element array carries the result out, because iterator methods cannot take ref or
		// out parameters.
		bool[] pbResult = new bool[1];
		yield return StartCoroutine( CoSceneLoad( sFacilitySceneName, pbResult ) );
		if( pbResult[0] )
		{
			// The map loads only if the facility loaded, so the result is true only when both did.
			yield return StartCoroutine( CoSceneLoad( sMapSceneName, pbResult ) );
		}

		if( pbResult[0] && Ord.Client.Menu.CMenuMan.Instance != null )
		{
			Ord.Client.Menu.CMenuMan.Instance.BindBattleScene( sFacilitySceneName, sMapSceneName );
		}
		if( cbResult != null )
		{
			cbResult( pbResult[0] );
		}
	}

	private IEnumerator CoSceneLoad( string sSceneName, bool[] pbResult )
	{
		pbResult[0] = false;
		AssetBundle cBundle = null;

		// With bundles off, the scene must be in the build settings.
		if( !s_bNoUseAssetBundle )
		{
			string sName = sSceneName.ToLower();
			int iVersion = GetAssetBundleVersion( sName );
			if( iVersion == -1 )
			{
				Debug.Log( "No version : " + sName );
				yield break;
			}

			while( !Caching.ready ) yield return null;

			// The bundle stays loaded until LoadSceneAsync has finished with it, then is unloaded
			// keeping the scene's objects.
			using( WWW www = WWW.LoadFromCacheOrDownload( GetURL( sName ), iVersion ) )
			{
				while( !www.isDone && www.error == null )
				{
					yield return null;
				}
				if( www.error != null )
				{
					Debug.Log( www.error + " " + GetURL( sName ) );
					yield break;
				}
				cBundle = www.assetBundle;
			}
		}

		// LoadSceneAsync gives null when the scene cannot be found, which becomes a false result.
		AsyncOperation cOp = SceneManager.LoadSceneAsync( sSceneName, LoadSceneMode.Additive );
		while( cOp != null && !cOp.isDone )
		{
			yield return null;
		}

		// シーンを読み込んだらバンドル自体は要らない
		if( cBundle != null )
		{
			cBundle.Unload( false );
		}
		pbResult[0] = ( cOp != null );
	}
}
