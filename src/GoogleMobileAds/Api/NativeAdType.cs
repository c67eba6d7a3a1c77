namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Describes the type of native ad.
	/// </summary>
	public enum NativeAdType
	{
		/// <summary>
		/// Custom template native ad.
		/// </summary>
		CustomTemplate = 0,
	}
}
