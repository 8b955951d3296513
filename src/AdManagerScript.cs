using System;
using GoogleMobileAds.Api;
using UnityEngine;

//Shows an interstitial ad between rounds
public class AdManagerScript : MonoBehaviour
{
    //Google's test unit for interstitial ads
    private const string adUnitId = "ca-app-pub-3940256099942544/1033173712";

    private InterstitialAd interstitial;

    // Start is called before the first frame update
    void Start()
    {
        RequestInterstitial();
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdClosed += HandleAdClosed;
        interstitial.LoadAd(new AdRequest());
    }

    public void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        //No ad ready, let the round go on
        else
        {
            TableScript.adShown = true;
        }
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {
        TableScript.adShown = true;

        //Load the next one
        RequestInterstitial();
    }
}
