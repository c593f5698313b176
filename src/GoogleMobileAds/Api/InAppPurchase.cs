using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // Represents the result of attempting an in-app purchase.
    public interface IInAppPurchaseResult
    {
        // Finishes the purchase, delegating to the native <code>finishPurchase</code> method on the
        // native SDK.
        void FinishPurchase();

        // Gets the SKU of the product corresponding to this purchase.
        string ProductId { get; }
    }

    // Handles in-app purchases from the native AdMob SDK.
    public interface IInAppPurchaseHandler
    {
        // Callback invoked when an in-app purchase has finished.
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        // Returns whether the in-app purchase is valid or not.
        bool IsValidPurchase(string sku);

        // Gets the Base64-encoded RSA public key from Google Play Developer Console for the purpose
        // of verifying the signature for in-app purchases. Return the Android License Key from the
        // In-App Purchasing section of the Google Play Developer Console for your application.
        string AndroidPublicKey { get; }
    }
}
