/*
 * Button and key hooks that exercise shop and login calls. Each public method forwards to a
 * singleton such as CWebAPIAccess, CFacebookAccess or the ID authentication service, passing text
 * from the attached labels. The private Test overloads act as result callbacks and only log. Two
 * coroutines chain asynchronous steps by polling each singleton's busy flag once per frame, and
 * the language buttons also write the chosen code into m_domain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Client.Common;

public class testshop : MonoBehaviour
{
    public UILabel m_label;
    public UILabel m_RequestLabel;
    public UILabel m_purchaseNo;
    public UILabel m_domain;
    public Dictionary<string, object> m_dicJson;
    private bool bBaseSet = false;
    
    // Use this for initialization
    void Start ()
    {
    }
	
    // Update is called once per frame
    void Update ()
    {
        // Key 1 buys tank item 70. The matching Test overload is picked by the callback type that
        // PurchaseTank expects.
        if( Input.GetKeyDown(KeyCode.Alpha1) )
        {
            CWebAPIAccess.Instance.PurchaseTank(70, Test);   
        }
    }
    public void domainTestChange()
    {
        CWebAPIAccess.Instance.ChangeAPITest();
    }
    
    public void domainRlsChange()
    {
        CWebAPIAccess.Instance.ChangeAPIRelease();
    }

    public void baseHtmlSet()
    {
        // Each call flips bBaseSet and writes the other of two payment base addresses into the
        // input. The first call writes the test address, because bBaseSet starts false.
        if (bBaseSet)
        {
            m_label.GetComponent<UIInput>().value = "https://www.shop.example/facebook/payment/";
            bBaseSet = false;
        }
        else
        {
            m_label.GetComponent<UIInput>().value = "https://test.shop.example/facebook/payment/";
            bBaseSet = true;
        }
    }
    
    // FB API支払いのテスト
    public void FBPaymentTest()
    {
        StartCoroutine(CoFBPaymentTest());
    }
    
    private IEnumerator CoFBPaymentTest()
    {
        // FBPay takes the address from m_label and the request text from m_RequestLabel.
        CFacebookAccess.Instance.FBPay(m_label.text, m_RequestLabel.text);
        
        // m_bOperation stays true while the payment runs, and the saved signed ID is logged only
        // after it clears.
        while (CFacebookAccess.Instance.m_bOperation)
            yield return 0;
        
        CLogMan.Log(CLocalSaveData.m_SaveData.Other.FBProductSignedID);
    }
    
    public void Payment()
    {
        CWebAPIAccess.Instance.FacebookPayment(m_label.text);
    }
    
    /// <summary>
    /// The three fixed payment tests differ only in the page they pass.
    /// </summary>
    public void FacebookPayment100()
    {
        CWebAPIAccess.Instance.FacebookPayment("https://test.shop.example/facebook/payment/orb1.html");
    }
    
    public void FacebookPayment200()
    {
        CWebAPIAccess.Instance.FacebookPayment("https://test.shop.example/facebook/payment/orb2.html");
    }
    
    public void FacebookPayment300()
    {
        CWebAPIAccess.Instance.FacebookPayment("https://test.shop.example/facebook/payment/orb3.html");
    }
    
    public void Registration()
    {
        CWebAPIAccess.Instance.GameTitleDisplayFlow();
    }
    
    /// <summary>
    /// Each language button sets the display code first and then switches the API region.
    /// </summary>
    public void En()
    {
        m_domain.text = "EN";
        CWebAPIAccess.Instance.ChangeAPIEn();
    }
    
    public void Ja()
    {
        m_domain.text = "JA";
        CWebAPIAccess.Instance.ChangeAPIJa();
    }
    
    public void Tw()
    {
        m_domain.text = "TW";
        CWebAPIAccess.Instance.ChangeAPITw();
    }

    public void Kr()
    {
        m_domain.text = "KR";
        CWebAPIAccess.Instance.ChangeAPIKr();
    }
    public void Es()
    {
        m_domain.text = "ES";
        CWebAPIAccess.Instance.ChangeAPIEs();
    }
    public void Fr()
    {
        m_domain.text = "FR";
        CWebAPIAccess.Instance.ChangeAPIFr();
    }
    public void Ru()
    {
        m_domain.text = "RU";
        CWebAPIAccess.Instance.ChangeAPIRu();
    }
    public void De()
    {
        m_domain.text = "DE";
        CWebAPIAccess.Instance.ChangeAPIDe();
    }
    public void Pt()
    {
        m_domain.text = "PT";
        CWebAPIAccess.Instance.ChangeAPIPt();
    }
    public void Th()
    {
        m_domain.text = "TH";
        CWebAPIAccess.Instance.ChangeAPITh();
    }

    public void Login()
    {
        CGarnorexIDAuthentication.Instance.AuthenticateGarnorex();
    }

        /// <summary>
        /// Runs three steps in order, each waiting one frame at a time for its busy flag: Facebook
        /// login, server authentication with the access token and business token, then the ID
        /// fetch. The authentication step reads the token that the login step leaves behind.
        /// </summary>
        private IEnumerator CoFacebookLogin()
        {
            CFacebookAccess.Instance.FBLogin();
            while(CFacebookAccess.Instance.m_bOperation)
                    yield return 0;
            
            CWebAPIAccess.Instance.FBGarnorexAuth(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, CFacebookAccess.Instance.m_sBusinessToken);
            while(CWebAPIAccess.Instance.bConnecting == true)
                yield return 0;
            
            CWebAPIAccess.Instance.GetGarnorexID();
            while(CWebAPIAccess.Instance.bConnecting == true)
                yield return 0;
            
            Debug.Log("LoginOK");
        }
    // パッケージの取得
    public void webTest()
    {
        CWebAPIAccess.Instance.GetProductList(false, false);
    }

    // バナー画像の取得
    public void bunnerTest()
    {
        // Banner data arrives as a list at the Test overload, which only logs "listGet".
        CWebAPIAccess.Instance.RequestBannerData(Test);
    }
    
    // GP取得テスト
    public void GPTest()
    {
        // The int overload of Test logs the GP value it receives.
        CWebAPIAccess.Instance.RequestGPData(Test);
    }
    
    private void Test(List<CWebAPIAccess.CBannerData> list)
    {
        Debug.Log("listGet");
    }
    
    private void Test(int gp)
    {
        Debug.Log("gp = " + gp);
    }

    public void purchaseTest()
    {
        int No = 0;
        // A label that is not a number leaves No at 0, so item 0 is requested; the last argument
        // is 1.
        int.TryParse(m_purchaseNo.text, out No);
        CWebAPIAccess.Instance.PurchaseItem(No, Test, 1);
    }
    
    private void Test(CWebAPIAccess.ePURCHASERESULT eResult)
    {
        Debug.Log(eResult);
    }

    private void log()
    {  
        // Dumps the cached product data: the fixed single items first, then each emotion, item and
        // pack entry, with each pack's detail lines under it.
        Debug.Log("tank100 productID: " + CWebAPIAccess.Instance.m_SingleItem.tank100ProductID + " price: " + CWebAPIAccess.Instance.m_SingleItem.tank100Price);
        
        Debug.Log("tank66 productID: " + CWebAPIAccess.Instance.m_SingleItem.tank66ProductID + " price: " + CWebAPIAccess.Instance.m_SingleItem.tank66Price);
        
        Debug.Log("tank33 productID: " + CWebAPIAccess.Instance.m_SingleItem.tank33ProductID + " price: " + CWebAPIAccess.Instance.m_SingleItem.tank33Price);
        
        Debug.Log("arkberryBoost productID: " + CWebAPIAccess.Instance.m_SingleItem.arkBerryBoostProductID + " price: " + CWebAPIAccess.Instance.m_SingleItem.arkBerryBoostPrice);
    
        Debug.Log("inventory productID: " + CWebAPIAccess.Instance.m_SingleItem.inventoryProductID + " price: " + CWebAPIAccess.Instance.m_SingleItem.inventoryPrice + " num: " + CWebAPIAccess.Instance.m_SingleItem.inventoryStack);
        
        Debug.Log("troops productID: " + CWebAPIAccess.Instance.m_SingleItem.troopsProductID + " price: " + CWebAPIAccess.Instance.m_SingleItem.troopsPrice);
        
        Debug.Log("arkberry productID: " + CWebAPIAccess.Instance.m_SingleItem.arkBerryProductID + " price: " + CWebAPIAccess.Instance.m_SingleItem.arkBerryPrice  + " num: " + CWebAPIAccess.Instance.m_SingleItem.arkBerryStack);
        
        Debug.Log("Emotion--------------");
        foreach(var i in CWebAPIAccess.Instance.m_ListEmotion)
            Debug.Log("productID: " + i.productID + " price: " + i.price + " emotionID: " + i.emotionID + " limit: " + i.limit);
        
        Debug.Log("ItemData-------------");
        foreach(var i in CWebAPIAccess.Instance.m_ListItemData)
            Debug.Log("productID: " + i.productID + " price: " + i.price + " category: " + i.gameCategory + " gameid: " + i.gameID + " stack: " + i.stack);

        Debug.Log("PackData-------------");
        foreach(var i in CWebAPIAccess.Instance.m_ListPack)
        {
            Debug.Log("productID: " + i.productID + " price: " + i.price + " category: " + i.category + " name: " + i.name + " explain: " + i.explain + " image: " + i.imageURL);
            
            Debug.Log("PackDetail---");
            foreach(var j in i.listDetails)
                Debug.Log("type: " + j.type + " game_id: " + j.game_id + " stack: " + j.stack);
        }
    }
}
