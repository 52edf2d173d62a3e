namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System.Collections.Generic;

    /// Interface to interact with native custom format ads.
    public interface ICustomNativeTemplateClient
    {
        /// Returns the ID of the CustomNativeTemplate format.
        string GetTemplateId();

        /// Returns the image bytes for the specified key.
        byte[] GetImageByteArray(string key);

        /// Returns a list of all possible asset names.
        List<string> GetAvailableAssetNames();

        /// Returns the text asset specified by the given key.
        string GetText(string key);

        /// Performs a click with the specified asset name.
        void PerformClick(string assetName);

        /// Records an impression.
        void RecordImpression();
    }
}
