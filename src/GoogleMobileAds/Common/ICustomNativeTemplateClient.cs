using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Access to one received custom native template ad. Assets are fetched by string key, with
    /// GetAvailableAssetNames listing the keys. It also reports clicks and impressions.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Gets the template Id of the custom native template ad.
        string GetTemplateId();

        // Gets the image byte[] resource for the given key in string format.
        byte[] GetImageByteArray(string key);

        // Gets the names of the available assets of the custom native template ad.
        List<string> GetAvailableAssetNames();

        // Gets the text of the NativeAd for the given key in string format.
        string GetText(string key);

        // Performs Click action for the tap interaction with custom native template Ad.
        void PerformClick(string assetName);

        // Calls RecordImpression for the user impression with nativeCustomTemplate ad.
        void RecordImpression();
    }
}
