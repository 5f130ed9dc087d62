/*
 * Runs the app's ads: it loads a Google interstitial and an Audience Network interstitial, shows
 * whichever is ready first during a startup window, and drives two GoogleAdBanner instances pinned
 * to the top and bottom of the screen. Start begins a loading-icon animation, the Google load,
 * banner creation and the Timer coroutine, which checks every half second for a ready ad. Every
 * close, or every case where no ad can be shown, goes through HandleAdsExit, which fires the
 * one-shot static _mClosedAd event; StartAdsHandler listens to it to change scene. Static flags
 * shared by all instances decide whether that exit fires, and most work is skipped while
 * StartAdsHandler.IsFilePaid is true.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using AudienceNetwork;
using System.Collections.Generic;

public class RequestElnonorAdsFull : MonoBehaviour
{

    /// <summary>
    /// Static, so it is created once by LoadGoogle and the same instance is reloaded for every
    /// later show.
    /// </summary>
    static GoogleMobileAds.Api.InterstitialAd interstitial;
    /// <summary>
    /// Starts true, which makes HandleAdsExit ignore calls until an ad closes or Timer ends without
    /// showing one; the shown code never sets it back to true.
    /// </summary>
    static bool mIsStopExit = true;
    public string _mNextScreen;
    /// <summary>
    /// Set once the startup interstitial is shown; it ends both the Timer and LoadImage loops.
    /// </summary>
    static bool _mIsFirstAd = false;
    public static GoogleAdBanner _GoogleBannerTopAd;
    public static GoogleAdBanner _GoogleBannerBottomAd;

    static bool mIsMobvistaLoaded;

    #region If initialize is calling before the timer end then block this method untill or unless timer end.
    static bool mIsAdsShown;
    #endregion

    /// <summary>
    /// One-shot: HandleAdsExit and the paid branch of ShowInterstitial invoke it and then set it to
    /// null, so a listener must subscribe again to hear the next close.
    /// </summary>
    public static event AdClosedDelegate _mClosedAd;

    private int mCounter = 1;
    AudienceNetwork.InterstitialAd interstitialAd;
    bool isFacebookAdLoaded;
    static bool mIsFirstAdsShown;
    /// <summary>
    /// This flag and mIsAdmobFailed are set only by the load-failure callbacks; once both are true,
    /// Timer stops waiting early.
    /// </summary>
    static bool mISFbFailed;
    static bool mIsAdmobFailed;
    public delegate void AdClosedDelegate();

    static bool mBlockGoogleCallback;
    static bool mBlockFacebookCallback;

    AudienceNetwork.RewardedVideoAd rewardedVideoAd;
    bool mIsRewardedVideoLoaded;
    int counter1;

    /// <summary>
    /// Startup wait in seconds. Timer polls every 0.5 s while counter &lt; WAIT_TIME * 2, so 9
    /// gives counter values 1 to 17, about 8.5 s.
    /// </summary>
    int WAIT_TIME = 9;
    int switchv = 1;
    int counter = 1;

    // Use this for initialization
    void Start()
    {

        // Keeps this handler and its ad objects alive across the scene loads that StartAdsHandler
        // triggers.
        DontDestroyOnLoad(this.gameObject);

        StartCoroutine(LoadImage());
        LoadGoogle();

        // Both banners exist before any show call; their constructors call HideGoogleBanner, which
        // does nothing yet because no view has been created.
        _GoogleBannerBottomAd = new GoogleAdBanner(false);
        _GoogleBannerTopAd = new GoogleAdBanner(true);

        StartCoroutine(Timer());

        // A server block calls BlockedFileHandler, which shortens the running Timer.
        StartAdsHandler._EventOfPaidFileHandler += BlockedFileHandler;


        // IsShowFacebook returns the stored string, and any value containing "1" turns Facebook
        // ads on.
        if (StartAdsHandler.IsShowFacebook().Contains("1"))
        {
            LoadFacebookAds();
        }

        // Runs only for package names containing "full" that were installed from the store ID, and
        // only once per install because of the BuyNotified preference.
        if (AlertHandlerPlugin.GetInstance().GetPackageName().ToLower().Contains("full") && PlayerPrefs.GetInt("BuyNotified", 0) == 0 && AlertHandlerPlugin.GetInstance().getInstallerAppName().Contains(StartAdsHandler.GetGooglePlayPackageID()))
        {
            PlayerPrefs.SetInt("BuyNotified", 1);


            LoadTextFromServer mLoadTextFromServer = new LoadTextFromServer();
            string mURL = "http://www.adserver.example/app_content/promotion/installed_confirmation.php?papp=com.example.storeapp&ccode=91&platform=android&capp=";

            // Appends the installer name and a suffix to the reporting URL; the call is given no
            // callback.
            mLoadTextFromServer.StartTextLoadingWithoutEvent(mURL + AlertHandlerPlugin.GetInstance().getInstallerAppName()+"_pencil_buy",this);
        }
    }

    /// <summary>
    /// Only deactivates an object named GiftButton if one is active in the scene; it never
    /// re-enables it.
    /// </summary>
    public void ShowHideGiftButton()
    {
        if (GameObject.Find("GiftButton") != null)
        {
            GameObject.Find("GiftButton").SetActive(false);
        }
    }

    /// <summary>
    /// Creates a new rewarded video on each call; its callbacks only log and set
    /// mIsRewardedVideoLoaded.
    /// </summary>
    public void LoadRewardedVideo()
    {
        rewardedVideoAd = new AudienceNetwork.RewardedVideoAd("YOUR_PLACEMENT_ID");
        rewardedVideoAd.Register(gameObject);

        // Set delegates to track the ad lifecycle
        {
            rewardedVideoAd.RewardedVideoAdDidLoad = delegate (){
                Debug.Log("RewardedVideo ad loaded.");
                mIsRewardedVideoLoaded = true;
            };

            rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error){
                Debug.Log("RewardedVideo ad failed to load with error: " + error);
            };

            rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate (){
                Debug.Log("RewardedVideo ad logged impression.");
            };

            rewardedVideoAd.RewardedVideoAdDidClick = delegate (){
                Debug.Log("RewardedVideo ad clicked.");
            };
        }

        // Initiate the request to load the ad.
        rewardedVideoAd.LoadAd();
    }
    /// <summary>
    /// Returns early when paid or when an ad is already loaded; otherwise it creates the
    /// interstitial once with its handlers and then requests an ad for it.
    /// </summary>
    public void LoadGoogle()
    {
        print("LoadGoogle start ");

        if (StartAdsHandler.IsFilePaid())
        {
            return;
        }

        if (interstitial != null && interstitial.IsLoaded())
        {
            return;
        }

        if (interstitial == null)
        {
            string mGoogleAdId = StartAdsHandler.GetGoogleId();
            interstitial = new GoogleMobileAds.Api.InterstitialAd(mGoogleAdId);
            interstitial.AdLoaded += HandleInterstitialLoaded;
            interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.AdClosed += HandleInterstitialClosed;
            interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        }

        // Reached both for a new instance and for an existing one whose ad has not loaded or has
        // already been shown.
        interstitial.LoadAd(createAdRequest());
        print("LoadGoogle end ");
    }

    /// <summary>
    /// Each call disposes the previous ad and builds a new one, so a close triggers a fresh load
    /// through the close callback.
    /// </summary>
    public void LoadFacebookAds()
    {
        print("LoadFacebookAds start ");
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }

        interstitialAd = new AudienceNetwork.InterstitialAd(StartAdsHandler.GetFacebookId());
        // Register the LoadedCallback and ErrorCallback with the new instance
        interstitialAd.Register(gameObject);

        interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            isFacebookAdLoaded = true;
        };

        // The failure flag is read by Timer's loop condition.
        interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            isFacebookAdLoaded = false;
            mISFbFailed = true;

        };

        // Clears mIsStopExit so HandleAdsExit can fire, and starts loading the next ad before
        // notifying listeners.
        interstitialAd.InterstitialAdDidClose = delegate ()
        {
            mIsStopExit = false;
            isFacebookAdLoaded = false;
            LoadFacebookAds();
            HandleAdsExit();
        };

        interstitialAd.InterstitialAdWillLogImpression = delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");
        };

        interstitialAd.InterstitialAdDidClick = delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        };

        interstitialAd.LoadAd();
    }

    private bool IsGoogleAdLoaded()
    {
        if (interstitial != null)
        {
            return interstitial.IsLoaded();
        }

        return false;
    }

    /// <summary>
    /// Does nothing, and fires no exit, when no Facebook ad has loaded.
    /// </summary>
    public void ShowFacebookAds()
    {
        print("facebook start ");
        if (isFacebookAdLoaded)
        {
            interstitialAd.Show();
        }

        print("facebook end ");
    }

    /// <summary>
    /// Timer re-reads WAIT_TIME on each check, so with 1 the condition counter &lt; 2 ends the loop
    /// at its next check.
    /// </summary>
    public void BlockedFileHandler()
    {
        WAIT_TIME = 1;
    }

    IEnumerator Timer()
    {
        print("Timer start ");
        int counter = 1;
        // Continues until an ad is shown, time runs out, the app counts as paid, or both networks
        // have failed.
        while (!_mIsFirstAd && counter < (WAIT_TIME * 2) && !StartAdsHandler.IsFilePaid()  && !(mISFbFailed && mIsAdmobFailed))
        {
            // A ready Google ad always wins over Facebook here.
            if (IsGoogleAdLoaded())
            {
                _mIsFirstAd = true;
                ShowInterstitial();
            }
            else if (isFacebookAdLoaded)
            {
                if (StartAdsHandler.IsWaitForGoogleAd())
                {
                    // With the wait-for-Google setting on, Facebook is held back until counter
                    // reaches 13, after twelve half-second waits, about 6 s in.
                    if (counter > 12)
                    {
                        _mIsFirstAd = true;
                        ShowFacebookAds();
                    }
                }
                else
                {
                    _mIsFirstAd = true;
                    ShowFacebookAds();
                }
            }

            yield return new WaitForSeconds(0.5f);

            counter++;
        }

        LoadMobvista();

        // No ad was shown, so the stop flag is cleared and listeners are released, which lets
        // StartAdsHandler leave the splash scene.
        if (!_mIsFirstAd)
        {
            mIsStopExit = false;
            HandleAdsExit();
        }

        print("Timer end ");
    }

    /// <summary>
    /// Swaps the loading icon every 0.2 s; the post-increment and the reset at 12 cycle frame names
    /// Progress/1 through Progress/11.
    /// </summary>
    IEnumerator LoadImage()
    {
        while (!_mIsFirstAd)
        {
            yield return new WaitForSeconds(0.2f);

            AlertHandlerPlugin.GetInstance().ChangeIcon("loadingImage", "Progress/" + (mCounter++));

            if (mCounter >= 12)
            {
                mCounter = 1;
            }
        }
    }

    /// <summary>
    /// Requests the chosen banner, which is skipped if its view already exists, hides the other
    /// one, then shows the chosen one.
    /// </summary>
    public void ShowBannerAds(bool aIsTop)
    {

        if (StartAdsHandler.IsFilePaid())
        {
            HideBannerAd();
            return;
        }

        if (aIsTop)
        {
            _GoogleBannerTopAd.RequesGoogleAdBanner();
            _GoogleBannerBottomAd.HideGoogleBanner();
            _GoogleBannerTopAd.ShowGoogleBannerAdd();
        }
        else
        {
            _GoogleBannerBottomAd.RequesGoogleAdBanner();
            _GoogleBannerTopAd.HideGoogleBanner();
            _GoogleBannerBottomAd.ShowGoogleBannerAdd();
        }

    }

    /// <summary>
    /// Shows the top banner without requesting it, so a view must already exist from an earlier
    /// ShowBannerAds(true) for anything to appear.
    /// </summary>
    public void ShowBannerAds()
    {

        if (StartAdsHandler.IsFilePaid())
        {
            return;
        }

        _GoogleBannerBottomAd.HideGoogleBanner();
        _GoogleBannerTopAd.ShowGoogleBannerAdd();
    }

    public void HideBannerAd()
    {

        if (StartAdsHandler.IsFilePaid())
        {
            return;
        }

        if (_GoogleBannerTopAd != null)
        {
            _GoogleBannerTopAd.HideGoogleBanner();
        }

        if (_GoogleBannerBottomAd != null)
        {
            _GoogleBannerBottomAd.HideGoogleBanner();
        }
    }

    /// <summary>
    /// Looks up the object named ElnonorAdsHandler and returns this component from it or its
    /// children.
    /// </summary>
    public static RequestElnonorAdsFull GetInstance()
    {
        return GameObject.Find("ElnonorAdsHandler").GetComponentInChildren<RequestElnonorAdsFull>();
    }
#region Google Interestial Ads
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                               .AddTestDevice("SIMULATOR")
                .Build();
    }

    public bool IsAdLoaded()
    {
        print("IsAdLoaded start ");
        if (interstitial != null || mIsMobvistaLoaded)
        {
            return interstitial.IsLoaded();
        }

        return false;
    }

    /// <summary>
    /// Shared static flag from GoogleAdBanner, set by the most recent show or hide on either
    /// banner.
    /// </summary>
    public bool IsBannerVisible()
    {
        return GoogleAdBanner.mIsBannerVisible;
    }

    /// <summary>
    /// Seven-second cooldown: while it is set, ShowInterstitial shows nothing and goes straight to
    /// HandleAdsExit.
    /// </summary>
    IEnumerator HandleFrequentAdsShown()
    {
        mIsAdsShown = true;
        yield return new WaitForSeconds(7f);
        mIsAdsShown = false;
    }
    bool mIsBlockTouch;
    IEnumerator HandleTouchBlock()
    {
        mIsBlockTouch = true;
        yield return new WaitForSeconds(2f);
        mIsBlockTouch = false;
    }
    /// <summary>
    /// Picks a network for an interstitial and shows it, or, if it cannot show one, releases
    /// waiting listeners through HandleAdsExit.
    /// </summary>
    public void ShowInterstitial()
    {
        print("ShowInterstitial start ");
        mBlockGoogleCallback = false;
        mBlockFacebookCallback = false;

        // Default preference 11 gives 12, so every roll of 1 to 10 sets the flag; a stored 4 gives
        // 5, so rolls 1 to 5 set it and 6 to 10 leave it false, a 50% split.
        int mPer = StartAdsHandler.GetGoogleShowPercentage() + 1;

        // Offline: exit listeners fire only if mIsStopExit was already cleared.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            mBlockFacebookCallback = true;
            mBlockGoogleCallback = true;
            HandleAdsExit();
            return;
        }

        if (mIsBlockTouch)
        {
            return;
        }

        if (mIsAdsShown)
        {
            mBlockFacebookCallback = true;
            mBlockGoogleCallback = true;
            HandleAdsExit();
            return;
        }
        HandleTouchBlock();

        // Paid apps release listeners directly, bypassing the mIsStopExit check in HandleAdsExit.
        if (StartAdsHandler.IsFilePaid())
        {
            if (_mClosedAd != null)
            {
                _mClosedAd();
            }

            _mClosedAd = null;

            return;
        }

        // Integer Random.Range excludes the upper bound, so the roll is 1 to 10.
        int mValSelect = UnityEngine.Random.Range(1, 11);

        bool mIsForceToFacebook = false;

        if (mValSelect <= mPer)
        {
            mIsForceToFacebook = true;
        }

        // With no Facebook ad ready, the flag is set, so the Google ad is used whenever it is
        // loaded.
        if (!isFacebookAdLoaded)
        {
            mIsForceToFacebook = true;
        }

        // When the flag is true and Google has an ad, Google is shown and the cooldown starts.
        if (interstitial.IsLoaded() && mIsForceToFacebook)
        {
            StartCoroutine(HandleFrequentAdsShown());
            interstitial.Show();
        }
        else
        {
            // Starts a new Google load for next time before falling back to Facebook.
            if (!interstitial.IsLoaded())
            {
                mBlockGoogleCallback = true;
                LoadGoogle();
            }

            if (isFacebookAdLoaded)
            {
                StartCoroutine(HandleFrequentAdsShown());

                // A loaded Facebook ad is shown only if Facebook is still enabled; otherwise
                // listeners are released.
                if (StartAdsHandler.IsShowFacebook().Contains("1"))
                {
                    ShowFacebookAds();
                }
                else
                {
                    HandleAdsExit();
                }
            }
            else
            {
                // Neither network is ready: a Facebook load is started for later and the caller is
                // released now.
                if (StartAdsHandler.IsShowFacebook().Contains("1"))
                {
                    mBlockFacebookCallback = true;
                    LoadFacebookAds();
                }
                mBlockFacebookCallback = false;
                HandleAdsExit();
            }
        }

        print("ShowInterstitial end ");
    }

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {

    }

    /// <summary>
    /// Read by Timer together with mISFbFailed to stop waiting.
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        mIsAdmobFailed = true;
    }

    /// <summary>
    /// Clears the stop flag, loads the next Google ad, then notifies listeners.
    /// </summary>
    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        mIsStopExit = false;
        LoadGoogle();
        HandleAdsExit();

    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {

    }
    #endregion

    #region Event of call when ad close
    /// <summary>
    /// Invokes and clears _mClosedAd once mIsStopExit is false, so each subscription is called at
    /// most once.
    /// </summary>
    void HandleAdsExit()
    {
        
        if (mIsStopExit)
        {
            return;
        }

        if (_mClosedAd != null)
        {
            _mClosedAd();
            _mClosedAd = null;
        }

        print("HandleAdsExit end ");
    }


    #endregion

    #region Mobvista ADS

    public void LoadMobvista()
    {
    }

    public void RequestMobvistaInterstitial()
    {
    }

    public void ShowMobvistaWallApp()
    {
    }
#endregion

    public void MobVistaAdClosed()
    {
    }

    /// <summary>
    /// Sets the flag that IsAdLoaded also checks.
    /// </summary>
    public void MobvistaAdsLoaded()
    {
        mIsMobvistaLoaded = true;
    }
}
