using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;

using UnityEngine.Purchasing.Security;
using System.Collections.Generic;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    // The Unity Purchasing system.
    private IStoreController m_Controller;

    // The store-specific Purchasing subsystems.
    private IExtensionProvider m_StoreExtensionProvider;

    private Action<int> payAtion;

    private CrossPlatformValidator validator;

    public List<string> DayPrices;
    private string[] payIDs = new string[]
    {
        "100gem",
        "200gem",
        "650gem",
        "1500gem",
        "3500gem",
        "10000gem",
        "gift1",
        "gift2",
        "gift3",
        "noads"
    };
    private int[] payCashs = new int[]
    {
        6,
        12,
        30,
        68,
        98,
        198,
        198,
        328,
        648,
        18
    };



    void Awake()
    {
        DayPrices = new List<string>();

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add each product to sell by way of its identifier.
        for (int i = 0; i < payIDs.Length; i++)
        {
            builder.AddProduct(payIDs[i], ProductType.Consumable);
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    void Update()
    {
        
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Store a reference to the IStoreController
        m_Controller = controller;
        // Store a reference to the store-specific subset of Purchasing, if applicable.
        m_StoreExtensionProvider = extensions;

        // Register a callback to handle purchases that the store defers until later.
        var appleExtensions = extensions.GetExtension<IAppleExtensions>();
        appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        // collect the localized prices
        for (int i = 0; i < payIDs.Length; i++)
        {
            Product product = m_Controller.products.WithID(payIDs[i]);
            string pricesting = product.metadata.localizedPriceString;
            decimal prices = product.metadata.localizedPrice;
            DayPrices.Add(pricesting);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    public void DoIapPurchase(int id, Action<int> ation)
    {
        payAtion = ation;
        if (m_Controller != null)
        {
            Product product = m_Controller.products.WithID(payIDs[id]);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(">>>>>>>>>>start pay");
                m_Controller.InitiatePurchase(product);

                Umeng.GA.Pay(payCashs[id], Umeng.GA.PaySource.Source10, 1);
            }
            else
            {
                Debug.Log(">>>>>>>>>>fail 1");
                payAtion(0);
            }
        }
        else
        {
            Debug.Log(">>>>>>>>>>fail 2  m_Controller = null");
            payAtion(0);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        payAtion(1);
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("purchase failed of reason : {0}", p.ToString()));
        payAtion(0);
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
        // This is where you would learn the user has agreed to pay asynchronously.
    }
    public void RestorePurchases(Action cb)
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
                if (result)
                {
                    if (cb != null)
                    {
                        cb();
                    }
                }
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_Controller != null && m_StoreExtensionProvider != null;
    }
}
