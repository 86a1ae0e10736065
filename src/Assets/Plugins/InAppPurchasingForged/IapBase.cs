/*
 * Wraps Unity IAP so a derived component only has to grant items and show or hide a waiting panel.
 * On Start it registers eight consumable product ids with a ConfigurationBuilder and starts
 * UnityPurchasing with itself as the store listener. The controller and extension provider that
 * arrive in OnInitialized are kept in static fields shared by every instance. Purchase shows the
 * waiting panel and BuyProductID either starts an asynchronous store purchase or fails at once.
 * The store then calls ProcessPurchase or OnPurchaseFailed, which lead to the virtual success
 * hooks or to FinalResultProblem, and each of these ends by hiding the panel.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IapBase :
    MonoBehaviour,
    IStoreListener
{
   
    /// <summary>
    /// Static, so one initialization serves every IapBase in the scene; both fields are set only in
    /// OnInitialized, and both being non-null is what IsInitialized treats as ready.
    /// </summary>
    private static IStoreController iStoreController;
    private static IExtensionProvider iExtensionProvider;

    // // // // // // // // // // //
    //  THIS   GAME'S PRODUCT LIST
    // // // // // // // // // // //

    public const string coins300 = "300_coins";
    public const string coins700 = "700_coins";
    public const string coins2400 = "2400_coins";
    public const string coins3300 = "3300_coins";
    public const string coins9900 = "9900_coins";
    public const string blueBox = "box_blue";
    public const string blackBox = "box_black";
    public const string purpleBox = "box_purple";

    //additional
    public const string redBox = "box_red";
    public const string greenBox = "box_green";

    /// <summary>
    /// Display prices, filled only in OnInitialized and null until the store answers.
    /// </summary>
    public string coins300price;
    public string coins700price;
    public string coins2400price;
    public string coins3300price;
    public string coins9900price;
    public string blueBoxprice;
    public string blackBoxprice;
    public string purpleBoxprice;


    static Action< bool > fx;

    // // // // // // // //
    //  SUCCESS GOES ....
    // // // // // // // //
    protected virtual void SuccessNONConsumable(string pid) {
        Debug.Log("In your derive you must write the processing to actually pay-out for " + pid);
    }
    protected virtual void SuccessCONSUMABLE(string pid) {
        Debug.Log("In your derive you must write the processing to actually give the " + pid);
    }

    /// <summary>
    /// Purchase calls WaitShow, and every outcome this class handles (success, store failure,
    /// lookup failure, exception) ends in a WaitHide call, so overrides can rely on the pairing.
    /// </summary>
    protected virtual void WaitShow() {
        Debug.Log("In your derive you must display an 'iap waiting' panel");
    }
    protected virtual void WaitHide() {
        Debug.Log("In your derive you must hide the 'iap waiting' panel");
    }


    /// <summary>
    /// Common exit for every failure path, which hides the waiting panel so the UI is not left
    /// blocked.
    /// </summary>
    void FinalResultProblem() {
        Debug.Log("IAP    FinalResultProblem in IapBase .......");
        WaitHide();
    }


    // // // // // // // // //
    //  STARTUP INITIALIZE
    // // // // // // // // //

    void Start()
    {
        // Skips initialization when an earlier instance already stored a controller.
        if( iStoreController == null )
             InitializePurchasing();

        // Proceeds only if the static fields are already set, because initialization reports back
        // later through OnInitialized.
        RestorePurchases();
    }

    public void InitializePurchasing()
    {

        // Guards against building and initializing a second time once the store is ready.
        if (IsInitialized())
        {
            Debug.Log("Couldn't initialize purchasing as IsInitialized failed.");
            return; 
        }

        var sgoo = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(sgoo);

        // Every product here is registered as Consumable, boxes included, so successful purchases
        // of them are routed to SuccessCONSUMABLE.
        builder.AddProduct(coins300, ProductType.Consumable);
        builder.AddProduct(coins700, ProductType.Consumable);
        builder.AddProduct(coins2400, ProductType.Consumable);
        builder.AddProduct(coins3300, ProductType.Consumable);
        builder.AddProduct(coins9900, ProductType.Consumable);

        builder.AddProduct(blueBox, ProductType.Consumable);
        builder.AddProduct(blackBox, ProductType.Consumable);
        builder.AddProduct(purpleBox, ProductType.Consumable);
        
        // Initialization is asynchronous; it ends in OnInitialized on success or in
        // OnInitializeFailed, and the static fields stay null until then.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return (iStoreController != null && iExtensionProvider != null);
    }



    void tragicCommsFailuePIDS( string error ) {
        Debug.Log( "productListRequestFailedEvent: " + error );
    }



    // apple ONLY
    public void RestorePurchases()
    {
        // Needs the extension provider, so it only runs after OnInitialized.
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases fail, not initialized. Try later?");
            return;
        }

        // Restoring is only requested on the iPhone and macOS players; on other platforms it
        // returns silently.
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.OSXPlayer)
        {
            return;
        }

        Debug.Log("Since this is an Apple device, restoring purchases explicitly...");

        var apple = iExtensionProvider.GetExtension<IAppleExtensions>();

        // The callback receives a bool telling whether the restore request itself succeeded;
        // restored products come back through ProcessPurchase.
        apple.RestoreTransactions((result) => {
            Debug.Log("RestorePurchases continuing: " + result +
                ". If no further messages, no purchases available to restore.");
        });

        
        
    }

    public void Purchase( string code )
    {
        Debug.Log("IAP    Purchase " + code);
        WaitShow();
        // Any exception from the lookup or InitiatePurchase is caught so that the waiting panel
        // shown above is still hidden.
        try
        {
            BuyProductID(code);
        }
        catch (Exception ee)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + ee);
            FinalResultProblem();
        }
    }

    /// <summary>
    /// Each of the three checks (initialized, product found, available to purchase) fails through
    /// FinalResultProblem; only the full pass starts a purchase.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = iStoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null )
            {
                
                if (product.availableToPurchase)
                {
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    Debug.Log("Purchasing product async, thanks Unity... " + product.definition.id);

                    iStoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: fail, not available for purchase (on this platform?) " + productId );
                    FinalResultProblem();
                }
            }
            else
            {
                Debug.Log("BuyProductID: fail, not found " + productId);
                FinalResultProblem();
            }
        }
        else
        {
            Debug.Log("BuyProductID fail, not initialized " + productId );
            FinalResultProblem();
        }
    }



    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");

        iStoreController = controller;
        iExtensionProvider = extensions;

        // Appends a euro sign to the store's decimal localized price as formatted by the current
        // culture, e.g. 0.99 becomes "0.99€".
        coins300price = iStoreController.products.WithID(IapBase.coins300).metadata.localizedPrice.ToString() + "€";
        coins700price = iStoreController.products.WithID(IapBase.coins700).metadata.localizedPrice.ToString() + "€";
        coins2400price = iStoreController.products.WithID(IapBase.coins2400).metadata.localizedPrice.ToString() + "€";
        coins3300price = iStoreController.products.WithID(IapBase.coins3300).metadata.localizedPrice.ToString() + "€";
        coins9900price = iStoreController.products.WithID(IapBase.coins9900).metadata.localizedPrice.ToString() + "€";

        blueBoxprice = iStoreController.products.WithID(IapBase.blueBox).metadata.localizedPrice.ToString() + "€";
        blackBoxprice = iStoreController.products.WithID(IapBase.blackBox).metadata.localizedPrice.ToString() + "€";
        purpleBoxprice = iStoreController.products.WithID(IapBase.purpleBox).metadata.localizedPrice.ToString() + "€";

    }

    /// <summary>
    /// Only logs; the controller stays null, so later purchases take the not-initialized branch in
    /// BuyProductID.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }



    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        Product product = args.purchasedProduct;
        Debug.Log( "calledback from store to ProcessPurchase! --> " + product.definition.id );

        // The item is granted synchronously inside this callback, before Complete is returned to
        // the store.
        PurchaseSUCCESSFUL( product );

        // Indicates to the IAP system that a processing of the product, 
        // including reward delivery, was successful. 
        // The purchased product will not be passed to this IStoreListener again
        
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// The failure reason is only logged; the UI side just gets the panel hidden.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        string pidd = product.definition.id;
        Debug.Log("FAILED buying ... " + pidd );
        Debug.Log("FAILED buying ... error is "+failureReason);

        FinalResultProblem();
    }


    /// <summary>
    /// Chooses the hook by product type; a product of any other type, such as a subscription, ends
    /// in FinalResultProblem.
    /// </summary>
    private void PurchaseSUCCESSFUL( Product pp ) {
        Debug.Log( "PurchaseSUCCESSFUL ...." );

        // Consumable item purchased, grant and render state -------------------
        if (pp.definition.type == ProductType.Consumable) {
            Debug.Log( "actual PurchaseSUCCESSFUL, consumable, routing " + pp.definition.id );

            SuccessCONSUMABLE( pp.definition.id );
            WaitHide();
            return;
        }

        // "Non Consumables"

        if (pp.definition.type == ProductType.NonConsumable) {
            Debug.Log( "actual PurchaseSUCCESSFUL, NONconsumable, routing " + pp.definition.id );

            SuccessNONConsumable( pp.definition.id );
            WaitHide();
            return;
        }
        Debug.Log( "Disaster?  " + pp.definition.id );

        FinalResultProblem();
    }


}

public static class _extensions
{
    /// <summary>
    /// Takes the type before the id and registers the product with a store-specific id equal to the
    /// generic id, mapped only for the Apple App Store.
    /// </summary>
    public static void Add(this ConfigurationBuilder cb, ProductType t, string code)
    {
        cb.AddProduct(code, t, new IDs { { code, AppleAppStore.Name } });
    }
}
