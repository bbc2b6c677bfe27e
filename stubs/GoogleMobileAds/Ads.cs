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

	/// <summary>
	/// What both kinds of ad share: loading, which here succeeds at once, destroying and printing.
	/// </summary>
	public abstract class AdView
	{
		readonly string kind;
		readonly string adUnitId;

		public event EventHandler<EventArgs> AdLoaded;

		/// <summary>
		/// Never raised: loading here never fails.
		/// </summary>
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad { add { } remove { } }

		protected AdView(string kind, string adUnitId)
		{
			this.kind = kind;
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Print("loaded");
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			Print("destroyed");
		}

		protected void Print(string what)
		{
			Console.WriteLine("ads: " + kind + " " + adUnitId + " " + what);
		}
	}

	public class InterstitialAd : AdView
	{
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) : base("interstitial", adUnitId)
		{
		}

		public void Show()
		{
			Print("shown");
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView : AdView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner", adUnitId)
		{
		}

		public void Show()
		{
			Print("shown");
		}
	}
}
