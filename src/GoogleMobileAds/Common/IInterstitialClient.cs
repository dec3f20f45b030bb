using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform contract for one interstitial. LoadAd returns nothing, so results arrive through
    /// the events. IsLoaded lets callers check readiness before ShowInterstitial.
    /// </summary>
    public interface IInterstitialClient
    {
        // Ad event fired when an ad has been received.
        event EventHandler<EventArgs> OnAdLoaded;

        // Ad event fired when an interstitial ad has failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Ad event fired when an interstitial ad is opened.
        event EventHandler<EventArgs> OnAdOpening;

        // Ad event fired when an interstitial ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Ad event fired when an interstitial ad is about to cause the application to leave, such as
        // launching an app or a browser.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Binds the client to an ad unit id before any ad is loaded.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);
        
        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();
    }
}
