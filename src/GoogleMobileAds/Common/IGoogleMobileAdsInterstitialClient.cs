namespace GoogleMobileAds.Common
{
    // This is an internal interface for the non-platform specific code that is used to wrap a native
    // InterstitialAd to be used with Unity. It's not intended for public use.
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an interstitial ad with the given ad unit id.
        void CreateInterstitialAd(string adUnitId);

        // Loads an ad request.
        void LoadAd(GoogleMobileAds.Api.AdRequest request);

        // Returns whether or not the interstitial ad has loaded.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial.
        void DestroyInterstitial();

        // Sets the in-app purchase params.
        void SetInAppPurchaseParams(GoogleMobileAds.Common.IInAppPurchaseListener listener,
                string androidPublicKey);
    }
}
