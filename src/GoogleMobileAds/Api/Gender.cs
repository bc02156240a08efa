namespace GoogleMobileAds.Api
{
    using UnityEngine.Scripting;

    /// <summary>
    /// Gender options.
    /// </summary>
        public enum Gender
    {
        /// <summary>
        /// Unknown mode.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female,
    }
}
