// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), as far as AdsManager calls it: banners
// that show and hide, an interstitial that loads and shows, a rewarded ad that plays to its end at
// once and rewards. It prints what it does and reaches no ad server.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>Carried by CustomNativeEventArgs; no native ads are served here.</summary>
    public class CustomNativeTemplateAd
    {
    }

    public class BannerView
    {
        readonly string adUnitId;
        public BannerView(string adUnitId) { this.adUnitId = adUnitId; }
        public void Show() => Console.WriteLine("[ads] banner " + adUnitId + " shown");
        public void Hide() => Console.WriteLine("[ads] banner " + adUnitId + " hidden");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd() => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine("[ads] interstitial " + adUnitId + " shown");
        }
    }

    public class RewardedAd
    {
        readonly string adUnitId;
        public event EventHandler<Reward> OnUserEarnedReward;
        public RewardedAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void Show()
        {
            Console.WriteLine("[ads] rewarded video " + adUnitId + " shown");
            OnUserEarnedReward?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}
