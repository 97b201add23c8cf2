// Stand-ins for the ad and sign-in SDKs (GoogleMobileAds, AudienceNetwork, Unity Ads, Vungle,
// Facebook): no ad is fetched or shown; an ad "loads" when asked, a shown rewarded ad completes
// at once, and each network's NoFill switch (set only by a test) makes it have no ad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static bool NoFill;
		public static void Initialize(string appId) { Debug.Log("Admob init " + appId); }
	}
	public class AdRequest { public class Builder { public AdRequest Build() { return new AdRequest(); } } }
	public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
	public enum AdPosition { Bottom }
	public class Reward : EventArgs { }
	public class BannerView
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest request) { loaded = !MobileAds.NoFill; if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty); }
		public void Show() { if (loaded) Debug.Log("Admob banner shown"); }
	}
	public class InterstitialAd
	{
		bool loaded;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = !MobileAds.NoFill; }
		public bool IsLoaded() { return loaded; }
		public void Show() { loaded = false; Debug.Log("Admob interstitial shown"); }
		public void Destroy() { loaded = false; }
	}
	public class RewardBasedVideoAd
	{
		bool loaded;
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public event EventHandler<Reward> OnAdRewarded;
		public void LoadAd(AdRequest request, string adUnitId) { loaded = !MobileAds.NoFill; }
		public bool IsLoaded() { return loaded; }
		/// <summary>
		/// Raises OnAdRewarded at once with a Reward whose type and amount are unset, whereas the
		/// real rewarded video pays only after it is watched.
		/// </summary>
		public void Show() { loaded = false; Debug.Log("Admob rewarded shown"); OnAdRewarded?.Invoke(this, new Reward()); }
	}
}

namespace AudienceNetwork
{
	public static class AdSettings { public static bool NoFill; }
	public enum AdSize { BANNER_HEIGHT_50 }
	public enum AdPosition { BOTTOM }
	public abstract class FANAd
	{
		public void Register(GameObject gameObject) { }
		public void LoadAd() { if (!AdSettings.NoFill) Loaded(); }
		protected abstract void Loaded();
	}
	public class AdView : FANAd
	{
		public Action AdViewDidLoad;
		public AdView(string placementId, AdSize size) { }
		protected override void Loaded() { AdViewDidLoad?.Invoke(); }
		public void Show(AdPosition position) { Debug.Log("Audience Network banner shown"); }
		public void Dispose() { }
		public static implicit operator bool(AdView v) { return v != null; }
	}
	public class InterstitialAd : FANAd
	{
		public Action InterstitialAdDidLoad, InterstitialAdDidClose;
		public InterstitialAd(string placementId) { }
		protected override void Loaded() { InterstitialAdDidLoad?.Invoke(); }
		public void Show() { Debug.Log("Audience Network interstitial shown"); InterstitialAdDidClose?.Invoke(); }
	}
	public class RewardedVideoAd : FANAd
	{
		public Action RewardedVideoAdDidLoad, RewardedVideoAdComplete, RewardedVideoAdDidClose;
		public RewardedVideoAd(string placementId) { }
		protected override void Loaded() { RewardedVideoAdDidLoad?.Invoke(); }
		/// <summary>
		/// Completes and closes at once on Show, even with NoFill set, while the real Audience
		/// Network ad reports these only after playback.
		/// </summary>
		public void Show() { Debug.Log("Audience Network rewarded shown"); RewardedVideoAdComplete?.Invoke(); RewardedVideoAdDidClose?.Invoke(); }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions { public Action<ShowResult> resultCallback; }
	public static class Advertisement
	{
		public static bool NoFill;
		static bool initialized;
		public static void Initialize(string gameId, bool testMode) { initialized = true; }
		public static bool IsReady(string placementId) { return initialized && !NoFill; }
		public static void Show(string placementId, ShowOptions options = null)
		{
			Debug.Log("Unity Ads " + placementId + " shown");
			// Reports Finished at once without checking IsReady, where Unity Ads reports the
			// result only when the shown ad ends.
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
		public static class Banner
		{
			public static void Show(string placementId) { Debug.Log("Unity Ads banner " + placementId + " shown"); }
		}
	}
}

public class AdFinishedEventArgs : EventArgs { }

public static class Vungle
{
	public static bool NoFill;
	static readonly HashSet<string> placements = new HashSet<string>();
	public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
	public static void init(string appId, string[] placementIds) { placements.UnionWith(placementIds); }
	public static bool isAdvertAvailable(string placementId) { return !NoFill && placements.Contains(placementId); }
	public static void loadAd(string placementId) { placements.Add(placementId); }
	public static void playAd(string placementId)
	{
		Debug.Log("Vungle " + placementId + " shown");
		// Reports the ad finished at once, even for a placement isAdvertAvailable refuses; Vungle
		// raises this only after the ad closes.
		onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs());
	}
}

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public static class FB
	{
		public static bool IsInitialized;
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}
		public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }
	}
}
