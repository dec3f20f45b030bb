using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform contract for a native express ad view, shaped like the banner client. It is created
    /// at an AdPosition anchor or at x, y, then loaded, shown, hidden or destroyed. LoadAd returns
    /// nothing, so load success and failure are reported only through the events.
    /// </summary>
    public interface INativeExpressAdClient
    {
        // Ad event fired when an ad has been received.
        event EventHandler<EventArgs> OnAdLoaded;

        // Ad event fired when an ad has failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Ad event fired when an ad is opened.
        event EventHandler<EventArgs> OnAdOpening;

        // Ad event fired when an ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Ad event fired when the ad is about to cause the application to leave, such as launching an
        // app or a browser.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a NativeExpressAdView.
        void CreateNativeExpressAdView(string adUnitId,
                AdSize adSize,
                AdPosition position);
        
        // Creates a NativeExpressAdView at the specified position.
        void CreateNativeExpressAdView(string adUnitId,
                AdSize adSize,
                int x,
                int y);

        // Loads an ad request.
        void LoadAd(AdRequest request);

        // Shows the NativeExpressAdView.
        void ShowNativeExpressAdView();

        // Hides the NativeExpressAdView.
        void HideNativeExpressAdView();

        // Destroys the NativeExpressAdView.
        void DestroyNativeExpressAdView();
    }
}
