/*
 * Declares what a custom native template ad client provides: template id, asset names, text and
 * image bytes by key, and click and impression reporting.
 */
namespace GoogleMobileAds.Common
{

    using System.Collections.Generic;

    /// <summary>
    /// Custom native template client interface.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
