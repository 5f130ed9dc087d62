// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api). No ad is fetched or shown: a load
// succeeds after one second of game time, as over the network; showing prints and then closes at once
// as when the player closes the ad, and a banner prints when it is shown or hidden.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is dropped here, unlike the plugin's builder, which adds it to the
            /// request.
            /// </summary>
            public Builder AddTestDevice(string aDeviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        private readonly string mAdUnitId;
        private bool mIsLoaded;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public InterstitialAd(string aAdUnitId) { mAdUnitId = aAdUnitId; }

        public void LoadAd(AdRequest aRequest)
        {
            EngineHost.After(1, delegate
            {
                mIsLoaded = true;
                if (AdLoaded != null)
                {
                    AdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded() { return mIsLoaded; }

        /// <summary>
        /// This raises AdClosed even when no ad has loaded; the plugin shows nothing then.
        /// </summary>
        public void Show()
        {
            EngineHost.Print("ad: interstitial " + mAdUnitId + " shown");
            mIsLoaded = false;
            if (AdClosed != null)
            {
                AdClosed(this, EventArgs.Empty);
            }
        }
    }

    public class BannerView
    {
        private readonly AdPosition mPosition;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public BannerView(string aAdUnitId, AdSize aSize, AdPosition aPosition) { mPosition = aPosition; }

        public void LoadAd(AdRequest aRequest)
        {
            EngineHost.After(1, delegate
            {
                if (AdLoaded != null)
                {
                    AdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public void Show() { EngineHost.Print("ad: banner shown at " + mPosition); }

        public void Hide() { EngineHost.Print("ad: banner hidden at " + mPosition); }
    }
}
