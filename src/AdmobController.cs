using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Interstitial ads: one is loaded ahead, shown when asked, and the next one requested.
/// </summary>
public class AdmobController : MonoBehaviour
{
    // Google's published test unit for Android interstitials.
    private const string InterstitialUnitId = "ca-app-pub-3940256099942544/1033173712";

    private InterstitialAd _interstitial;

    /// <summary>
    /// With useInterstitial false no interstitial is set up, and Show shows nothing.
    /// </summary>
    public void Init(bool useInterstitial)
    {
        if (useInterstitial)
            RequestInterstitial();
    }

    public void Show(float delay)
    {
        if (_interstitial != null)
            StartCoroutine(ShowAfter(delay));
    }

    private IEnumerator ShowAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        // After a failed load nothing is shown; the new request may load one for next time.
        if (_interstitial.IsLoaded())
            _interstitial.Show();
        RequestInterstitial();
    }

    private void RequestInterstitial()
    {
        _interstitial = new InterstitialAd(InterstitialUnitId);
        _interstitial.OnAdFailedToLoad += HandleFailedToLoad;
        _interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Interstitial failed to load: " + args.Message);
    }
}
