using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdmobManager : MonoBehaviour {
	
	BannerView bannerView;
	InterstitialAd interstitial;

	public void InitializeInterstitialAd(Action onClose)
	{
#if UNITY_ANDROID
		string interstitialUnitId = "ca-app-pub-0000000000000000/0000000000";
#else
		string interstitialUnitId = "unexpected_platform";
#endif
		
		interstitial = new InterstitialAd(interstitialUnitId);
		interstitial.AdClosed += (sender,args)=>onClose();
		
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the interstitial with the request.
		interstitial.LoadAd(request);		
	}

	public bool ShowInterstitialAd()
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
			return true;
		}
		return false;
	}
}
