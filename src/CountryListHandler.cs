/*
 * Shows a native Android country-picker dialog and passes the picked country back to C#
 * subscribers. showCountryList marks the dialog visible, gets Unity's current activity and calls
 * showCountryListDialog on a Java helper, passing a CountrySelectionCallback proxy. When the Java
 * side calls selectedCountry on that proxy, it routes the name to the lazily created singleton's
 * sendCallback. sendCallback raises _mEventCountryList and then clears the visibility flag.
 */
using UnityEngine;

public class CountryListHandler
{
    //-------------------------------------------------------------------------
    public static CountryListHandler mInstance   = null;

    /// <summary>
    /// Static, so IsVisible reports one shared state: true from showCountryList until a selection
    /// arrives through sendCallback.
    /// </summary>
    private static bool mIsDialogVisible = false;

    public static AndroidJavaClass jc = null;

    //-------------------------------------------------------------------------
    public delegate void selectedCountry(string aCountryName);
    public event selectedCountry _mEventCountryList;

    //-------------------------------------------------------------------------
    public bool IsVisible()
    {
        return mIsDialogVisible;
    }

    //-------------------------------------------------------------------------
    public void sendCallback(string aName)
    {
        if (_mEventCountryList != null)
        {
            Debug.Log("Country name is " + aName);
            _mEventCountryList(aName);
        }
        else
        {
            Debug.Log("Country name is abc " + aName);
        }
        // Reset whether or not anyone subscribed, so IsVisible returns false once a country has
        // come back.
        mIsDialogVisible = false;
    }

    //-------------------------------------------------------------------------
    private class CountrySelectionCallback : AndroidJavaProxy
    {
        /// <summary>
        /// The interface name given to base must match the Java callback interface, or the Java
        /// call cannot be routed here.
        /// </summary>
        public CountrySelectionCallback() : base("com.outsource.utility.ICountryListCallback")
        {   
        }

        /// <summary>
        /// AndroidJavaProxy dispatches Java calls by method name, so this name must match the Java
        /// interface method exactly.
        /// </summary>
        public void selectedCountry(string aCountry)
        {
            CountryListHandler.GetInstance().sendCallback(aCountry);
        }
    }

    //-------------------------------------------------------------------------
    public static CountryListHandler GetInstance()
    {
        // Created on first use; the proxy callback depends on this to reach the same instance that
        // subscribers attached to.
        if (mInstance == null)
        {
            mInstance   = new CountryListHandler();
        }
        return mInstance;
    }

    //-------------------------------------------------------------------------
    public void showCountryList()
    {
        mIsDialogVisible = true;
        jc                       = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject alert  = new AndroidJavaObject("com.outsource.utility.CoutnryListHandler");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Returns straight away; the selection comes back later through the proxy.
        alert.Call("showCountryListDialog", currentActivity, new CountrySelectionCallback());
    }
}
