/*
 * Drives the Audience Network SDK behind IAdNetwork. Init creates, registers and loads a banner,
 * an interstitial and a rewarded video, and each one sets its own loaded flag in its load
 * callback. A show method checks only that flag, clears it before showing, and otherwise returns
 * false so the caller can fall back. Closing an interstitial or a rewarded video loads the next
 * one. The completion event passed to ShowRewarded is invoked when the rewarded video reports
 * completion.
 */
using AudienceNetwork;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.Services.AdNetwork
{
    public class AudienceNetworkController : MonoBehaviour, IAdNetwork
    {
        InterstitialAd interstitialAdFAN;
        RewardedVideoAd rewardedVideoAdFAN;
        AdView bannerAdFAN;

        /// <summary>
        /// Set only by the SDK load callbacks, and cleared for interstitial and rewarded ads when
        /// shown, so each of those two flags means one loaded ad not yet used.
        /// </summary>
        bool isFANInterLoaded;
        bool isFANRewardLoaded;
        bool isFANBannerLoaded;

        private UnityEvent onCompletedEvent = new UnityEvent();

        string FANIntersitial = "YOUR_FAN_INTERSTITIAL_PLACEMENT_ID";
        string FANRewarded = "YOUR_FAN_REWARDED_PLACEMENT_ID";
        string FANBanner = string.Empty;

        #region IAdNetwork implementation
        public void Init()
        {
            // Calling Init again disposes the existing banner before a new one is made.
            if (bannerAdFAN)
            {
                bannerAdFAN.Dispose();
            }
            bannerAdFAN = new AdView(FANBanner, AdSize.BANNER_HEIGHT_50);
            // Each ad is registered with this GameObject before LoadAd is called.
            bannerAdFAN.Register(gameObject);
            bannerAdFAN.AdViewDidLoad = delegate
            {
                isFANBannerLoaded = true;
            };
            bannerAdFAN.LoadAd();

            interstitialAdFAN = new InterstitialAd(FANIntersitial);
            interstitialAdFAN.Register(gameObject);
            interstitialAdFAN.InterstitialAdDidLoad = delegate { isFANInterLoaded = true; };
            interstitialAdFAN.InterstitialAdDidClose = delegate { interstitialAdFAN.LoadAd(); };          
            interstitialAdFAN.LoadAd();

            rewardedVideoAdFAN = new RewardedVideoAd(FANRewarded);
            rewardedVideoAdFAN.Register(gameObject);
            rewardedVideoAdFAN.RewardedVideoAdDidLoad = delegate { isFANRewardLoaded = true; };
            rewardedVideoAdFAN.RewardedVideoAdComplete = delegate
            {
                if (onCompletedEvent != null)
                    onCompletedEvent.Invoke();
            };
            rewardedVideoAdFAN.RewardedVideoAdDidClose = delegate { rewardedVideoAdFAN.LoadAd(); };
            rewardedVideoAdFAN.LoadAd();
        }

        public bool ShowIntersitial()
        {
            if (isFANInterLoaded)
            {
                isFANInterLoaded = false;
                interstitialAdFAN.Show();
                return true;
            }
            // A failed show also starts a new load, so a later call can succeed.
            interstitialAdFAN.LoadAd();

            return false;
        }

        public bool IsRewardedReady()
        {
            return isFANRewardLoaded;
        }

        public bool ShowRewarded(UnityEvent onCompletedEvent)
        {
            this.onCompletedEvent = onCompletedEvent;
            if (isFANRewardLoaded)
            {
                isFANRewardLoaded = false;
                rewardedVideoAdFAN.Show();
                return true;
            }

            rewardedVideoAdFAN.LoadAd();
            return false;
        }

        public bool ShowBanner()
        {
            // The banner flag is not cleared on show, so the same loaded banner can be shown
            // again.
            if (isFANBannerLoaded)
            {
                bannerAdFAN.Show(AdPosition.BOTTOM);
                return true;
            }

            return false;
        }
        #endregion
    }
}
