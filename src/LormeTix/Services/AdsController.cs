/*
 * Coordinates the four ad network controllers assigned in the inspector and initialises all of
 * them in Start. Banners and rewarded videos follow a fixed fallback order and stop at the first
 * network whose show method returns true. Interstitials are rate-limited by timeShowAds seconds.
 * They start with the network chosen through SetAdsType and then fall back to the other three.
 * Only a successful show resets the timer.
 */
using LormeTix.Services.AdNetwork;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.Services
{
    public class AdsController : MonoBehaviour
    {
        [SerializeField]
        private AdmobController Admob;
        [SerializeField]
        private AudienceNetworkController FacebookAudienceNetwork;
        [SerializeField]
        private UnityAdsController UnityAds;
        [SerializeField]
        private VungleController VungleAds;
        /// <summary>
        /// Minimum number of seconds between interstitials, 90 unless SetTimeShowAds changes it;
        /// lastTimeShowAds starts at 0, so with the default no interstitial is tried before
        /// Time.time reaches 90.
        /// </summary>
        float timeShowAds = 90;
        float lastTimeShowAds;

        UnityEvent onCompleteEvent;


        /// <summary>
        /// Values 0 to 3 match the int passed to SetAdsType.
        /// </summary>
        enum AdType
        {
            Admob,
            AudienceNetwork,
            UnityAds,
            Vungle
        }
        AdType showingAdType;

        // Use this for initialization
        void Start()
        {
            // All four references must be assigned, because every network is initialised whichever
            // one is preferred.
            Admob.Init();
            FacebookAudienceNetwork.Init();
            UnityAds.Init();
            VungleAds.Init();


        }

        public void SetTimeShowAds(float duration)
        {
            timeShowAds = duration;
        }

        public void SetAdsType(int adtype)
        {
            // The int is cast without a check; a value outside 0 to 3 matches no case in
            // ShowIntersitial, so no interstitial is tried.
            showingAdType = (AdType)adtype;
        }

        public void ShowBanner()
        {
            // Order is Admob, Audience Network, Unity Ads, then Vungle, stopping at the first one
            // that shows.
            if (Admob.ShowBanner())
            {
                return;
            }
            if (FacebookAudienceNetwork.ShowBanner())
            {
                return;
            }
            if (UnityAds.ShowBanner())
            {
                return;
            }
            if (VungleAds.ShowBanner())
            {

            }
        }

        public void ShowIntersitial()
        {
            // Example: with the default of 90, an ad shown at 95 allows the next one from 185;
            // when no network shows, lastTimeShowAds stays unchanged, so the next call tries again
            // at once.
            if (Time.time - lastTimeShowAds >= timeShowAds)
            {
                switch (showingAdType)
                {
                    case AdType.Admob:
                        // A network that returns false may start a new load of its own before the
                        // next network is tried.
                        if (Admob.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (FacebookAudienceNetwork.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (UnityAds.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (VungleAds.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        break;
                    case AdType.AudienceNetwork:
                        if (FacebookAudienceNetwork.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (Admob.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (UnityAds.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (VungleAds.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        break;
                    case AdType.UnityAds:
                        if (UnityAds.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (Admob.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (FacebookAudienceNetwork.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (VungleAds.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        break;
                    case AdType.Vungle:
                        if (VungleAds.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (Admob.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (FacebookAudienceNetwork.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        else if (UnityAds.ShowIntersitial())
                        {
                            lastTimeShowAds = Time.time;
                        }
                        break;
                }
            }

        }

        public void ShowRewarded(UnityEvent onCompletedEvent)
        {
            // Order is Audience Network, Unity Ads, then Vungle; Admob is not tried here. Every
            // network that is tried keeps the event, even when it shows nothing.
            if (FacebookAudienceNetwork.ShowRewarded(onCompletedEvent))
            {
                return;
            }
            if (UnityAds.ShowRewarded(onCompletedEvent))
            {
                return;
            }
            if (VungleAds.ShowRewarded(onCompletedEvent))
            {

            }
        }
    }
}
