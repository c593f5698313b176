namespace GoogleMobileAds.Common
{
    // This is an internal interface for the non-platform specific code that is used to wrap a native
    // BannerView to be used with Unity. It's not intended for public use.
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates a banner view using the provided ad unit id, position and size.
        void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize,
                GoogleMobileAds.Api.AdPosition position);

        // Loads an ad request.
        void LoadAd(GoogleMobileAds.Api.AdRequest request);

        // Shows the banner view.
        void ShowBannerView();

        // Hides the banner view.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
