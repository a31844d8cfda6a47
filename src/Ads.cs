/*
 * Keeps one ad manager alive across scene loads for Google Mobile Ads banners and interstitials
 * and Unity Ads videos. Start picks the ad IDs, builds a bottom banner that starts hidden, and
 * initializes Unity Ads. Other scripts then reach it through the static Inst to toggle the banner,
 * load and later show an interstitial, or play a Unity Ads video when one is ready.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
    private bool testMode = false;
    private string gameId;
    private string admobAdsId;
    private string admobBannerAdsId;

    private InterstitialAd interstial;
    private BannerView bannerView;

    public static Ads Inst;

    private string androidGameId = "YOUR_UNITY_GAME_ID";
	private string iosGameId = string.Empty;

    private string androidAdmobId = "YOUR_ADMOB_INTERSTITIAL_ID";
    private string iosAdmobId = string.Empty;

    private string androidBannerAds = "YOUR_ADMOB_BANNER_ID";
    private string iosBannerAds = string.Empty;

    /// <summary>
    /// The first instance becomes Inst and survives scene changes; any later copy destroys itself,
    /// so only one banner and one SDK setup exist.
    /// </summary>
    void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (Inst != this)
        {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        gameId = androidGameId;
        admobAdsId = androidAdmobId;
        admobBannerAdsId = androidBannerAds;


        // The banner has to exist before HideBanner or ShowBanner run, since both call bannerView
        // directly.
        RequestBanner(false);
        HideBanner();

        InitUnityAds();
    }

    private void InitUnityAds()
    {
        // At most one branch acts, checked in order: an empty ID or an unsupported platform only
        // logs, and an existing initialization is left alone.
        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
        }
        else
        {
            Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.",
                                    gameId,
                                    testMode ? "enabled" : "disabled"));
            Advertisement.Initialize(gameId, testMode);
        }
    }


    void RequestBanner(bool isTop)
    {
        if (isTop)
        {
            bannerView = new BannerView(admobBannerAdsId, AdSize.SmartBanner, AdPosition.Top);
        }
        else
        {
            bannerView = new BannerView(admobBannerAdsId, AdSize.SmartBanner, AdPosition.Bottom);
        }

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void RequestInterstitial()
    {
        // A new ad object is built on every call, so each interstitial has to be requested again
        // before it can be shown.
        interstial = new InterstitialAd(admobAdsId);

        AdRequest request = new AdRequest.Builder().Build();
        interstial.LoadAd(request);

    }

    public void ShowInterstitial()
    {
        if (interstial.IsLoaded())
        {
            interstial.Show();
        }
    }

    public bool UnityAdsAvailable()
    {
        return Advertisement.IsReady();
    }

    public void ShowUnityAds()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            // When no video is ready, initialization is retried so a later call may succeed.
            Debug.Log("Ads not ready for default placement");

            InitUnityAds();
        }
    }


}
