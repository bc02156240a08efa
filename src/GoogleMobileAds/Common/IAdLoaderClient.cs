namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    using System;

    /// <summary>
    /// AdLoader client interface.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Occurs when AdLoader fails to load an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Occurs when AdLoader loads a CustomNativeTemplate ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // The client that loads ads.
        void LoadAd(AdRequest request);
    }
}
