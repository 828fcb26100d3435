// Stand-in for the Prime31 Android plugins the game calls (Etcetera, AdMob, Chartboost, in-app billing). The
// ad and billing services are not rebuilt: nothing is served, every call is printed as a device event, and the
// events the plugins would fire are fired where the game waits for them. Billing answers unpaid: a purchase
// fails and a restore restores nothing. A dialog stays on screen until someone answers it.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
    internal static string[] alertButtons;

    public static void showAlert(string title, string message, string positiveButton) => Show(title, message, positiveButton);
    public static void showAlert(string title, string message, string positiveButton, string negativeButton) => Show(title, message, positiveButton, negativeButton);

    static void Show(string title, string message, params string[] buttons)
    {
        alertButtons = buttons;
        Player.Print($"dialog \"{title}\": {message} [{string.Join("|", buttons)}]");
    }

    /// <summary>
    /// Prints the prompt on every call and ignores the launch and hour counts, which the real
    /// plugin waits on before it prompts.
    /// </summary>
    public static void askForReview(int launchesUntilPrompt, int hoursUntilPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
    {
        Player.Print($"review prompt \"{title}\": {message}");
    }

    public static void resetAskForReview() { Player.Print("review prompt reset"); }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    // The person answers the dialog on screen with one of its buttons.
    public static bool AnswerAlert(string button)
    {
        if (EtceteraAndroid.alertButtons == null || Array.IndexOf(EtceteraAndroid.alertButtons, button) < 0) return false;
        EtceteraAndroid.alertButtons = null;
        alertButtonClickedEvent?.Invoke(button);
        return true;
    }
}

public enum AdMobAndroidAd { phone_320x50, tablet_728x90 }
public enum AdMobAdPlacement { bottom_center }

public static class AdMobAndroid
{
    public static void init(string publisherId) { Player.Print("admob init"); }
    public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) { Player.Print($"admob banner create {type} {placement}"); }
    public static void hideBanner(bool hide) { Player.Print(hide ? "admob banner hide" : "admob banner show"); }
    public static void destroyBanner() { Player.Print("admob banner destroy"); }
    /// <summary>
    /// Always false in this stub, so no interstitial ever counts as loaded; the real plugin gives
    /// true once one has arrived.
    /// </summary>
    public static bool isInterstitalReady() => false;
    public static void displayInterstital() { Player.Print("admob interstitial display"); }
    /// <summary>
    /// The failure event fires inside this call, before it returns, so its handlers run
    /// synchronously; the real plugin answers later, once the network request ends.
    /// </summary>
    public static void requestInterstital(string adUnitId)
    {
        Player.Print("admob interstitial request: no fill");
        AdMobAndroidManager.FireInterstitialFailed();
    }
}

public static class AdMobAndroidManager
{
    public static event Action interstitialReceivedAdEvent;
    public static event Action interstitialFailedToReceiveAdEvent;
    internal static void FireInterstitialFailed() => interstitialFailedToReceiveAdEvent?.Invoke();
}

public static class ChartboostAndroid
{
    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInTestMode) { Player.Print("chartboost init"); }
    public static bool hasCachedMoreApps() => false;
    public static bool hasCachedInterstitial(string location) => false;
    public static void showMoreApps() { Player.Print("chartboost more apps show"); }
    public static void showInterstitial(string location) { Player.Print("chartboost interstitial show"); }
    public static void cacheMoreApps()
    {
        Player.Print("chartboost more apps request: none");
        ChartboostAndroidManager.FireMoreAppsFailed();
    }
    public static void cacheInterstitial(string location)
    {
        Player.Print("chartboost interstitial request: none");
        ChartboostAndroidManager.FireInterstitialFailed(location);
    }
}

public static class ChartboostAndroidManager
{
    public static event Action<string> didCacheInterstitialEvent;
    public static event Action didCacheMoreAppsEvent;
    public static event Action<string> didFailToCacheInterstitialEvent;
    public static event Action didFailToCacheMoreAppsEvent;
    internal static void FireMoreAppsFailed() => didFailToCacheMoreAppsEvent?.Invoke();
    internal static void FireInterstitialFailed(string location) => didFailToCacheInterstitialEvent?.Invoke(location);
}

public static class IABAndroid
{
    // Whether the device's store supports billing; the stand-in's store does unless a test says otherwise.
    public static bool billingSupported = true;

    public static void init(string publicKey)
    {
        Player.Print("billing init");
        IABAndroidManager.FireBillingSupported(billingSupported);
    }

    /// <summary>
    /// No store screen opens and the failure event fires at once, whereas the real plugin starts
    /// the store's purchase flow and reports the outcome later.
    /// </summary>
    public static void purchaseProduct(string productId)
    {
        Player.Print($"billing purchase {productId}: failed");
        IABAndroidManager.FirePurchaseFailed(productId);
    }

    public static void restoreTransactions()
    {
        Player.Print("billing restore: nothing to restore");
        IABAndroidManager.FireTransactionsRestored();
    }
}

public static class IABAndroidManager
{
    public static event Action<bool> billingSupportedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<string> purchaseCancelledEvent;
    public static event Action<string> purchaseRefundedEvent;
    public static event Action transactionsRestoredEvent;
    internal static void FireBillingSupported(bool supported) => billingSupportedEvent?.Invoke(supported);
    internal static void FirePurchaseFailed(string productId) => purchaseFailedEvent?.Invoke(productId);
    internal static void FireTransactionsRestored() => transactionsRestoredEvent?.Invoke();

    // For a test's own call only: the store reports a completed purchase.
    public static void FirePurchaseSucceeded(string productId) => purchaseSucceededEvent?.Invoke(productId);
}
