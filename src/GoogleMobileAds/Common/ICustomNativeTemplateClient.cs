namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// ICustomNativeTemplateClient client describes native ads loaded via the Google custom native
    /// component ad format.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the Google custom native component template id for this custom native component
        /// ad.
        /// </summary>
        /// <returns>The Google custom native component template id for this custom native
        /// component ad.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets the bytes for the image with the specified asset name, or null if the
        /// specified asset name does not exist.
        /// </summary>
        /// <param name="key">Key identifying image asset.</param>
        /// <returns>The bytes for the image.</returns>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns a list of all available string asset names.
        /// </summary>
        /// <returns>A list of all available string asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns the string value for the asset identified by the key argument, or null if
        /// no asset for that key exists.
        /// </summary>
        /// <param name="key">Key identifying the asset.</param>
        /// <returns>The string value for the asset identified by the key argument, or null if
        /// no asset for that key exists.</returns>
        string GetText(string key);

        /// <summary>
        /// Performs the click action which is associated with this ad.
        /// </summary>
        /// <param name="assetName">The assetName value corresponding to the view which was clicked.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression for this ad if manual impression reporting is enabled.
        /// </summary>
        void RecordImpression();
    }
}
