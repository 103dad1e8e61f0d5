using UnityEngine;

public class TestAssetBundle : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
            // getobj receives the loaded asset and instantiates it.
            CAssetBundleManager.Instance.DownloadAndGetAsset( "Tank_Charge_01_02", "Tank_Charge_01_02", getobj, 100, true );

    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void getobj(Object obj)
    {
        Instantiate(obj);
    }

}
