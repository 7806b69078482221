using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the tool pack, a consumable, through the store. Every result goes out through OnBuyResult;
/// a paid one is also reported to analytics.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static event Action<bool> OnBuyResult;

    private static string kProductIDConsumable = "tool_pack";
    private IStoreController storeController;

    void Start()
    {
        UnityPurchasing.Initialize(this);
    }

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
    }

    public void BuyConsumable()
    {
        storeController.InitiatePurchase(kProductIDConsumable);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (OnBuyResult != null)
        {
            OnBuyResult(true);
        }
        Managers.mDataAnalysisManager.PurchaseCount();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.id + " failed: " + reason);
        if (OnBuyResult != null)
        {
            OnBuyResult(false);
        }
    }
}
