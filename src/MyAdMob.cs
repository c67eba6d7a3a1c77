using UnityEngine;
using GoogleMobileAds.Api;

public class MyAdMob : MonoBehaviour {

	BannerView bannerView;
	RewardBasedVideoAd rewardBasedVideo;

	readonly string AndroidAppId = "ca-app-pub-0000000000000000~0000000000";
	readonly string AndroidAdMobId = "ca-app-pub-0000000000000000/0000000000";
	readonly string AndroidVideoAd = "ca-app-pub-0000000000000000/0000000001";

	readonly string IosAppId = "ca-app-pub-0000000000000000~0000000001";
	readonly string IosAdMobId = "ca-app-pub-0000000000000000/0000000002";

	void Start () {
		#if UNITY_ANDROID
		MobileAds.Initialize (AndroidAppId);
		bannerView = new BannerView (AndroidAdMobId, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder ().Build ();
		bannerView.LoadAd (request);
		bannerView.Show ();

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdClosed += HandleVideoClosed;
		rewardBasedVideo.LoadAd (request, AndroidVideoAd);
		#else //iPhone
		MobileAds.Initialize (IosAppId);
		bannerView = new BannerView (IosAdMobId, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder ().Build ();
		bannerView.LoadAd (request);
		bannerView.Show ();
		#endif


	}

	// Only the Android build has a video ad.
	public void ShowVideoAd(){
		if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.Show ();
		}
	}

	// A shown video is used up, so the next one is loaded when it closes.
	void HandleVideoClosed(object sender, System.EventArgs args){
		rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (), AndroidVideoAd);
	}






}
