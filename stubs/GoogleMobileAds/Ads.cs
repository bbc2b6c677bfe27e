// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no network; an ad loads at
// once, showing one prints it, and an interstitial is closed at once.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Bottom
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class InterstitialAd
	{
		readonly string adUnitId;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdClosed;

		/// <summary>
		/// Never raised: loading here never fails.
		/// </summary>
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad { add { } remove { } }

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("ads: interstitial " + adUnitId + " loaded");
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show()
		{
			Console.WriteLine("ads: interstitial " + adUnitId + " shown");
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView
	{
		readonly string adUnitId;

		public event EventHandler<EventArgs> AdLoaded;

		/// <summary>
		/// Never raised: loading here never fails.
		/// </summary>
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad { add { } remove { } }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("ads: banner " + adUnitId + " loaded");
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show()
		{
			Console.WriteLine("ads: banner " + adUnitId + " shown");
		}

		public void Destroy()
		{
			Console.WriteLine("ads: banner " + adUnitId + " destroyed");
		}
	}
}
