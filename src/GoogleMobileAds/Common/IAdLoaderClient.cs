namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    /// Listener for getting AdLoader events.
    public interface IAdLoaderClient
    {
        /// Raised when Ad fails to load
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// Raised when a native custom template ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// Creates and sends an ad request with the specified AdRequest params to test the adloader ads.
        void LoadAd(AdRequest request);
    }
}
