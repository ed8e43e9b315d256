using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAP_Manager : MonoBehaviour, IStoreListener
{

	// Unity IAP objects 
	private static IStoreController m_StoreController;         
	private static IExtensionProvider m_StoreExtensionProvider; 

	// Product Ids 
	public static string PRODUCT_NO_ADS = "iap.missileimpossible.removeads" ;
	public static string PRODUCT_1000_STARS = "iap.missileimpossible.star1000";
	public static string PRODUCT_2000_STARS = "iap.missileimpossible.star2000";
	public static string PRODUCT_5000_STARS = "iap.missileimpossible.star5000";
	public static string PRODUCT_12000_STARS = "iap.missileimpossible.star12000";

	public static IAP_Manager _Instance { get; set; }

	void Awake()
    {
		_Instance = this;
	}

    void Start()
    {
		// Initialize Unity service if not initialized already
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
    	if (IsInitialized())
		{
			return;
		}
		// cretae IAP builder
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(PRODUCT_1000_STARS, ProductType.Consumable);
		builder.AddProduct(PRODUCT_2000_STARS, ProductType.Consumable);
		builder.AddProduct(PRODUCT_5000_STARS, ProductType.Consumable);
		builder.AddProduct(PRODUCT_12000_STARS, ProductType.Consumable);
		builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);

		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void Buy_NO_ADS()
	{
		BuyProductID(PRODUCT_NO_ADS);
	}
	public void Buy_1000_STARS()
	{
		BuyProductID(PRODUCT_1000_STARS);
	}

	public void Buy_2000_STARS()
	{
		BuyProductID(PRODUCT_2000_STARS);
	}

	public void Buy_5000_STARS()
	{
		BuyProductID(PRODUCT_5000_STARS);
	}

	public void Buy_12000_STARS()
	{
		BuyProductID(PRODUCT_12000_STARS);
	}

	void BuyProductID(string productId)
	{
		// If Purchasing has been initialized successfully
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier the store's identifier 
			Product product = m_StoreController.products.WithID(productId);
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); 
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			
			apple.RestoreTransactions((result) => 
			{
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	   extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => {
	   });
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
		{
			GameController._instance.NoAdsPurchaseSuccessfull();
			Debug.Log("Ads Removed");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_1000_STARS, StringComparison.Ordinal))
		{
			GameController._instance.StarsBought(1000);
			Debug.Log("Bought 1000 Stars");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_2000_STARS, StringComparison.Ordinal))
		{
			GameController._instance.StarsBought(2000);
			Debug.Log("Bought 2000 Stars");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_5000_STARS, StringComparison.Ordinal))
		{
			GameController._instance.StarsBought(5000);
			Debug.Log("Bought 5000 Stars");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_12000_STARS, StringComparison.Ordinal))
		{
			GameController._instance.StarsBought(12000);
			Debug.Log("Bought 12000 Stars");
		}
		// Or ... an unknown product has been purchased by this user.
		else 
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",  product.definition.storeSpecificId, failureReason));
	}
}
