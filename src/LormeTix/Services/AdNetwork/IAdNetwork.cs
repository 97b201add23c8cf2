using UnityEngine.Events;

namespace LormeTix.Services.AdNetwork
{
    /// <summary>
    /// One ad network. Each Show returns false when that network has nothing to show, so the caller
    /// can try the next.
    /// </summary>
    public interface IAdNetwork
    {
        void Init();
        bool ShowIntersitial();
        bool IsRewardedReady();
        bool ShowRewarded(UnityEvent onCompletedEvent);
        bool ShowBanner();
    }
}
