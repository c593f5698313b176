using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // IInAppPurchaseListener provides callbacks for in-app purchases.
    internal interface IInAppPurchaseListener
    {
        // Called when an in-app purchase has finished.
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        // Returns whether the in-app purchase is valid or not.
        bool FireIsValidPurchase(string sku);
    }
}
