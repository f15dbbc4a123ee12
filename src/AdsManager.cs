using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

/// <summary>
/// Shows the three banners, the interstitial and the rewarded video through Google Mobile Ads, and
/// the Unity Ads video. One instance is kept across scene loads.
/// </summary>
public class AdsManager : MonoBehaviour {

	public static AdsManager Instance = null;

	public string bannerId = "banner_top";
	public string banner1Id = "banner_bottom";
	public string banner2Id = "banner_mode";
	public string interstitialId = "interstitial";
	public string rewardedId = "rewarded_video";
	public string unityVideoId = "video";

	BannerView banner, banner1, banner2;
	InterstitialAd interstitial;
	RewardedAd rewardedAd;
	Action rewardCallback;

	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
			return;
		}

		banner = new BannerView (bannerId);
		banner1 = new BannerView (banner1Id);
		banner2 = new BannerView (banner2Id);
		interstitial = new InterstitialAd (interstitialId);
		interstitial.LoadAd ();
		rewardedAd = new RewardedAd (rewardedId);
		rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
	}

	public void showBanner () { banner.Show (); }

	public void hideBanner () { banner.Hide (); }

	public void showBanner1 () { banner1.Show (); }

	public void hideBanner1 () { banner1.Hide (); }

	public void showBanner2 () { banner2.Show (); }

	public void hideBanner2 () { banner2.Hide (); }

	public void ShowInterstitail () {
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		}
		interstitial.LoadAd ();
	}

	/// <summary>
	/// The interstitial when one is loaded, else the Unity Ads video.
	/// </summary>
	public void InterstitialYaunity () {
		if (interstitial.IsLoaded ()) {
			ShowInterstitail ();
		} else {
			Advertisement.Show (unityVideoId);
		}
	}

	/// <summary>
	/// The Unity Ads video when it is ready, else the interstitial.
	/// </summary>
	public void unityYaInterstitialOnQuit () {
		if (Advertisement.IsReady (unityVideoId)) {
			Advertisement.Show (unityVideoId);
		} else {
			ShowInterstitail ();
		}
	}

	/// <summary>
	/// rewarded is called back once the player has earned the video's reward.
	/// </summary>
	public void ShowRewardedVideo (Action rewarded) {
		rewardCallback = rewarded;
		rewardedAd.Show ();
	}

	void HandleUserEarnedReward (object sender, Reward reward) {
		if (rewardCallback != null) {
			rewardCallback ();
		}
	}
}
