using UnityEngine;
using GoogleMobileAds.Api;

public class MyAdMob : MonoBehaviour {

	BannerView bannerView;
	RewardBasedVideoAd rewardBasedVideo;

	readonly string AndroidAppId = "ca-app-pub-0000000000000000~0000000000";
	readonly string AndroidAdMobId = "ca-app-pub-0000000000000000/0000000000";
	readonly string AndroidVideoAd = "ca-app-pub-0000000000000000/0000000001";

	readonly string IosAdMobId = "ca-app-pub-0000000000000000/0000000002";

	void Start () {
		#if UNITY_ANDROID
		MobileAds.Initialize (AndroidAppId);
		bannerView = new BannerView (AndroidAdMobId, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder ().Build ();
		bannerView.LoadAd (request);
		bannerView.Show ();

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.LoadAd (request, AndroidVideoAd);
		#else //iPhone
		MobileAds.Initialize (IosAdMobId);
		bannerView = new BannerView (IosAdMobId, AdSize.SmartBanner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder ().Build ();
		bannerView.LoadAd (request);
		bannerView.Show ();
		#endif


	}

	public void ShowVideoAd(){
		if (rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.Show ();
		}
	}






}
