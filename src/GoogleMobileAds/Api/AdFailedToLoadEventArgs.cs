using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Arguments for the failed to load ad event, passed by Ad.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message explaining why the ad failed to load.
        /// </summary>
        public string Message { get; set; }
    }
}
