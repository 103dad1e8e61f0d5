/*
 * Tests the Facebook SDK. Start clears the label and runs Download, which initialises the SDK and
 * waits for the init callback. It then logs in with three read permissions, waits until logged in,
 * writes the access token and user ID to the label and requests the app link. HandleResult logs
 * each SDK reply and appends successful raw results to the label. feed picks a share test from the
 * text typed in inputLabel.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Facebook.MiniJSON;

public class testFBLogin : MonoBehaviour
{
    public UILabel label;
    public UILabel inputLabel;
    bool bRead = false;
    
    [System.NonSerialized]
    public bool bConnecting = false;
    
    [System.NonSerialized]
    public bool bError = false;

    public JSONObject m_JsonObject = null;
	
	[System.NonSerialized]
	public int m_StatusCode;

    private MemoryStream requestData;
    private byte[] bufferData;
    bool m_bFaceBookInitComp = false;

    // Use this for initialization
    void Start()
    {
        label.text = "";
        StartCoroutine(Download());
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnInitComplete()
    {
        // Download polls this flag each frame, so login waits until init reports that it is done.
        m_bFaceBookInitComp = true;
    }

    protected void HandleResult(Facebook.Unity.IResult result)
    {
        // A null result is ignored without any logging.
        if (result == null)
        {
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response: " + result.Error);
        }
        else if (result.Cancelled)
        {
            // A cancel is only logged, and the label is left unchanged.
            Debug.Log("cancelled Response: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("success response: " + result.RawResult);
            // Each successful reply is appended on a new line, so the label gathers every result
            // after the token lines.
            label.text = label.text + "\n" + result.RawResult;
        }
        else
        {
            Debug.Log("Empty Response");
        }
    }

    private IEnumerator Download()
    {
        Facebook.Unity.FB.Init(OnInitComplete);
        // yield return 0 waits one frame per check.
        while(!m_bFaceBookInitComp)
            yield return 0;
        
        System.Collections.Generic.List<string> permission = new System.Collections.Generic.List<string>();
        permission.Add("public_profile");
        permission.Add("email");
        permission.Add("user_friends");
        Facebook.Unity.FB.LogInWithReadPermissions(permission, HandleResult);
        // Only the yield is inside this loop. Despite their indentation, the two label lines below
        // run once, after login succeeds.
        while(!Facebook.Unity.FB.IsLoggedIn)
            yield return 0;
            label.text = "CurrentAccessTokenToken = " + Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
            label.text = label.text + "\nCurrentAccessTokenUserID = " + Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
        
        Facebook.Unity.FB.GetAppLink(HandleResult);

    }

    /// <summary>
    /// Accepts a certificate only when SslPolicyErrors reports no error.
    /// </summary>
    private bool OnRemoteCertificateValidationCallback(System.Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }


    #region FB投稿

    public void feed()
    {
        // Input "4" calls Request. Any text other than "1" to "4" falls back to feed1.
        switch(inputLabel.text)
        {
            case "1":feed1();break;
            case "2":feed2();break;
            case "3":feed3();break;
            case "4":Request();break;
            default: feed1();break;
        }
    }

    public void Request()
    {
    }

    public void feed1()
    {
        System.Uri siteUri = new System.Uri("https://www.google.co.jp/");

        // FeedShare takes target, link, name, caption, description, picture, media source and
        // callback; the empty strings leave the target and media source blank.
        Facebook.Unity.FB.FeedShare(
        "" ,
        siteUri,
        "The Larch",
        "I thought up a witty tagline about larches",
        "There are a lot of larch trees around here, aren't there?",
            new System.Uri("http://iphone-mania.jp/wp-content/uploads/2015/01/google_416x416.jpg"),
                    "",
        HandleResult);
    }

    public void feed2()
    {
        // ShareLink takes link, title, description, image and callback. feed3 differs only in its
        // texts and image.
        Facebook.Unity.FB.ShareLink(new System.Uri("https://developers.facebook.com/"), "Title",
            "description", new System.Uri("http://iphone-mania.jp/wp-content/uploads/2015/01/google_416x416.jpg"),
            HandleResult);
    }

    public void feed3()
    {
        Facebook.Unity.FB.ShareLink(new System.Uri("https://developers.facebook.com/"), "feed3",
            "description feed3", new System.Uri("http://assets.shop.example/unity5/stgassets/crd_00107_a_l.unity3d"),
            HandleResult);
    }
    #endregion


}
