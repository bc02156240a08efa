/*
 * Wraps the Google Mobile Ads banner and interstitial behind a static Instance that Awake sets.
 * loadADS requests an interstitial, which is skipped when one is already loaded, and then replaces
 * any banner with a new smart banner at the top. ShowVideo shows the interstitial only once it has
 * loaded, and HideBanner and OnDestroy tear the ads down.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{

    public string BannerId, InterstitialId;
    InterstitialAd interstitial;
    /// <summary>
    /// Static, so every AdManager shares one banner and ShowBanner on any of them replaces it.
    /// </summary>
    private static BannerView bannerView;

    public static AdManager Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    public void ShowVideo()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.Destroy();
        }
        // Create a smart banner at the top of the screen.
        bannerView = new BannerView(BannerId, AdSize.SmartBanner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.Destroy();
            // Nulling it lets later ShowBanner or HideBanner calls skip a view that is already
            // destroyed.
            bannerView = null;
        }
    }
    private void RequestInterstitial()
    {

        // Keeps a loaded interstitial instead of discarding it for a new request.
        if (interstitial != null && interstitial.IsLoaded()) return;

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(InterstitialId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }



    private void OnDestroy()
    {
        HideBanner();
        if (interstitial != null)
            interstitial.Destroy();
    }

    public void loadADS()
    {
        RequestInterstitial();
        ShowBanner();
    }
}
