// Stand-in for the ad service: nothing is fetched or shown. An interstitial counts as loaded once
// requested, and showing one logs it.
using UnityEngine;

public class AD : MonoBehaviour
{
    private bool interstitialLoaded;

    public void RequestInterstitial()
    {
        interstitialLoaded = true;
    }

    public void ShowInterstitial()
    {
        if (!interstitialLoaded) { return; }
        interstitialLoaded = false;
        Debug.Log("AD: interstitial shown");
    }
}

public static class RandomAd
{
    public static bool AdLoaded;
}
