/*
 * Sells and applies in-app purchases through Unity Purchasing: twelve products are registered,
 * players buy them through the Buy_ methods, and the store's callbacks apply each reward to
 * sibling components. Awake loads the per-map purchase flags from PlayerPrefs. Start begins an
 * asynchronous store setup, and OnInitialized stores the store controller and extension provider
 * in static fields. Until that callback arrives, IsInitialized is false and buy requests only
 * report an error. Each successful purchase comes back through ProcessPurchase, which changes game
 * state, saves it, and always writes the map flags back under the "maps" key.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MyIAPManager : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


    /// <summary>
    /// One flag per paid map: 1 means bought. Indexes 0–7 match mapPurchase_product through
    /// mapPurchase7_product, and index 8 is the special map, so the array needs at least nine
    /// entries.
    /// </summary>
    public int[] purchasedMaps = new int[9];


    /// <summary>
    /// Sibling components are looked up in Awake and used by the purchase callbacks, so they must
    /// sit on the same GameObject as this manager.
    /// </summary>
    MapUnlockSystem mapUnlockSystem;
    GUI gui;
    ADS_Manager adsManager;
    SavingScript savingScript;
    Octopus octopus;
    StatsManager statsManager;
    ResearchGUI researchGUI;

    //Map Purchase

    private static string mapPurchase_product = "MapPurchase";
    /// <summary>
    /// Generic product ids, used as the keys passed to AddProduct, BuyProductID and the comparisons
    /// in ProcessPurchase. The unnumbered mapPurchase_product is map index 0, and each numbered one
    /// N is index N.
    /// </summary>
    private static string mapPurchase1_product = "MapPurchase1";
    private static string mapPurchase2_product = "MapPurchase2";
    private static string mapPurchase3_product = "MapPurchase3";
    private static string mapPurchase4_product = "MapPurchase4";
    private static string mapPurchase5_product = "MapPurchase5";
    private static string mapPurchase6_product = "MapPurchase6";
    private static string mapPurchase7_product = "MapPurchase7";

    //Out of Money Triggered
    private static string bonusWithoutReset_product = "Bonus_Without_Reset";

    //Remove Banner
    private static string removeBanner_product = "RemoveBanner";

    //Special map
    private static string specialMap_product = "SpecialMapPurchase";

    //Research points
    private static string resPoints_product = "resPointsPurchase";

    //Apple App Store

    private static string mapPurchase_product_Apple = "mappurchase";
    private static string mapPurchase1_product_Apple = "mappurchase1";
    private static string mapPurchase2_product_Apple = "mappurchase2";
    private static string mapPurchase3_product_Apple = "mappurchase3";
    private static string mapPurchase4_product_Apple = "mappurchase4";
    private static string mapPurchase5_product_Apple = "mappurchase5";
    private static string mapPurchase6_product_Apple = "mappurchase6";
    private static string mapPurchase7_product_Apple = "mappurchase7";
    private static string bonusWithoutReset_product_Apple = "bonuswithoutreset";
    private static string removeBanner_product_Apple = "removebanner";
    private static string specialMap_product_Apple = "specialmappurchase";
    private static string resPoints_product_Apple = "purchaserespoints";

    //Google Play

    private static string mapPurchase_product_GooglePlay = "mappurchase";
    /// <summary>
    /// Store-specific ids are paired with the generic ids in InitializePurchasing, each under its
    /// own store name. The Apple and Google strings are identical here, but each store still needs
    /// its own entry.
    /// </summary>
    private static string mapPurchase1_product_GooglePlay = "mappurchase1";
    private static string mapPurchase2_product_GooglePlay = "mappurchase2";
    private static string mapPurchase3_product_GooglePlay = "mappurchase3";
    private static string mapPurchase4_product_GooglePlay = "mappurchase4";
    private static string mapPurchase5_product_GooglePlay = "mappurchase5";
    private static string mapPurchase6_product_GooglePlay = "mappurchase6";
    private static string mapPurchase7_product_GooglePlay = "mappurchase7";
    private static string bonusWithoutReset_product_GooglePlay = "bonuswithoutreset";
    private static string removeBanner_product_GooglePlay = "removebanner";
    private static string specialMap_product_GooglePlay = "specialmappurchase";
    private static string resPoints_product_GooglePlay = "purchaserespoints";

    /// <summary>
    /// Holds the map index of the most recent Buy_MapPurchase call and stays -1 before any such
    /// call.
    /// </summary>
    int myMapNumber = -1;

    private void Awake()
    {
        mapUnlockSystem = GetComponent<MapUnlockSystem>();
        gui = GetComponent<GUI>();
        adsManager = GetComponent<ADS_Manager>();
        savingScript = GetComponent<SavingScript>();
        octopus = GetComponent<Octopus>();
        statsManager = GetComponent<StatsManager>();
        researchGUI = GetComponent<ResearchGUI>();

        // A missing or unreadable save comes back null and is caught by the check below. An array
        // longer than nine entries is kept as loaded.
        purchasedMaps = Serializer.LoadfromPlayerPrefs<int[]>("maps");

        // Replacing a short array prevents the index writes in ProcessPurchase, which go up to 8,
        // from going out of range.
        if(purchasedMaps == null || purchasedMaps.Length < 9)
        {
            Debug.Log("purchased maps load error");
            purchasedMaps = new int[9];
        }
    }

    // Use this for initialization
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Registers every product on a configuration builder and hands it to
    /// UnityPurchasing.Initialize, which reports back later through OnInitialized or
    /// OnInitializeFailed. It returns at once if both static store references are already set, so
    /// calling it again is harmless.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Map, banner-removal and special-map products are NonConsumable, so the store treats them
        // as owned for good and they can be restored. The bonus and research-point products below
        // are Consumable and can be bought again and again.
        builder.AddProduct(mapPurchase_product, ProductType.NonConsumable, new IDs
            {
                { mapPurchase_product_Apple, AppleAppStore.Name },
                { mapPurchase_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(mapPurchase1_product, ProductType.NonConsumable, new IDs
            {
                { mapPurchase1_product_Apple, AppleAppStore.Name },
                { mapPurchase1_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(mapPurchase2_product, ProductType.NonConsumable, new IDs
            {
                { mapPurchase2_product_Apple, AppleAppStore.Name },
                { mapPurchase2_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(mapPurchase3_product, ProductType.NonConsumable, new IDs
            {
                { mapPurchase3_product_Apple, AppleAppStore.Name },
                { mapPurchase3_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(mapPurchase4_product, ProductType.NonConsumable, new IDs
            {
                { mapPurchase4_product_Apple, AppleAppStore.Name },
                { mapPurchase4_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(mapPurchase5_product, ProductType.NonConsumable, new IDs
            {
                { mapPurchase5_product_Apple, AppleAppStore.Name },
                { mapPurchase5_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(mapPurchase6_product, ProductType.NonConsumable, new IDs
            {
                { mapPurchase6_product_Apple, AppleAppStore.Name },
                { mapPurchase6_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(mapPurchase7_product, ProductType.NonConsumable, new IDs
            {
                { mapPurchase7_product_Apple, AppleAppStore.Name },
                { mapPurchase7_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(bonusWithoutReset_product, ProductType.Consumable, new IDs
            {
                { bonusWithoutReset_product_Apple, AppleAppStore.Name },
                { bonusWithoutReset_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(removeBanner_product, ProductType.NonConsumable, new IDs
            {
                { removeBanner_product_Apple, AppleAppStore.Name },
                { removeBanner_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(specialMap_product, ProductType.NonConsumable, new IDs
            {
                { specialMap_product_Apple, AppleAppStore.Name },
                { specialMap_product_GooglePlay, GooglePlay.Name },
            });

        builder.AddProduct(resPoints_product, ProductType.Consumable, new IDs
            {
                { resPoints_product_Apple, AppleAppStore.Name },
                { resPoints_product_GooglePlay, GooglePlay.Name },
            });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

        // This runs right after Initialize is called, before either store callback has fired, so
        // the unlocked areas are refreshed from saved data only. Purchases restored later are
        // applied in ProcessPurchase.
        mapUnlockSystem.CheckUnlockedAreas();

    }



    /// <summary>
    /// Both references are assigned together in OnInitialized, so checking both guards against a
    /// partly set state.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    #region BuyProduct

    /// <summary>
    /// Starts the purchase for map indexes 0–7. Any other value matches no case, so nothing is
    /// bought, though myMapNumber still records it. The special map (index 8) is bought through
    /// Buy_SpecialMap instead.
    /// </summary>
    public void Buy_MapPurchase(int mapNumber)
    {
        myMapNumber = mapNumber;

        switch (myMapNumber)
        {
            case 0:
                BuyProductID(mapPurchase_product);
                break;
            case 1:
                BuyProductID(mapPurchase1_product);
                break;
            case 2:
                BuyProductID(mapPurchase2_product);
                break;
            case 3:
                BuyProductID(mapPurchase3_product);
                break;
            case 4:
                BuyProductID(mapPurchase4_product);
                break;
            case 5:
                BuyProductID(mapPurchase5_product);
                break;
            case 6:
                BuyProductID(mapPurchase6_product);
                break;
            case 7:
                BuyProductID(mapPurchase7_product);
                break;
        }
    }

    public void Buy_BonusWithoutReset()
    {
        BuyProductID(bonusWithoutReset_product);
    }

    public void Buy_RemoveBanner()
    {
        BuyProductID(removeBanner_product);
    }

    public void Buy_SpecialMap()
    {
        BuyProductID(specialMap_product);
    }

    public void Buy_ResearchPoints()
    {
        BuyProductID(resPoints_product);
    }

    /// <summary>
    /// Every failure path logs the reason and also shows it on screen through a gui.ShowMessage
    /// coroutine. A successful call only starts the purchase; the result arrives later in
    /// ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                // WithID returns null for an id that was not registered, and availableToPurchase
                // is false when the store did not supply the product. Both cases fall to the else
                // branch.
                Product product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    StartCoroutine(gui.ShowMessage("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase"));
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                StartCoroutine(gui.ShowMessage("BuyProductID FAIL. Not initialized."));
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            StartCoroutine(gui.ShowMessage("BuyProductID: FAIL. Exception during purchase. " + e));
        }
    }

    #endregion


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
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

        // Restoring runs only when the PlayerPrefs key "prestidge_load" holds 1. The default of 0
        // means a missing key skips the restore.
        if (PlayerPrefs.GetInt("prestidge_load", 0) == 1)
        {
            RestorePurchases();
        }
    }


    /// <summary>
    /// Only logs the error, so IsInitialized stays false and every later buy request reports "Not
    /// initialized" unless InitializePurchasing is called again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Called by the store for new purchases and for restored ones, matching on the generic id
    /// (definition.id), not the store-specific id. Each map branch sets the same index in both
    /// mapUnlockSystem.unlockedAreas and purchasedMaps, closes the unlock panel, refreshes the
    /// areas, then saves the map system before all game data.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A non-consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, mapPurchase_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            mapUnlockSystem.unlockedAreas[0] = 1;
            purchasedMaps[0] = 1;
            mapUnlockSystem.ExitUnlockAreaPanel();
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.Save();

            savingScript.SaveAllData();
        }
        else
        if (String.Equals(args.purchasedProduct.definition.id, mapPurchase1_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            mapUnlockSystem.unlockedAreas[1]  = 1;
            purchasedMaps[1] = 1;
            mapUnlockSystem.ExitUnlockAreaPanel();
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.Save();

            savingScript.SaveAllData();
        }
        else
        if (String.Equals(args.purchasedProduct.definition.id, mapPurchase2_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            mapUnlockSystem.unlockedAreas[2] = 1;
            purchasedMaps[2] = 1;
            mapUnlockSystem.ExitUnlockAreaPanel();
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.Save();

            savingScript.SaveAllData();
        }
        else
        if (String.Equals(args.purchasedProduct.definition.id, mapPurchase3_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            mapUnlockSystem.unlockedAreas[3] = 1;
            purchasedMaps[3] = 1;
            mapUnlockSystem.ExitUnlockAreaPanel();
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.Save();

            savingScript.SaveAllData();
        }

        else
        if (String.Equals(args.purchasedProduct.definition.id, mapPurchase4_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            mapUnlockSystem.unlockedAreas[4] = 1;
            purchasedMaps[4] = 1;
            mapUnlockSystem.ExitUnlockAreaPanel();
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.Save();

            savingScript.SaveAllData();
        }
        else
        if (String.Equals(args.purchasedProduct.definition.id, mapPurchase5_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            mapUnlockSystem.unlockedAreas[5] = 1;
            purchasedMaps[5] = 1;
            mapUnlockSystem.ExitUnlockAreaPanel();
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.Save();

            savingScript.SaveAllData();
        }

        else
        if (String.Equals(args.purchasedProduct.definition.id, mapPurchase6_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            mapUnlockSystem.unlockedAreas[6] = 1;
            purchasedMaps[6] = 1;
            mapUnlockSystem.ExitUnlockAreaPanel();
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.Save();

            savingScript.SaveAllData();
        }
        else
        if (String.Equals(args.purchasedProduct.definition.id, mapPurchase7_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            mapUnlockSystem.unlockedAreas[7] = 1;
            purchasedMaps[7] = 1;
            mapUnlockSystem.ExitUnlockAreaPanel();
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.Save();

            savingScript.SaveAllData();
        }


        // A consumable product has been purchased by this user.
        else
        if (String.Equals(args.purchasedProduct.definition.id, bonusWithoutReset_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Clears the octopus's pending offer and increments GameData.data.offersInt once per
            // purchase. Because the product is consumable, each repeat purchase adds one more.
            octopus.haveNewOffer = false;
            GameData.data.offersInt++;

            savingScript.SaveAllData();
        }
        else
        if (String.Equals(args.purchasedProduct.definition.id, removeBanner_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Stores the no-banner choice in GameData before hiding the banner, so the SaveAllData
            // call below keeps the banner off in later sessions.
            GameData.data.bannerShow = false;
            adsManager.HideBottomBanner();

            savingScript.SaveAllData();
        }

        else
        if (String.Equals(args.purchasedProduct.definition.id, specialMap_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Unlike the other map branches, the special map hides its own panel through an
            // animator trigger instead of ExitUnlockAreaPanel. It also refreshes the unlocked
            // areas before hiding.
            mapUnlockSystem.unlockedAreas[8] = 1;
            purchasedMaps[8] = 1;
            mapUnlockSystem.CheckUnlockedAreas();
            mapUnlockSystem.specialMPanelAnim.SetTrigger("Hide");
            mapUnlockSystem.Save();

            savingScript.SaveAllData();

        }
        else
        if (String.Equals(args.purchasedProduct.definition.id, resPoints_product, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // The amount granted is whatever researchGUI.resPointsIAP holds when the purchase is
            // processed. For example, with 100 there and 20 points already owned, the player ends
            // up with 120.
            statsManager.researchPoints += researchGUI.resPointsIAP;

            gui.UpdateTexts("ResearchText");

            savingScript.SaveAllData();

        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Runs after every branch, including the unrecognised-product one, so the map flags are
        // written to PlayerPrefs on each callback whether or not they changed.
        Serializer.SavetoPlayerPrefs("maps", purchasedMaps);

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Logs the store-specific id, unlike the success logs, which use the generic id. No message is
    /// shown to the player and no game state changes.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
