// Stand-in for the mobile ads plug-in's native client (GoogleMobileAds.Common): no network; a request
// loads a blank ad at once; showing, hiding and destroying are printed and kept in state. Not the
// plug-in's code.
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public class LocalAdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        // The newest of each kind, for the host to read back.
        public static LocalAdClient lastBanner;
        public static LocalAdClient lastInterstitial;

        public readonly string kind;
        public string state = "created";
        public bool loaded;
        public int shows;

        public LocalAdClient(string kind)
        {
            this.kind = kind;
        }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            lastBanner = this;
        }

        public void CreateInterstitialAd(string adUnitId)
        {
            lastInterstitial = this;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void ShowBannerView() => Set("shown");
        public void HideBannerView() => Set("hidden");
        public void DestroyBannerView() => Set("destroyed");
        public void ShowInterstitial() => Set("shown");
        public void DestroyInterstitial() => Set("destroyed");

        void IGoogleMobileAdsInterstitialClient.SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey)
        {
        }

        private void Set(string to)
        {
            state = to;
            if (to == "shown") shows++;
            Console.WriteLine(kind + " ad " + to);
        }
    }
}
