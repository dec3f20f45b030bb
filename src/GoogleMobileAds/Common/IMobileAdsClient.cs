namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform entry point that initializes the SDK with the app id.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initialize the Google Mobile Ads SDK.
        void Initialize(string appId);
    }
}
