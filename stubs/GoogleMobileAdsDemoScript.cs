// Stand-in for the game's Google Mobile Ads banner and interstitial script: no network;
// each call logs what it would do, and the interstitials shown are counted.
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	public static GoogleMobileAdsDemoScript instance;
	public BannerView bannerView = new BannerView();
	public int interstitialsShown;

	void Awake() { instance = this; }
	public void ShowInterstitial() { interstitialsShown++; Debug.Log("Ads: interstitial shown"); }
	public void RequestInterstitial() { Debug.Log("Ads: interstitial requested"); }
}

namespace GoogleMobileAds.Api {
	public class BannerView {
		public bool hidden;
		public void Destroy() { hidden = true; Debug.Log("Ads: banner hidden"); }
	}
}
