using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Wraps one AdMob banner at a fixed top or bottom position; two instances share the static
/// visibility flag.
/// </summary>
public class GoogleAdBanner
{
    private BannerView bannerView;
    private AdPosition _GooleAdPosition;
    private bool isShowing;
    string mAdsId;
    /// <summary>
    /// Shared by the top and bottom instances, so it reflects whichever one last changed it.
    /// </summary>
    public static bool mIsBannerVisible = false;

    public GoogleAdBanner(bool isTop)
    {
        _GooleAdPosition = isTop ? AdPosition.Top : AdPosition.Bottom;
        HideGoogleBanner();
    }   

    public void RequesGoogleAdBanner()
    {
        RequestBanner1();
    }


    public void ShowGoogleBannerAdd()
    {
        try
        {
            // isShowing is set even before a banner exists, so later calls return here until
            // HideGoogleBanner runs with a banner present.
            if (isShowing)
            {
                return;
            }
            isShowing = true;

            if (bannerView != null)
            {
                mIsBannerVisible = true;
                bannerView.Show();
            }
        }
        catch (Exception)
        {

        }
    }

    public void HideGoogleBanner()
    {

        try
        {
            if (bannerView != null)
            {
                // The flags are only cleared when a banner exists.
                isShowing = false;
                mIsBannerVisible = false;
                bannerView.Hide();
            }
        }
        catch
        {

        }


    }

    private void RequestBanner1()
    {
        string adUnitId = "ca-app-pub-3940256099942544/6300978111"; // test banner admob 
        // Each instance builds and loads at most one BannerView; later requests reuse it.
        if (bannerView != null)
        {
            return;
        }

        // The unit id comes from PlayerPrefs, falling back to the built-in banner constant.
        adUnitId = StartAdsHandler.GetGoogleBannerId();

        // Create a 320x50 banner at the configured position.
        bannerView = new BannerView(adUnitId, AdSize.Banner, _GooleAdPosition);

        // Called when an ad request has successfully loaded.
        bannerView.AdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.AdOpened += HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.AdClosing += HandleAdClosing;
        // Called when the ad is closed.
        bannerView.AdClosed += HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.AdLeftApplication += HandleAdLeftApplication;

        // Create an ad request.
        AdRequest request = createAdRequest();

        bannerView.LoadAd(request);
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                               .AddTestDevice("SIMULATOR")
        .Build();
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }
}
