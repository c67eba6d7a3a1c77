namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Describes a user's gender according to IAB specification.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Indicates a user that does not specify a gender, or whose gender is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Indicates a male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Indicates a female.
        /// </summary>
        Female = 2,
    };
}
