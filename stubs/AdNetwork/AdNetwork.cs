// Stand-in for an ad network (an ad service) behind the game's INetwork: an interstitial is ready once
// requested, and showing it prints it and uses it up. It has no banners.
using UnityEngine;

public class AdNetwork : MonoBehaviour, INetwork
{
    private bool interstitialReady;

    public string GetName()
    {
        return name;
    }

    public void SetEnabled(bool enabled)
    {
    }

    public void Init()
    {
    }

    public void HideBanner(bool hide)
    {
    }

    public void CreateBanner()
    {
    }

    public void Refresh()
    {
    }

    public void RequestInterstitial()
    {
        interstitialReady = true;
        print("ads: interstitial requested from " + GetName());
    }

    public void ShowInterstitial()
    {
        print("ads: interstitial shown by " + GetName());
        interstitialReady = false;
    }

    public bool IsInterstitialReady()
    {
        return interstitialReady;
    }

    public bool IsBannerEnabled()
    {
        return false;
    }

    public bool IsInterstitialEnabled()
    {
        return true;
    }
}
