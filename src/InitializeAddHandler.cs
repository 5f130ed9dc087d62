/*
 * Holds static settings that other ad code reads: ad unit identifiers, reporting endpoints, a
 * start timing value and two version flags; its Unity lifecycle methods have empty bodies.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class InitializeAddHandler : MonoBehaviour
{
	void Awake ()
	{
	}

    public static string _Screen = string.Empty;
    public static string _FullScreenGoogleId = "YOUR_ADMOB_FULLSCREEN_ID";
    public static string _BannerAddGoogleId = "YOUR_ADMOB_BANNER_ID";

    public static string URL_TO_GET_INSTALLER_NAME = "http://www.adserver.example/full_file_ads/get_installer_name.php?p=";
    public static string URL_TO_HIT_ON_SERVER = "http://www.adserver.example/app_content/promotion/installed_confirmation.php?papp=com.example.storeapp&ccode=91&platform=android&capp=";
    /// <summary>
    /// StartAdsHandler sets this to 1 when the ad-visibility server answers with a single "4".
    /// </summary>
    public static int mBeginingTiming = 1;

    public static bool mHandlerPaidAppVersion;

    public static bool mIsApplicationFullVersion;



	void GetGoogleRequest()
	{
	}
	
	void Update ()
	{
		try
		{
		}
		catch(Exception)
		{
		}
	}
}
