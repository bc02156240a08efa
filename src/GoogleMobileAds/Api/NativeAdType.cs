namespace GoogleMobileAds.Api
{
    using UnityEngine.Scripting;

    /// <summary>
    /// Native Ad Type.
    /// </summary>
        public enum NativeAdType
    {
        /// <summary>
        /// A user configured native ad type.
        /// </summary>
        CustomTemplate,
    }
}
