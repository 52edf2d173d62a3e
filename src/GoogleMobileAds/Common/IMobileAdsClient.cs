namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// Defines an interface for the Google Mobile Ads SDK client.
    public interface IMobileAdsClient
    {
        /// Initialize Google Mobile Ads SDK using cross platform keys.
        void Initialize(string appId);

        /// Sets the application wide volume level for all ads [0..1] with 0 as the mute setting and 1
        /// as max volume.
        void SetApplicationVolume(float volume);

        /// Mute the entire application so all ads created load silent when unmuted.
        void SetApplicationMuted(bool muted);

        /// Setting to NO will allow your app to keep playing its sound (i.e. music) when the app moves
        /// into the background and your ad begins to play.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
