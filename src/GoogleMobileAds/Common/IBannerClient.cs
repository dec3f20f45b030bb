using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform contract for one banner view. It is created by either CreateBannerView overload,
    /// then loaded, shown, hidden or destroyed. Load results come through the events.
    /// </summary>
    public interface IBannerClient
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

        /// <summary>
        /// Places the banner at a fixed screen anchor.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Places the banner at explicit x, y instead of an anchor.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
