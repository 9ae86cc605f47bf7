/*
 * Stand-in for the ads and billing SDK (VoodooSauce, with namespace main), not the SDK: no ad is
 * shown, and the store answers every purchase and restore as unpaid, through the registered
 * delegate, with the reason. Premium is kept in PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace main
{
    public interface IPurchaseDelegate
    {
        void OnInitializeSuccess();
        void OnInitializeFailure(InitializationFailureReason reason);
        void OnPurchaseComplete(string productId);
        void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
    }

    public class AssetModel { }
}

public static class VoodooSauce
{
    static main.IPurchaseDelegate purchaseDelegate;

    /// <summary>The store's answer to a product: unpaid. Only a test gives another answer.</summary>
    public static Func<string, bool> storeAnswersPaid = productId => false;

    public static void RegisterPurchaseDelegate(main.IPurchaseDelegate d)
    {
        purchaseDelegate = d;
        d.OnInitializeSuccess();
    }

    public static void Purchase(string productId)
    {
        if (storeAnswersPaid(productId)) purchaseDelegate.OnPurchaseComplete(productId);
        else purchaseDelegate.OnPurchaseFailure(productId, PurchaseFailureReason.PurchasingUnavailable);
    }

    public static void RestorePurchases() { Purchase("com.evtator.colorroad.remove_ads"); }

    public static bool IsPremium() { return PlayerPrefs.GetInt("VS_PREMIUM", 0) == 1; }
    public static void EnablePremium() { PlayerPrefs.SetInt("VS_PREMIUM", 1); }
    public static string GetPlayerCohort() { return ""; }
    public static void OnGameStarted() { }
    public static void ShowBanner() { }
    public static void HideBanner() { }
    public static void ShowInterstitial() { }
    public static void HideCrossPromo() { }
    public static void ShowCrossPromo(Action<main.AssetModel> onSuccess, Action onFailure) { onFailure(); }
}
