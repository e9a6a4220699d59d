// Stand-in for the Google Mobile Ads plug-in. There is no ad service here: a load prints the ad
// unit and reports it loaded; a show prints the ad and reports it opened, then closed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) => Debug.Log("AdMob initialized " + appId);
	}

	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public abstract class AdView
	{
		readonly string unit;
		protected bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
		// No ad here fails or leaves the app.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067

		protected AdView(string unit)
		{
			this.unit = unit;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob loads " + unit);
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			Debug.Log("AdMob destroys " + unit);
			loaded = false;
		}

		protected void show()
		{
			Debug.Log("AdMob shows " + unit);
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView : AdView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner " + adUnitId) { }
	}

	public class InterstitialAd : AdView
	{
		public InterstitialAd(string adUnitId) : base("interstitial " + adUnitId) { }
		public bool IsLoaded() => loaded;
		public void Show() => show();
	}
}
