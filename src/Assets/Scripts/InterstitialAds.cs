using GoogleMobileAds.Api;
using UnityEngine;

public class InterstitialAds : MonoBehaviour
{
    private InterstitialAd interstitial;
    /// <summary>
    /// Loading starts here so an ad can be ready by the first ShowAd call.
    /// </summary>
    void Start()
    {
       
        RequestInterstitial();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID"; 

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);



    }
    /// <summary>
    /// Shows the ad if loaded; otherwise it discards it and requests a fresh one, so a later call
    /// can succeed.
    /// </summary>
    public void ShowAd()
    {
        if(interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            interstitial.Destroy(); 
            RequestInterstitial();
        }
    }

}
