// Stand-in for the mobile ads SDK's Api classes: there is no ad network. An ad is loaded once LoadAd got
// a request; showing one writes a line.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> TestDevices { get; } = new List<string>();

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId)
			{
				request.TestDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() => request;
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdPosition position;
		bool loaded;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request) => loaded = true;

		public void Show()
		{
			if (loaded)
				Console.WriteLine("Banner " + adUnitId + " shown at " + position);
		}

		public void Hide() => Console.WriteLine("Banner " + adUnitId + " hidden");
	}

	/// <summary>
	/// Show on a loaded ad raises OnAdOpening, then OnAdClosed (the ad is dismissed at once), and leaves it
	/// unloaded until the next LoadAd.
	/// </summary>
	public class InterstitialAd
	{
		readonly string adUnitId;

		/// <summary>
		/// The request of the ad that is loaded, null when none is.
		/// </summary>
		public AdRequest Request { get; private set; }

		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

		public void LoadAd(AdRequest request) => Request = request;

		public bool IsLoaded() => Request != null;

		public void Show()
		{
			if (Request == null)
				return;
			Request = null;
			Console.WriteLine("Interstitial " + adUnitId + " shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}
}
