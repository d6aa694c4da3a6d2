using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event args for the Custom Native Ads Loaded event, passed by CustomNativeTemplateAd.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the custom native ad.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
