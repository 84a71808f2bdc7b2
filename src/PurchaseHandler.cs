/*
 * Sells spin packs through Unity IAP. The first instance to start registers every id in productIds
 * as a consumable and starts the store with itself as listener. OnInitialized keeps the
 * controller, and until then Purchase only logs. ProcessPurchase adds the pack's spins to the
 * AvailableFreeSpins pref, has an open SpinWheel recheck, and completes the purchase. productIds
 * and spins must be filled before Start.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseHandler : MonoBehaviour, IStoreListener
{
    public static PurchaseHandler instance;
    // The wheel's consumable products, and the spins each one gives.
    public string[] productIds;
    public int[] spins;
    IStoreController controller;

    void Start()
    {
        // Lives on the NewIAPScript object, which keeps the first instance across scenes.
        if (instance != null)
        {
            return;
        }
        instance = this;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in productIds)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void Purchase(string item)
    {
        if (controller == null)
        {
            Debug.Log("Store not initialized");
            return;
        }
        controller.InitiatePurchase(item);
    }

    public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
    {
        controller = storeController;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Bought spins are banked and bypass the wheel's hour.
        int index = System.Array.IndexOf(productIds, e.purchasedProduct.definition.id);
        // The pack is matched by its position in productIds: a spins_12 purchase is index 1, so it
        // adds spins[1], which is 12.
        PlayerPrefs.SetInt("AvailableFreeSpins", PlayerPrefs.GetInt("AvailableFreeSpins") + spins[index]);
        SpinWheel wheel = FindObjectOfType<SpinWheel>();
        if (wheel != null)
        {
            wheel.dayCheck();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
