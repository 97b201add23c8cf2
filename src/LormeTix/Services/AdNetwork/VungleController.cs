/*
 * Implements IAdNetwork with the Vungle SDK, initialising it with the interstitial and rewarded
 * placement IDs and listening for finished ads. Each show method plays a placement only when it
 * reports an available advert, and otherwise returns false for the caller's fallback. The finish
 * listener invokes the completion event only for the rewarded placement, so a finished
 * interstitial or banner grants no reward.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.Services.AdNetwork
{
    public class VungleController : MonoBehaviour, IAdNetwork
    {
        string vungleAppID = "YOUR_VUNGLE_APP_ID";
        string vungleIntersititalAdId = "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT_ID";
        string vungleRewardedAdId = "YOUR_VUNGLE_REWARDED_PLACEMENT_ID";
        string vungleBannerAdId = "YOUR_VUNGLE_BANNER_PLACEMENT_ID";
        
        private UnityEvent onCompletedEvent = new UnityEvent();

        public void Init()
        {
            Vungle.init(vungleAppID, new string[] { vungleIntersititalAdId, vungleRewardedAdId});
            // A single handler covers every placement, and a new one is added on each Init call.
            Vungle.onAdFinishedEvent += (placementID, args) =>
            {
                if (placementID.Equals(vungleRewardedAdId))
                {
                    if (onCompletedEvent != null)
                        onCompletedEvent.Invoke();
                }
            };
        }

        public bool ShowIntersitial()
        {
            if (Vungle.isAdvertAvailable(vungleIntersititalAdId))
            {
                Vungle.playAd(vungleIntersititalAdId);
                return true;
            }
            return false;
        }

        public bool IsRewardedReady()
        {
            return Vungle.isAdvertAvailable(vungleRewardedAdId);
        }

        public bool ShowRewarded(UnityEvent onCompletedEvent)
        {
            // Stored before the availability check, so it is replaced even when nothing plays.
            this.onCompletedEvent = onCompletedEvent;
            if (Vungle.isAdvertAvailable(vungleRewardedAdId))
            {
                Vungle.playAd(vungleRewardedAdId);
                // Requests the next rewarded ad right after this one is played.
                Vungle.loadAd(vungleRewardedAdId);
                return true;
            }
            return false;
        }

        public bool ShowBanner()
        {
            if (Vungle.isAdvertAvailable(vungleBannerAdId))
            {
                Vungle.playAd(vungleBannerAdId);
                return true;
            }

            return false;
        }
    }
}
