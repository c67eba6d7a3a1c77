namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Client for controlling application level event.
	/// </summary>
	public interface IMobileAdsClient
	{
		/// <summary>
		/// Initialize the Google Mobile Ads SDK with the publisher app ID.  You can find the app ID in
		/// the AdMob UI under App Settings.
		/// </summary>
		/// <param name="appId">Publisher app ID.</param>
		void Initialize(string appId);

		/// <summary>
		/// Sets the application's muted volume. Use a value of 1 to unmute and 0 to mute.
		/// </summary>
		/// <param name="volume">The app's volume. Will be a number between [0.0, 1.0].</param>
		void SetApplicationVolume(float volume);

		/// <summary>
		/// Tells the Google Mobile Ads SDK whether or not the app is muted. This will apply to all ads associated with the app.
		/// </summary>
		/// <param name="muted">If set to <c>true</c> the Google Mobile Ads SDK assumes the app should be muted.</param>
		void SetApplicationMuted(bool muted);

		/// <summary>
		/// Tells the Google Mobile Ads SDK whether to pause the app on background while it presents full-screen content.
		/// </summary>
		/// <param name="pause">If set to <c>true</c>, the Google Mobile Ads SDK will automatically pause your app when it is presenting
		/// full-screen content. If set to false, your app will continue to run in the background. Ad clicks then take you directly
		/// to the store. Defaults to true.</param>
		void SetiOSAppPauseOnBackground(bool pause);
	}
}
