/*
 * Uses Unity Ads through IAdNetwork with three placements, named "video", "rewardedVideo" and
 * "banner". Each show method checks readiness for its placement and returns false when it is not
 * ready, so the caller can try another network. Only the rewarded show passes a result callback,
 * and only a Finished result invokes the completion event.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

namespace LormeTix.Services.AdNetwork
{
    public class UnityAdsController : MonoBehaviour, IAdNetwork
    {
        string unityGameID = "YOUR_UNITY_ADS_GAME_ID";
        private UnityEvent onCompletedEvent = new UnityEvent();

        public void Init()
        {
            // The false argument starts the SDK outside test mode.
            Advertisement.Initialize(unityGameID, false);
        }

        public bool ShowIntersitial()
        {
            if (Advertisement.IsReady("video"))
            {
                Advertisement.Show("video");
                return true;
            }
            return false;
        }

        public bool IsRewardedReady()
        {
            return Advertisement.IsReady("rewardedVideo");
        }

        public bool ShowRewarded(UnityEvent onCompletedEvent)
        {
            // Stored before the readiness check, so it is replaced even when no ad is shown.
            this.onCompletedEvent = onCompletedEvent;
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
                return true;
            }
            return false;
        }
        
        void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    if (onCompletedEvent != null)
                        onCompletedEvent.Invoke();
                    break;
                // Skipped and Failed results are only logged; the completion event is not invoked
                // for them.
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
        }

        public bool ShowBanner()
        {
            if (Advertisement.IsReady("banner"))
            {
                Advertisement.Banner.Show("banner");
                return true;
            }

            return false;
        }
    }
}
