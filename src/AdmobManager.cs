/*
 * Keeps one interstitial ad loaded and shows it on request. Awake loads the first ad. When an ad
 * is closed, the close handler only raises a flag, and the next Update sees that flag and loads a
 * fresh ad, destroying the old one first.
 */
using UnityEngine;

public class AdmobManager : MonoBehaviour {

    GoogleMobileAds.Api.InterstitialAd interstitial;

    GoogleMobileAds.Api.AdRequest request;

    bool is_close_interstitial = false;

    string Android_Interstitial = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

    string ios_Interstitial = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

    // Use this for initialization
    void Awake () {

        RequestInterstitial();

    }

    // Update is called once per frame
    void Update () {
        if (is_close_interstitial) RequestInterstitial();
	}

    public void RequestInterstitial()
    {
        string adUnitId = Android_Interstitial;

        // Only a closed ad is destroyed here; on the first call from Awake the flag is false and
        // there is no ad yet.
        if (is_close_interstitial) interstitial.Destroy();

        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);

        request = new GoogleMobileAds.Api.AdRequest.Builder().Build();

        interstitial.LoadAd(request);

        interstitial.AdClosed += HandleAdClosed;

        is_close_interstitial = false;
    }

    void HandleAdClosed(object sender, System.EventArgs e)
    {
        is_close_interstitial = true;
    }

    public void ShowInter()
    {
        if(interstitial.IsLoaded()) interstitial.Show();
    }
}
