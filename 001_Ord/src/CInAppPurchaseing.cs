/*
 * Wraps Unity IAP for six consumable products: Init registers them and starts initialization,
 * OnInitialized stores the controller and builds a price list for display, and Purchase asks the
 * store to buy. The store answers through ProcessPurchase or OnPurchaseFailed. ProcessPurchase
 * parses the receipt into m_sSignature and m_jsonReceipt and leaves the transaction pending. Both
 * callbacks clear m_bPurchaseInProgress and set m_bPurchaseSuccess for code that polls these
 * flags. PurchaseComplete must then be called to confirm the pending transaction and report it to
 * analytics; Purchase and PurchaseComplete do nothing until initialization has succeeded.
 */
using System;
using System.Collections.Generic;
using Ord.Common;
using Ord.Component;
using UnityEngine;
using UnityEngine.Purchasing;
using Random = System.Random;
using Ord.Client;

public class CInAppPurchaseing : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// One display row per purchasable product, built in OnInitialized; GPNum holds the digits of
    /// the product id after a multiplication sign.
    /// </summary>
    public class CProductGPInfo
    {
        public string ProductID;
        public string PriceString;
        public string GPNum;
    }

	private static CInAppPurchaseing s_instance;
	public static CInAppPurchaseing Instance
	{
		get
		{
			return s_instance;
		}
	}
	
	
	private IStoreController m_Controller;
	private IExtensionProvider m_Extension;

	public UIInput input;

	
	/// <summary>
	/// Raised by Purchase and cleared only by the store callbacks ProcessPurchase or
	/// OnPurchaseFailed.
	/// </summary>
	public bool m_bPurchaseInProgress;
	public bool m_bPurchaseSuccess;
	public bool m_bInitialComp;

	public JSONObject m_jsonReceipt;
	public string m_sSignature;

	public List<CProductGPInfo> m_ListProductGPInfo;
	
	/// <summary>
	/// Static guard so only the first instance survives; a later instance removes its own component
	/// in Awake and leaves its game object in place.
	/// </summary>
	public static bool m_bSemaphore = false;	
	private void Awake()
	{
		if( m_bSemaphore )
		{
			Destroy( GetComponent<CInAppPurchaseing>() );
			return;
		}
		m_bSemaphore	    = true;
		s_instance			= this;
		// Keeps this object across scene loads so the store callbacks still reach it.
		DontDestroyOnLoad( this );
        m_ListProductGPInfo = new List<CProductGPInfo>();
        m_bInitialComp		= false;
	}

	public void onPurchase()
	{
		this.Purchase( input.value );
	}
	public void onPurchaseComp()
	{
		this.PurchaseComplete( input.value );
	}

	public void Init()
	{

		var module = StandardPurchasingModule.Instance();
		
		var builder = ConfigurationBuilder.Instance( module );
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(
			"YOUR_GOOGLE_PLAY_PUBLIC_KEY" );
		// Each internal id (gp100 and the rest) maps to a single store id that both listed stores
		// share.
		builder.AddProduct( "gp100", ProductType.Consumable, new IDs() { {"com.garnorex.godgames_gp1", new string[] {"GooglePlay", "AppleAppStore"}} } );
		builder.AddProduct( "gp500", ProductType.Consumable, new IDs() { {"com.garnorex.godgames_gp2", new string[] {"GooglePlay", "AppleAppStore"}} } );
		builder.AddProduct( "gp1400", ProductType.Consumable, new IDs() { {"com.garnorex.godgames_gp3", new string[] {"GooglePlay", "AppleAppStore"}} } );
		builder.AddProduct( "gp3100", ProductType.Consumable, new IDs() { {"com.garnorex.godgames_gp5", new string[] {"GooglePlay", "AppleAppStore"}} } );
		builder.AddProduct( "gp5100", ProductType.Consumable, new IDs() { {"com.garnorex.godgames_gp6", new string[] {"GooglePlay", "AppleAppStore"}} } );
		builder.AddProduct( "gp10500", ProductType.Consumable, new IDs() { {"com.garnorex.godgames_gp7", new string[] {"GooglePlay", "AppleAppStore"}} } );
		
		// Initialization is asynchronous; the result arrives in OnInitialized or
		// OnInitializeFailed.
		UnityPurchasing.Initialize( this, builder);
	}


	public void Purchase( string productID )
	{
	    if( m_bInitialComp == false )
	        return;
    
		m_bPurchaseInProgress = true;

		Product product = m_Controller.products.WithID(productID);
		if (product != null &&
		    product.availableToPurchase)
		{
		    CLogMan.Log( "Purchase " + productID );
			m_Controller.InitiatePurchase( product );
		}
	}

	public void PurchaseComplete( string productID )
	{
	    if( m_bInitialComp == false )
	        return;
	    
		Product product = m_Controller.products.WithID(productID);
		
		if ( product != null &&
		     product.availableToPurchase )
		{
		    CLogMan.Log( "PurchaseComplete = " + product.definition.id );
			// Finishes the transaction that ProcessPurchase left pending; until this runs, the
			// store treats the purchase as unconfirmed.
			m_Controller.ConfirmPendingPurchase( product );
            CLogMan.Log(string.Format("Metaps Track Info:{0}/{1}/{2}", product.definition.id, product.metadata.localizedPrice, product.metadata.isoCurrencyCode));
            MetapsAnalyticsScript.TrackPurchase(product.definition.id, (double)product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
		}
	}

	
	public void Restore()
	{
		// Uses the Apple extension; the callback only logs whether restoring succeeded.
		var apple = m_Extension.GetExtension<IAppleExtensions>();
		
		apple.RestoreTransactions((result) => {
		    CLogMan.Log( "Restore" + result );
		});
	}

	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_Controller = controller;
		m_Extension  = extensions;

		foreach( Product item in controller.products.all )
		{
			if (item.availableToPurchase)
			{
				System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"[^0-9]");

                CProductGPInfo jInfo = new CProductGPInfo();
                jInfo.PriceString = item.metadata.localizedPriceString;
                jInfo.ProductID = item.definition.id;
				// Strips every non-digit from the id, e.g. gp1400 becomes 1400 and GPNum becomes
				// "× 1400".
				jInfo.GPNum = "× " + r.Replace( jInfo.ProductID, String.Empty ).ToString();

				m_ListProductGPInfo.Add(jInfo);
				CLogMan.Log(string.Join(" - ", new[]
			    {
                    item.definition.storeSpecificId,
                    item.definition.id,
                    item.definition.type.ToString(),
                    item.metadata.localizedTitle,
                    item.metadata.localizedDescription,
                    item.metadata.isoCurrencyCode,
			        item.metadata.localizedPrice.ToString(),
			        item.metadata.localizedPriceString,
			        item.transactionID
                })
            );
			}
		}



	    // Set last, after the list is filled, and this is what lets Purchase and PurchaseComplete
	    // act.
	    m_bInitialComp = true;
	}
	
	/// <summary>
	/// On failure m_bInitialComp stays false, so later purchase calls return without effect.
	/// </summary>
	public void OnInitializeFailed( InitializationFailureReason error )
	{
        CLogMan.Log("InitialError = " + error.ToString());

		Debug.Log("Billing failed to initialize!");
		switch (error)
		{
		    case InitializationFailureReason.AppNotKnown:
				Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				Debug.Log("Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
				Debug.Log("No products available for purchase!");
				break;
		}
	}
	
	
	
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// The store receipt is JSON whose Payload field is itself a JSON string. Backslashes are
		// removed before that string is parsed again, and its json field is parsed a third time
		// into m_jsonReceipt.
		JSONObject jReceipt	= new JSONObject( e.purchasedProduct.receipt );
		jReceipt			= new JSONObject( jReceipt[ "Payload" ].str.Replace("\\", string.Empty ));

		m_sSignature 		= jReceipt[ "signature" ].str;
		m_jsonReceipt		= new JSONObject( jReceipt[ "json" ].str );
	
		m_bPurchaseInProgress = false;
		m_bPurchaseSuccess    = true;

		// Pending keeps the transaction open until PurchaseComplete calls ConfirmPendingPurchase.
		return PurchaseProcessingResult.Pending ;
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
        CLogMan.Log("Failde = " + i.definition.id + " Reason = " + p.ToString());

		m_bPurchaseInProgress = false;
		m_bPurchaseSuccess    = false;
	}
	
}
