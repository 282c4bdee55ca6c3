using System;

namespace GoogleMobileAds.Api
{
    // Event arguments passed in an OnAdFailedToLoad event.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        // Gets the Google Mobile Ads SDK error message.
        public string Message { get; set; }
    }
}
