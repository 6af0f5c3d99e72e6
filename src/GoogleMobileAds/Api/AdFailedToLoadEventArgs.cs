using System;

namespace GoogleMobileAds.Api
{
    /// Defines the event arguments class when a banner fails to receive an ad.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Message stays null until a caller sets it.
        /// </summary>
        public AdFailedToLoadEventArgs()
        {
        }

        /// Gets the error message for why the ad failed to load.
        public string Message { get; set; }
    }
}
