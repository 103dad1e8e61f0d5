/*
 * Shows a downloaded asset on the sibling UITexture. ChangeUITexture requests it from
 * CAssetBundleManager and sets it or clears it at once, and GetUITexture sets it when the callback
 * delivers it.
 */
using UnityEngine;

public class CTextureChange : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ChangeUITexture( string name )
	{
		Texture texture  = CAssetBundleManager.Instance.DownloadAndGetAsset( name, name, GetUITexture, 100.0f ) as Texture;

		if ( texture == null )
		{
			UITexture tmpUITexture =  this.GetComponent<UITexture>( );
			
			tmpUITexture.mainTexture = null;
		}

		if ( texture != null )
		{
			UITexture tmpUITexture =  this.GetComponent<UITexture>( );
			
			tmpUITexture.mainTexture = texture;
		}
	}
	
	/// <summary>
	/// Callback passed to the manager; a null object leaves the current texture as it is.
	/// </summary>
	void GetUITexture( UnityEngine.Object obj )
	{
		if ( obj != null )
		{
			UITexture tmpUITexture =  this.GetComponent<UITexture>( );
			
			tmpUITexture.mainTexture = (Texture)obj;
		}
	}
}
