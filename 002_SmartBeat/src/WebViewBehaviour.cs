/*
 * Wraps a WebViewObject in a MonoBehaviour, keeping the inspector-set url, position and size and
 * creating the web view either in Awake when isOpenStart is set or later through CreateWebView.
 * The Position and Size setters store the value and forward it as absolute or as a rate, depending
 * on the matching flag. The creation outcome is kept in Result, and the web view is disposed when
 * the component is destroyed.
 */
using UnityEngine;
using static PluginController;

public class WebViewBehaviour : MonoBehaviour {

    [SerializeField]
	private Vector2 position = Vector2.zero;
    [SerializeField]
	private Vector2 size	 = new Vector2(1f, 1.0f);
    [SerializeField]
	private string url		 = null;
    [SerializeField]
	private bool isOpenStart = false;
    [SerializeField]
	private bool isSizeAbsolute = false;
    [SerializeField]
	private bool isPositionAbsolute = false;
	
    private WebViewObject webViewObj		   = null;
    private PluginController.WebViewPlugin.RESULT_TYPE result = WebViewPlugin.RESULT_TYPE.NONE;

	#region Properties_public
	/// <summary>
	/// These getters read webViewObj directly, so they need a created web view; until then
	/// webViewObj is null.
	/// </summary>
	public string URL {
		get{
			return webViewObj.URL;
		}
		
		private set{
			url = value;
			webViewObj.URL = value;
		}
	}
	
    public Vector2 Position {
		get{
			return webViewObj.Position;
		}
		set {
			// With isPositionAbsolute false, the same value goes to SetPositionRate instead of
			// SetPosition.
			if(isPositionAbsolute) {
				position = value;
				webViewObj.SetPosition(value);
			} else {
				position = value;
				webViewObj.SetPositionRate(value);
			}  
		}
	}
	 
	public Vector2 Size {
	 	get{ 
			return webViewObj.Size;
		}
		set {
			if(isSizeAbsolute) {
				size = value;
				webViewObj.SetSize (value);
			} else {
				size = value;
				webViewObj.SetSizeRate (value);
			}
		}
	}
	
	public WebViewObject WebViewObj{ 
		get { 
			return webViewObj;
		}
		
		private set{
			webViewObj = value;
		}
	}
	
	public PluginController.WebViewPlugin.RESULT_TYPE Result {
		get{
			return result;
		}
		
		set{
			result = value;
		}
	}
	#endregion
        
    void Awake() 
	{
		// Reset first so Result reads NONE when isOpenStart is false and no web view is made.
		result = WebViewPlugin.RESULT_TYPE.NONE;
		if (isOpenStart) {
			webViewObj = WebViewObject.CreateWebViewObject(out result ,url ,position ,size ,isPositionAbsolute, isSizeAbsolute) ;
			
		}
    }
	
	void OnDestroy()
	{
		// webViewObj stays null if creation never ran, leaving nothing to dispose.
		if( webViewObj == null ) return;
			
		webViewObj.Dispose();
	}
	#region Methods_public
	public bool CreateWebView()
	{
		// CreateWebViewObject reports its outcome through result; a null object makes this return
		// false.
		webViewObj = WebViewObject.CreateWebViewObject(out result ,url ,position ,size ,isPositionAbsolute, isSizeAbsolute) ;
		if (webViewObj == null) return false;
		return true;
	}
	#endregion
	
	#region Methods_protected
	protected virtual void OnPageStarted(){}
	protected virtual void OnPageFinished(){}
	protected virtual void OnReceivedError(){}
	#endregion
}
