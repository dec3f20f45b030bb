using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform contract for custom native template ads. LoadAd returns nothing, so results arrive
    /// only through the two events.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when a custom native template ad is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Raised when an ad fails to load into the ad loader.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Calls load an ad on the ad loader.
        void LoadAd(AdRequest request);
    }
}
