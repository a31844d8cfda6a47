// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no network; the ads keep their state
// and print what would be shown.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize
    {
        SmartBanner
    }

    public enum AdPosition
    {
        Top,
        Bottom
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
        string adUnitId;
        AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => Console.WriteLine("ad: banner " + adUnitId + " requested");

        public void Show() => Console.WriteLine("ad: banner shown at the " + position);

        public void Hide() => Console.WriteLine("ad: banner hidden");
    }

    public class InterstitialAd
    {
        string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Loading succeeds at once here; in the SDK the ad loads over the network and IsLoaded
            // stays false until that finishes.
            loaded = true;
            Console.WriteLine("ad: interstitial " + adUnitId + " requested");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Console.WriteLine("ad: interstitial " + adUnitId + " shown");
        }
    }
}
