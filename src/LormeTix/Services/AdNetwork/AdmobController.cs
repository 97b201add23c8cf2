/*
 * Wraps the Google Mobile Ads SDK behind IAdNetwork. Init starts the SDK with the app ID, requests
 * a bottom smart banner and an interstitial, and registers the reward handler before loading a
 * rewarded video. Each show method returns false when nothing is loaded, so the caller can try
 * another network. On that failure, the interstitial and rewarded paths also start a fresh load.
 * The completion event passed to ShowRewarded is kept and invoked when the SDK reports a reward.
 */
using UnityEngine;
using UnityEngine.Events;

namespace LormeTix.Services.AdNetwork
{
    public class AdmobController : MonoBehaviour, IAdNetwork
    {
        GoogleMobileAds.Api.BannerView bannerView;
        bool isBannerLoaded;
        GoogleMobileAds.Api.InterstitialAd interstitialAd;
        /// <summary>
        /// RewardBasedVideoAd is a shared SDK instance, taken in Init rather than created here.
        /// </summary>
        GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;

        private UnityEvent onCompletedEvent;

        string appID = "YOUR_ADMOB_APP_ID";
        string bannerID = string.Empty;
        string intersitialID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        string rewardedID = "YOUR_ADMOB_REWARDED_UNIT_ID";

        public void Init()
        {
            GoogleMobileAds.Api.MobileAds.Initialize(appID);
            AdmobRequestBanner();
            AdmobRequestInterstitial();
            rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
            // The handler is attached once; every later load reuses the same instance and handler.
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            AdmobRequestRewardBasedVideo();
        }

        public bool ShowIntersitial()
        {
            // A shown interstitial stays held until a later call finds it not loaded and requests
            // a replacement.
            if (interstitialAd != null && interstitialAd.IsLoaded())
            {
                interstitialAd.Show();
                return true;
            }
            AdmobRequestInterstitial();
            return false;
        }

        public bool IsRewardedReady()
        {
            return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
        }

        public bool ShowRewarded(UnityEvent onCompletedEvent)
        {
            // The event is stored even when no video is shown, so a later reward invokes the most
            // recent event passed in.
            this.onCompletedEvent = onCompletedEvent;
            if (IsRewardedReady())
            {
                rewardBasedVideo.Show();
                return true;
            }
            AdmobRequestRewardBasedVideo();
            return false;
        }

        public bool ShowBanner()
        {
            if (bannerView != null && isBannerLoaded)
            {
                bannerView.Show();
                return true;
            }
            return false;
        }

        private void AdmobRequestBanner()
        {

            bannerView = new GoogleMobileAds.Api.BannerView(bannerID, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
            // Only a loaded banner is shown; until then ShowBanner returns false so another network
            // can show its own.
            bannerView.OnAdLoaded += (sender, args) => isBannerLoaded = true;
            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }

        /// <summary>
        /// Any interstitial already held is destroyed, and a new object is made for each request.
        /// </summary>
        private void AdmobRequestInterstitial()
        {
            // A new interstitial object is made for every request; the one already held is destroyed.
            if (interstitialAd != null)
            {
                interstitialAd.Destroy();
            }
            interstitialAd = new GoogleMobileAds.Api.InterstitialAd(intersitialID);

            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
            interstitialAd.LoadAd(request);
        }

        private void AdmobRequestRewardBasedVideo()
        {
            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, rewardedID);
        }

        /// <summary>
        /// Runs from the SDK's OnAdRewarded, which fires when the user earns the reward rather than
        /// when the ad closes.
        /// </summary>
        public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
        {
            if (onCompletedEvent != null)
                onCompletedEvent.Invoke();
        }


    }
}
