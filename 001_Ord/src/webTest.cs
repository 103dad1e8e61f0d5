using UnityEngine;
#if UNITY_WEBVIEW_EXTENSION
using Ord.Client;
#endif

public class webTest : MonoBehaviour {

    public Ord.Client.CWebViewController wvc;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
