namespace GoogleMobileAds.Common
{
	using System;
	using GoogleMobileAds.Api;

	/// <summary>
	/// Client for AdLoader object instance, used to load ads using the Google custom native component format.
	/// </summary>
	public interface IAdLoaderClient
	{
		/// <summary>
		/// Occurs when a Google custom native component ad is loaded.
		/// </summary>
		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		/// <summary>
		/// Occurs when an ad attempted to be loaded but failed.
		/// </summary>
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		/// <summary>
		/// Loads the Ad.
		/// </summary>
		/// <param name="request">Ad request.</param>
		void LoadAd(AdRequest request);
	}
}
