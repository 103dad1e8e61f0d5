/*
 * Clears the asset-bundle cache, then downloads one bundle and shows each of its assets on a
 * texture widget for one second apiece. Meanwhile, Update rewrites a label every frame with Mono
 * and total memory use. Clearing first keeps a bundle cached by an earlier run from being reused.
 */
using UnityEngine;
using System.Collections;

public class CTestAssetBundle : MonoBehaviour
{
    public UITexture tex;
    public UILabel label;
	// Use this for initialization
	void Start ()
	{
	    Caching.CleanCache();
        StartCoroutine( CoTest() );

	}
	
	// Update is called once per frame
    void Update()
    {
        uint monoUsedValue = Profiler.GetMonoUsedSize();
        uint monoHeapValue = Profiler.GetMonoHeapSize();
        uint totalAllocatedValue = Profiler.GetTotalAllocatedMemory();
        uint totalReservedValue = Profiler.GetTotalReservedMemory();

        // Sizes are integer-divided into kilobytes, while the percentages are computed as doubles;
        // for example, 3145728 bytes used of a 4194304-byte heap prints 3072/4096 kb(75.0%).
        string text = string.Format( "mono:{0}/{1} kb({2:f1}%)\ntotal:{3}/{4} kb({5:f1}%)\n",
            monoUsedValue / 1024, monoHeapValue / 1024, 100.0 * monoUsedValue / monoHeapValue,
            totalAllocatedValue / 1024, totalReservedValue / 1024, 100.0 * totalAllocatedValue / totalReservedValue );
        label.text = text;
    }

    IEnumerator CoTest(  )
    {
        string abDir = "http://203.0.113.10:30300/ordwars/asset/unity5/pc/crd1_00001_L.unity3d";
        // LoadFromCacheOrDownload must not run until the cache reports ready, so this waits one
        // frame at a time.
        while (!Caching.ready)
	    {
	        yield return null;
	    }
        using ( WWW www = WWW.LoadFromCacheOrDownload( abDir, 1 ) )
        {

            // The wait ends on completion or as soon as an error is reported, and progress is
            // logged each frame until then.
            while ( !www.isDone && www.error == null )
            {
                Debug.Log( www.progress );
                yield return null;
            }
            if ( www.error != null )
            {
                Debug.Log(" Errow "+ www.error);
                yield break;
            }
            // Each asset is cast to Texture2D for the widget, so an asset of another type sets the
            // texture to null.
            for ( int i = 0; i < www.assetBundle.LoadAllAssets().Length; i++ )
            {
                tex.mainTexture = www.assetBundle.LoadAllAssets()[i] as Texture2D;
                Debug.Log( www.assetBundle.LoadAllAssets()[ i ].name );
                yield return new WaitForSeconds( 1 );
            }
        }
        yield return 0;
    }
}
