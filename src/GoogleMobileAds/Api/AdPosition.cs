namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    ///  Describes where to position the ad view on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions the ad view at top of the screen, but below the status bar if the ad is 320x50 on Android.
        /// This is the preferred position for the banner advertisements
        /// </summary>
        Top = 0,

        /// <summary>
        /// Positions the ad view at the bottom of the screen.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Positions the ad view at the top left of the screen. The ad is clipped off the left side of
        /// the screen and may appear under the status bar if the ad is 320x50 on Android.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Positions the ad view at the top right of the screen. The ad is clipped off the right side of
        /// the screen and may appear under the status bar if the ad is 320x50 on Android.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Positions the ad view at the bottom left of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Positions the ad view at the bottom right of the screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Positions the ad view at the center of the screen.
        /// </summary>
        Center = 6,
    };
}
