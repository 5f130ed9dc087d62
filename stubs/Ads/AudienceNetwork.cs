// Stand-in for the Audience Network SDK's interstitial and rewarded video ads. No ad is fetched or
// shown: a load succeeds after one second of game time, as over the network (unless the ad is disposed
// first); showing prints and then closes at once as when the player closes the ad. The callback types
// are the SDK's own, in src/AudienceNetwork/.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        private readonly string mPlacementId;
        private bool mIsLoaded;
        private bool mIsDisposed;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClose;
        public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClick;

        public InterstitialAd(string aPlacementId) { mPlacementId = aPlacementId; }

        public void Register(GameObject aGameObject) { }

        public bool LoadAd()
        {
            EngineHost.After(1, delegate
            {
                if (!mIsDisposed)
                {
                    mIsLoaded = true;
                    if (InterstitialAdDidLoad != null)
                    {
                        InterstitialAdDidLoad();
                    }
                }
            });
            return true;
        }

        public bool Show()
        {
            if (!mIsLoaded)
            {
                return false;
            }
            EngineHost.Print("ad: audience network interstitial " + mPlacementId + " shown");
            mIsLoaded = false;
            if (InterstitialAdDidClose != null)
            {
                InterstitialAdDidClose();
            }
            return true;
        }

        public void Dispose()
        {
            mIsDisposed = true;
            mIsLoaded = false;
        }
    }

    public class RewardedVideoAd
    {
        private readonly string mPlacementId;

        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad;
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdWillLogImpression;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClick;

        public RewardedVideoAd(string aPlacementId) { mPlacementId = aPlacementId; }

        public void Register(GameObject aGameObject) { }

        public bool LoadAd()
        {
            EngineHost.After(1, delegate
            {
                EngineHost.Print("ad: rewarded video " + mPlacementId + " loaded");
                if (RewardedVideoAdDidLoad != null)
                {
                    RewardedVideoAdDidLoad();
                }
            });
            return true;
        }
    }
}
