// Stand-in for the Google Mobile Ads plugin: no ad service is reached. An interstitial is loaded at
// once and, when shown, closed at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView { }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		readonly string unitId;
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { unitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Debug.Log("[AdMob] interstitial loaded: " + unitId);
			loaded = true;
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			Debug.Log("[AdMob] interstitial shown and closed: " + unitId);
			loaded = false;
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
