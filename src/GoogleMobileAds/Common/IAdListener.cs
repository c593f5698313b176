using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // AdListener is an internal interface providing callbacks for an Ad.
    internal interface IAdListener
    {
        // Called when an ad is received.
        void FireAdLoaded();

        // Called when an ad has failed to load.
        void FireAdFailedToLoad(string message);

        // Called when an ad has opened a full screen view.
        void FireAdOpened();

        // Called when an ad is closing a full screen view.
        void FireAdClosing();

        // Called when an ad has closed a full screen view.
        void FireAdClosed();

        // Called when an ad has left the application.
        void FireAdLeftApplication();
    }
}
