// A stand-in for the Google Mobile Ads SDK: only what AdmobController calls. A request loads at once
// and showing prints a line; a load fails only when a test sets LoadError.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        /// <summary>Set by a test to make loads fail with this message; null lets them load.</summary>
        public static string LoadError;

        private readonly string _adUnitId;
        private bool _loaded;

        public InterstitialAd(string adUnitId) => _adUnitId = adUnitId;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            _loaded = LoadError == null;
            if (!_loaded)
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = LoadError });
        }

        public bool IsLoaded() => _loaded;

        public void Show()
        {
            Console.WriteLine("ad: interstitial " + _adUnitId + " shown");
            _loaded = false;
        }
    }
}
