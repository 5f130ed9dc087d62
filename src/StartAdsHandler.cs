/*
 * Decides at launch whether the app runs with ads and where it goes next. For an unpaid app, Start
 * subscribes to the ad-closed event, starts a 7-second fallback timer and fetches remote ad
 * settings; whichever comes first, the ad-close callback or the timer, loads mSceneName, which is
 * then set to null so the scene loads once. A paid app either opens an installed package whose
 * name ends in "full" and exits, or goes straight to the menu scene. Remote settings are saved in
 * PlayerPrefs and read by static getters that fall back to built-in identifiers.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System.Collections.Generic;

public class StartAdsHandler : MonoBehaviour
{

	//google
	private string installerName = string.Empty;
    /// <summary>
    /// Raised when the server answers with the block code; RequestElnonorAdsFull uses it to shorten
    /// its startup wait.
    /// </summary>
    public static event BlockerCallBack _EventOfPaidFileHandler;
    const string GOOGLE_INTERESTITIAL = "YOUR_ADMOB_INTERSTITIAL_ID";
    const string GOOGLE_BANNER = "YOUR_ADMOB_BANNER_ID";

    /// <summary>
    /// Set to null after the first load, which keeps the ad callback and the timer from loading it
    /// twice.
    /// </summary>
    public static string mSceneName = "Main_Menu_Scene";
    private static string FACEBOOK_ID = "YOUR_FACEBOOK_PLACEMENT_ID";
    private static string MOBVISTA_APP_ID = "YOUR_MOBVISTA_APP_ID";
    private static string MOBVISTA_APP_WALL_UNIT_ID = "YOUR_MOBVISTA_WALL_UNIT_ID";
    private static string MOBVISTA_INTERESTIAL = "YOUR_MOBVISTA_INTERSTITIAL_ID";

    /// <summary>
    /// Set from the server response; one of the three conditions IsFilePaid checks.
    /// </summary>
    public static bool mIsFileIsBlocked;

    void Start()
    {
        AlertHandlerPlugin.RegisterNotification("Jesus puzzle is waiting for you!", "Play game and share it with others.", "Play and enjoy.", "1");
        mInstallerPackage = AlertHandlerPlugin.GetInstance().getInstallerAppName();

        if (!IsFilePaid())
        {
            // Removed again in OnDestroy.
            RequestElnonorAdsFull._mClosedAd += callBackFromGoogleAds;

            StartCoroutine("StartTimer");

            // Settings are fetched in both branches; in the paid branch the scene change happens
            // right away and does not wait for them.
            mAdsStatusEnumerator = ReadSeverAdsId();
            StartCoroutine(mAdsStatusEnumerator);
        }
        else
        {
            mAdsStatusEnumerator = ReadSeverAdsId();
            StartCoroutine(mAdsStatusEnumerator);

            // Looks for a separate package named as this one plus "full"; if it is present, that
            // package is opened and this app exits.
            if (IsPackageInstalled(AlertHandlerPlugin.GetInstance().GetPackageName() + "full"))
            {
                AlertHandlerPlugin.GetInstance().OpenUrl(AlertHandlerPlugin.GetInstance().GetPackageName() + "full");
                AlertHandlerPlugin.GetInstance().showMsg("Opening full file...");
                AlertHandlerPlugin.GetInstance().ExitAppp();
            }
            else
            {

                Application.LoadLevel(mSceneName);


            }
        }

    }


    private static string mPaidAppCheckPrefeb = "PAID_APP_CHECK_PREFEB";

    /// <summary>
    /// Default is 1 for package names containing "full" and 0 otherwise; it returns true for any
    /// stored value except 0, and the server response can store 0.
    /// </summary>
    public static bool GetStatusOfPaidApp()
    {
        int mDefaultValue = 1;

        if(AlertHandlerPlugin.GetInstance().GetPackageName().ToLower().Contains("full"))
        {
            mDefaultValue = 1;
        }
        else
        {
            mDefaultValue = 0;
        }

        if (PlayerPrefs.GetInt(mPaidAppCheckPrefeb, mDefaultValue) == 0) //0 -> paid, 1 -> free
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public static string GetGooglePlayPackageID()
    {
        return "android.vending";
    }

    /// <summary>
    /// True if any of these holds: the stored paid status, a "full" package installed from the
    /// store ID, or a server block.
    /// </summary>
    public static bool IsFilePaid()
    {
        mInstallerPackage = AlertHandlerPlugin.GetInstance().getInstallerAppName();

        if (GetStatusOfPaidApp())
        {
            return true;
        }
        else if (mInstallerPackage.ToLower().Contains(GetGooglePlayPackageID()+"") && AlertHandlerPlugin.GetInstance().GetPackageName().ToLower().Contains("full"))
        {
            return true;
        }
        else if (mIsFileIsBlocked)
        {
            return true;
        }
        return false;
    }

    public delegate void BlockerCallBack();

    public static bool mStopStartAds;

    IEnumerator mAdsStatusEnumerator;

    private static string mInstallerPackage;
    
    /// <summary>
    /// Sends the package name and version code to the status server, then applies the reply: a lone
    /// "4" or "3" is a status code, and a reply with '#' and the marker word carries settings.
    /// </summary>
    IEnumerator ReadSeverAdsId()
    {
        string version = null;

        string mPackage = AlertHandlerPlugin.GetInstance().GetPackageName();
        version = AlertHandlerPlugin.GetInstance().getApplicationVersionCode();	

        WWW www = new WWW("http://adserver.example/admin/status_files/get_ads_visibility_status.php?urlversion=1&p=" + mPackage+"&v="+version);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            print(www.error);
        }
        else
        {
            print(www.text);
            string mResultToDisplay = www.text.Trim();

            // The length check means only a one-character reply counts, so "34" matches neither
            // code.
            if ((mResultToDisplay.Contains("4") && mResultToDisplay.Length < 2))
            {
                InitializeAddHandler.mBeginingTiming = 1;
            }
            //BLock
            else if (mResultToDisplay.Contains("3") && mResultToDisplay.Length < 2)
            {

                // Raise the event first so the running Timer shortens its wait, then mark the app
                // as blocked for IsFilePaid.
                if (_EventOfPaidFileHandler != null)
                {
                    _EventOfPaidFileHandler();
                }
                mIsFileIsBlocked = true;
            }
            else if (mResultToDisplay.Contains("#") && mResultToDisplay.Contains("valtano"))
            {
                // Stores 0 under the paid key before parsing, so GetStatusOfPaidApp returns false
                // from now on even if parsing fails.
                PlayerPrefs.SetInt(mPaidAppCheckPrefeb, 0);

                try
                {
                    // Fields are '#'-separated; most are key=value, and Split('=')[1] keeps the
                    // text after the first '='. For example, " x = abc " yields "abc". A missing
                    // field throws into the empty catch, which keeps any settings saved before it.
                    string[] mSplitted = www.text.Split('#');

                    string mShowStatusWall = mSplitted[0].Split('=')[1].TrimStart().TrimEnd();
                    SetWallShowStatus(mShowStatusWall);
                    string mFacebookShow = mSplitted[1].Split('=')[1].TrimStart().TrimEnd();

                    SetShowFacebook(mFacebookShow);
                    // The third field is stored whole, without splitting on '='.
                    SetFacebookId(mSplitted[2]);

                    string mGoogleId = mSplitted[3].Split('=')[1].TrimStart().TrimEnd();

                    // Values of two characters or fewer are skipped, so the stored or built-in
                    // identifier stays in use.
                    if (mGoogleId.Length > 2)
                    {
                        SetGoogleId(mGoogleId);
                    }

                    string mGoogleAdWAit = mSplitted[4].Split('=')[1].TrimStart().TrimEnd();

                    if (mGoogleAdWAit.Length > 2)
                    {
                        SetWaitForGoolgeAd(mGoogleAdWAit);
                    }

                    string mMobvistapUnitId = mSplitted[5].Split('=')[1].TrimStart().TrimEnd();

                    if (mMobvistapUnitId.Length > 2)
                    {
                        SetMobivistaUnitId(mMobvistapUnitId);
                    }

                    string mMVAPPId = mSplitted[6].Split('=')[1].TrimStart().TrimEnd();

                    if (mMVAPPId.Length > 2)
                    {
                        SetMVAPpId(mMVAPPId);
                    }

                    // A non-numeric value makes int.Parse throw; since this is the last field,
                    // everything else is already saved.
                    SetGoogleShowPercentage(int.Parse(mSplitted[7].Split('=')[1].TrimStart().TrimEnd()));
                }
                catch (System.Exception)
                {
                }



            }
        }

        // A one-time report for "full" package names: the suffix is "buy" when the installer name
        // contains the store ID, and "cracked" otherwise.
        if (PlayerPrefs.GetInt("BuyNotified", 0) == 0 && AlertHandlerPlugin.GetInstance().GetPackageName().ToLower().Contains("full"))
        {
            PlayerPrefs.SetInt("BuyNotified", 1);
            LoadTextFromServer mLoadTextFromServer = new LoadTextFromServer();

            string mURL = "http://www.adserver.example/app_content/promotion/installed_confirmation.php?papp=com.example.storeapp&ccode=91&platform=android&capp=";

            mInstallerPackage = AlertHandlerPlugin.GetInstance().getInstallerAppName();
            
            if (mInstallerPackage.Contains(GetGooglePlayPackageID()))
            {
                mLoadTextFromServer.StartTextLoadingWithoutEvent(mURL + AlertHandlerPlugin.GetInstance().GetPackageName() + "buy", this);
            }
            else
            {
                mLoadTextFromServer.StartTextLoadingWithoutEvent(mURL + AlertHandlerPlugin.GetInstance().GetPackageName() + "cracked", this);
            }
        }
    }

    /// <summary>
    /// The first caller of this or StartTimer claims mStopStartAds; later calls do nothing.
    /// </summary>
    public void adsLoaded()
    {
        if (!mStopStartAds)
        {
            mStopStartAds = true;
            
            RequestElnonorAdsFull.GetInstance().ShowInterstitial();
        }
    }
	
	/// <summary>
	/// Registered on _mClosedAd; mSceneName is set to null so a later timer or callback cannot
	/// reload the scene.
	/// </summary>
	public void callBackFromGoogleAds()
	{
        if (mSceneName != null)
        {
            Application.LoadLevel(mSceneName);
            mSceneName = null; 
        }
	}
	
	/// <summary>
	/// Fallback: if no interstitial request claimed mStopStartAds within 7 s, the scene loads
	/// anyway.
	/// </summary>
	IEnumerator StartTimer()
	{
		yield return new WaitForSeconds(7f);
		
		if(!mStopStartAds)
		{
			mStopStartAds = true;
			
            if (mSceneName != null)
            {
                Application.LoadLevel(mSceneName);
                mSceneName = null; 
            }
		}        
	}

    void Update()
    {
    }

    void OnDestroy()
    {
        RequestElnonorAdsFull._mClosedAd -= callBackFromGoogleAds;
    }

    /// <summary>
    /// Each getter returns the value saved from the server under its key, or the built-in constant
    /// if none was saved.
    /// </summary>
    public static string GetGoogleId()
    {
        return PlayerPrefs.GetString("GOOGLE_AD", GOOGLE_INTERESTITIAL);
    }

    public static string GetGoogleBannerId()
    {
        return PlayerPrefs.GetString("GOOGLE_BANNER_ID", GOOGLE_BANNER);
    }

    public static void SetGoogleId(string aId)
    {
        PlayerPrefs.SetString("GOOGLE_AD", aId);
    }

    public static string GetFacebookId()
    {
        return PlayerPrefs.GetString("FACEBOOK_ID", FACEBOOK_ID);
    }

    public static void SetFacebookId(string aId)
    {
        PlayerPrefs.SetString("FACEBOOK_ID", aId);
    }

    /// <summary>
    /// Default "0", so this stays false until the server sends a value containing "1".
    /// </summary>
    public static bool IsShowGift()
    {
        if (PlayerPrefs.GetString("WALL_SHOW_STATUS", "0").Contains("1"))
        {
            return true;
        }
        return false;
    }

    public static void SetWallShowStatus(string aId)
    {
        PlayerPrefs.SetString("WALL_SHOW_STATUS", aId);
    }

    /// <summary>
    /// Returns the raw string; callers test it with Contains("1"), and the default "1" enables
    /// Facebook ads.
    /// </summary>
    public static string IsShowFacebook()
    {
        return PlayerPrefs.GetString("FACEBOOK_SHOW_STATUS", "1");
    }

    public static void SetShowFacebook(string aId)
    {
        PlayerPrefs.SetString("FACEBOOK_SHOW_STATUS", aId);
    }

    /// <summary>
    /// Default "1", so Timer delays Facebook in favour of Google until the server says otherwise.
    /// </summary>
    public static bool IsWaitForGoogleAd()
    {
        if (PlayerPrefs.GetString("WAIT_FOR_GOOGLE_AD", "1").Contains("1"))
        {
            return true;
        }
        return false;
    }

    public static void SetWaitForGoolgeAd(string aId)
    {
        PlayerPrefs.SetString("WAIT_FOR_GOOGLE_AD", aId);
    }

    public static string GetMobivistaUnitId()
    {
        return PlayerPrefs.GetString("WALL_APP_MOBVISTA", MOBVISTA_APP_WALL_UNIT_ID);
    }

    public static void SetMobivistaUnitId(string aId)
    {
        PlayerPrefs.SetString("WALL_APP_MOBVISTA", aId);
    }

    public static string GetMVAPpId()
    {
        return PlayerPrefs.GetString("MOBVISTA_APP_ID", MOBVISTA_APP_ID);
    }

    public static void SetMVAPpId(string aId)
    {
        PlayerPrefs.SetString("MOBVISTA_APP_ID", aId);
    }

    /// <summary>
    /// Default 11; ShowInterstitial adds 1 and compares it with a roll of 1 to 10, so the default
    /// always favours Google.
    /// </summary>
    public static int GetGoogleShowPercentage()
    {
        return PlayerPrefs.GetInt("GOOGLE_PERCENTAGE", 11);
    }

    public static void SetGoogleShowPercentage(int aPercentage)
    {
        PlayerPrefs.SetInt("GOOGLE_PERCENTAGE", aPercentage);
    }

    /// <summary>
    /// Queries the Android PackageManager through JNI; getPackageInfo throws for an unknown
    /// package, and that exception becomes false.
    /// </summary>
    public static bool IsPackageInstalled(string aPackageName)
    {
        AndroidJavaClass mUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mActivity = mUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // With no current activity, for example outside an Android player, it reports the package
        // as not installed.
        if (mActivity == null)
        {
            return false;
        }

        AndroidJavaObject mPackageManager = mActivity.Call<AndroidJavaObject>("getPackageManager");
        int mFlags = new AndroidJavaClass("android.content.pm.PackageManager").GetStatic<int>("GET_ACTIVITIES");

        try
        {
            mPackageManager.Call<AndroidJavaObject>("getPackageInfo", aPackageName, mFlags);
            return true;
        }
        catch
        {
            return false;
        }
    }

}
