using UnityEngine.Purchasing;
using System.Collections.Generic;
using System;
using UnityEngine;
using WyrmTale;


/// <summary>
/// The IAP listener. S is set in Awake, and the store references are static, so they are shared by
/// every instance.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser S;

    private static IStoreController m_StoreController;

    private static IExtensionProvider m_StoreExtensionProvider;

    private static CloudStorageDataManager.HF_ErrorCallback ErrorCallback = null;

    private static ManagerScript.GetCurrencyFromCloudSuccessCallback GetCurrencyFromCloudSuccessCallback = null;

    private static ManagerScript.GetCurrencyFromCloudErrorCallback GetCurrencyFromCloudErrorCallback = null;

    private static Action<bool> RestoreItemCallback = null;


    Dictionary<string, int> productTablePrice = new Dictionary<string, int>();
    private void Awake()
    {
        S = this;
    }
    /// <summary>
    /// Registers every entry of the "Workers" and "HeartsPackages" title data as a consumable
    /// product ID. HeartsPackages keys are lowercased; Workers keys are not. Adding the same ID
    /// twice throws ArgumentException.
    /// </summary>
    public void InitializePurchasing(int catalogVersion)
    {
        Debug.Log("Initializing purchasing...");

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        JSON js = new JSON();
        js.serialized = ManagerScript.S.TitleData["Workers"];
        
        Dictionary<string, string> loaded_productID = new Dictionary<string, string>();
        foreach (string key in js.fields.Keys)
        {
            loaded_productID.Add(key, js.fields[key].ToString());
        }

        js = new JSON();
        js.serialized = ManagerScript.S.TitleData["HeartsPackages"];

        foreach (string key in js.fields.Keys)
        {
            loaded_productID.Add(key.ToLower(), js.fields[key].ToString());
        }


        List<string> keys = new List<string>(loaded_productID.Keys);

        for (int i = 0; i < loaded_productID.Count; i++) 
        {
				Debug.Log("Adding product " + keys[i] + " to Unity IAP");
				builder.AddProduct(keys[i], ProductType.Consumable);

        }

        //Storing the pay prices of each worker
        for (int i = 1; i <= ManagerScript.workerPrice.Length; i++)
        {
            // Worker prices are read from the same map by the names "Worker_1" to "Worker_N" into
            // indexes 0 to N-1. Example: "Worker_3":"499" sets workerPrice[2] to 499. A missing
            // entry gives 0, and a non-integer value throws.
            string key = "Worker_" + i;
            string value = "0";
            if (loaded_productID.TryGetValue(key, out value))
            {
                ManagerScript.workerPrice[i - 1] = Int32.Parse(value);
            }
            else { ManagerScript.workerPrice[i - 1] = 0; }

        }

        // This means only that worker prices are loaded. The store may still be initializing.
        ManagerScript.S.workerPriceComplete = true;
        // Initialization is asynchronous. The outcome arrives later in OnInitialized or
        // OnInitializeFailed, after the log below.
        UnityPurchasing.Initialize(this, builder);

        Debug.Log("Successfully contacted store item list server (Does not mean the list contents are correct) " + loaded_productID.Count);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyProductID(string productId)
    {
        Debug.Log(DebugInfo.ColorString("Try Purchasing ProductID: " + productId + " IsInitialized: " + IsInitialized(),Color.green));
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            var builder1 = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // A fresh builder is made only to read canMakePayments. On refusal, the method returns
            // before TransactionStatus becomes "Start Purchasing".
            if (builder1.Configure<IAppleConfiguration>().canMakePayments==false)
            {
                Debug.LogError("player cannot make payments");
                
                ManagerScript.S.TransactionStatus = "Player can't make purchase";
                return;
            }

            ManagerScript.S.TransactionStatus = "Start Purchasing";

            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            Debug.Log(string.Format("Purchasing product : '{0}'", product));
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("InitiatePurchase asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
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
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");
			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


    //  
    // --- IStoreListener
    //

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        //获取本地化价格
        foreach (var hasItem in controller.products.all)
        {
            ManagerScript.S.ProductPriceTable.Add(hasItem.definition.id, hasItem.metadata.localizedPriceString);
            // The price is stored in hundredths. Rounding absorbs float error: 4.99 gives
            // 498.99... times 100, which rounds to 499. Dictionary.Add throws if the same product
            // ID arrives twice, e.g. if this handler runs again.
            productTablePrice.Add(hasItem.definition.id, Mathf.RoundToInt((float)hasItem.metadata.localizedPrice * 100));
            Debug.Log(hasItem.definition.id + " " + hasItem.metadata.localizedPriceString);
        }

	}


	public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("Purchase OnInitializeFailed InitializationFailureReason:" + error);

    }

    /// <summary>
    /// Always returns Complete, before validation answers. The store therefore treats the purchase
    /// as finished even if validation later fails.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("Purchase ProcessPurchase CALLED !!!!!!!!!!!!!!!!!!!!!!!!");

        // Failures while logging or hiding the popout are only logged. Processing continues below.
        try
        {
            Debug.Log("Purchase event: " + args);
            Debug.Log("Purchase product: " + args.purchasedProduct);
            Debug.Log("Receipt: " + args.purchasedProduct.receipt);

            StoreUIScript_NoneDev.S.HidePopoutPanel();
        }
        catch
        {
            Debug.LogError("Purchase Corrupted purchase event!");
        }

        // An item is purchased and sent to server which responds with the amount to add

		if (args != null && args.purchasedProduct != null && args.purchasedProduct.receipt != null) 
		{

			// The receipt is parsed into the shared static js. Its "Payload" field is what goes to
			// validation.
			js.serialized = args.purchasedProduct.receipt;
			Dictionary<string,object> datadic = js.fields;
			string receipt = (string)datadic["Payload"];
            Debug.Log("Purchase ProcessPurchase: " + args.purchasedProduct.definition.id + " with receipt " + receipt);
			#region VALIDATE

			// The price comes from the table filled in OnInitialized. A product missing from it
			// throws KeyNotFoundException.
			CloudStorageDataManager.RecieptValidation (receipt,
				"RM", productTablePrice[args.purchasedProduct.definition.id],
				args.purchasedProduct.definition.id,
                (int result)=> 
            {
                Debug.Log("Reciept Validation successful for " + args.purchasedProduct.definition.id);

                ManagerScript.S.TransactionStatus = "Transaction successful. Item is delievered";
                ManagerUIScript.S.ShowStoreAlert("Transaction successful. Item is delievered");

                // result is the amount the server grants, added to Blood.
                ManagerScript.S.Blood += (int)result;
                ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
                StoreUIScript_NoneDev.S.HidePopoutPanel();
                ManagerUIScript.S.RefreshStoreUI();
					
				// Only IDs containing "hearts" (in any case) are reported to analytics, as BLOOD
				// purchases.
				if(args.purchasedProduct.definition.id.ToLower().Contains("hearts"))
				{
					AnalyticsManager.S.RegisterStorePurchase(AnalyticsManager.RESOURCE.BLOOD, args.purchasedProduct.definition.id, productTablePrice[args.purchasedProduct.definition.id], receipt);
				}
				Debug.Log("Purchase ProcessPurchase no error!");
                //Update Monetizer flag
                ManagerScript.S.Monetizer = true;
            }
            , (string Error)=>
                {
                    //Refresh currency
                    ManagerScript.S.GetCurrencyFromCloud (
                        () => 
                        {
                            StoreUIScript_NoneDev.S.HidePopoutPanel();
                            Debug.LogError("Purchase ProcessPurchase  error!");
                        },
                        () => 
                        {
                            StoreUIScript_NoneDev.S.HidePopoutPanel();
                            Debug.Log("Purchase Refresh currency failed");
                        });
                    ManagerUIScript.S.ShowGuidePurchasePanel("Error", "Sorry, your transaction with the App Store failed to respond. Please try again later.|Transaction Error");

                    Debug.Log("Receipt Validation failed " + Error);
                });
			#endregion
		}
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
    }
    /// <summary>
    /// One JSON instance is reused by every ProcessPurchase call. Each receipt replaces the
    /// previous content.
    /// </summary>
    public static WyrmTale.JSON js = new WyrmTale.JSON();

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        StoreUIScript_NoneDev.S.HidePopoutPanel();
    }
}
