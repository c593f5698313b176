// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): BannerView, InterstitialAd, AdRequest
// and AdSize, working through the plug-in's client interfaces with LocalAdClient. Not the plug-in's
// code.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        /// <summary>
        /// In this stub the banner size carries no dimensions, unlike the plug-in, where Banner is
        /// 320 by 50.
        /// </summary>
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private readonly IGoogleMobileAdsBannerClient client = new LocalAdClient("banner");

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);
        public void Show() => client.ShowBannerView();
        public void Hide() => client.HideBannerView();
        public void Destroy() => client.DestroyBannerView();
    }

    public class InterstitialAd
    {
        private readonly IGoogleMobileAdsInterstitialClient client = new LocalAdClient("interstitial");

        public InterstitialAd(string adUnitId)
        {
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);
        public bool IsLoaded() => client.IsLoaded();
        public void Show() => client.ShowInterstitial();
        public void Destroy() => client.DestroyInterstitial();
    }
}
