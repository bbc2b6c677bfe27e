/*
 * Manages one interstitial and one bottom banner via the Google Mobile Ads SDK through a lazily
 * created shared instance. Closing an interstitial requests a new one, so a fresh ad loads after
 * each showing, while ShowInterstitialAd shows only on some calls. The banner is shown once its
 * loaded event fires.
 */
using System;
using GoogleMobileAds.Api;


public class AdManager
{
	private static AdManager instance;

	private readonly int SHOW_NEXT_AD_CNT = 2;

	/// <summary>
	/// Starting at 1 lets the first ShowInterstitialAd call show: 1 becomes 2, meets the threshold,
	/// and resets.
	/// </summary>
	private int nextAdIndex = 1;

	public AdManager ()
	{
	}

	public InterstitialAd interstitialAdView { get; set; }
	
	public BannerView bannerView { get; set; }

	public static AdManager GetInstance ()
	{
		if (instance == null) {
			instance = new AdManager ();
		}
				
		return instance;
	}

	public void RequestInterstitial ()
	{
		String adId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		// Destroying the previous interstitial keeps repeated requests from stacking them.
		if (interstitialAdView != null) {
			interstitialAdView.Destroy();
		}
		interstitialAdView = new InterstitialAd (adId);
		interstitialAdView.AdFailedToLoad += HandleAdFailedToLoadInter;
		interstitialAdView.AdLoaded += HandleAdLoadedInter;
		interstitialAdView.AdClosed += AdClosedInst;
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitialAdView.LoadAd (request);
	}

	public void ShowInterstitialAd ()
	{
		this.nextAdIndex += 1;
		// After a reset, calls go 0 to 1 (skipped) then 1 to 2 (shown), so every second call
		// shows.
		if (interstitialAdView != null && this.nextAdIndex >= SHOW_NEXT_AD_CNT) {
			this.nextAdIndex = 0;
			interstitialAdView.Show ();
		}
	}

	public void AdClosedInst (object sender, EventArgs args)
	{
		this.RequestInterstitial ();
	}

	public void HandleAdLoadedInter (object sender, EventArgs args)
	{
		
		
	}

	public void HandleAdFailedToLoadInter (object sender, AdFailedToLoadEventArgs args)
	{
		
		
	}

	public void InitAdmob ()
	{
		String adId = "YOUR_BANNER_AD_UNIT_ID";
		if (bannerView != null) {
			bannerView.Destroy();
		}
		bannerView = new BannerView (adId, AdSize.Banner, AdPosition.Bottom);
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdLoaded += HandleAdLoaded;
		AdRequest request = new AdRequest.Builder ().Build ();
		bannerView.LoadAd (request);
	}

	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
	}

	public void HandleAdLoaded (object sender, EventArgs args)
	{
		// Showing from the loaded handler keeps the banner hidden until an ad has arrived.
		bannerView.Show ();
	}
}
