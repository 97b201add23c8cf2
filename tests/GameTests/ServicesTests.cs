/*
 * Exercises store purchases and the ad and Facebook services against stubbed networks, whose
 * static NoFill flags make a network report no ad. Each test that sets such a flag clears it in a
 * finally block, because the static flag would otherwise carry over into later tests.
 */
using System;
using LormeTix;
using UnityEngine;
using Xunit;
using static Game;

public class ServicesTests
{
	[Fact]
	public void UnpaidPurchaseIsLoggedAndGrantsNothing()
	{
		Start();
		// Payment is not enabled here, so every purchase fails, no coins are granted and Pack0
		// stays visible.
		var log = Output(() => Do("click Pack3", "click Pack0", "click Pack1"));
		Assert.Contains("Purchase of gamecoin_099_700 failed", log);
		Assert.Equal(0, CoinManager.coinmanger.Coin);
		Assert.Equal(0, Int.SLx2Coin);
		Assert.True(Find("Pack0").activeSelf);
	}

	[Fact]
	public void PaidPurchasesGrantWhatEachPackSays()
	{
		Start();
		Store.PayForTests(true);
		Do("click Pack0", "click Pack0");
		Assert.False(Find("Pack0").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("PremiumPack"));
		Do("click Pack1");
		Assert.Equal(10, Int.SLx2Coin);
		Assert.Equal("x10", Get<AddCoin>("Pack1").LabelSL.text);
		Assert.Equal(2, gc.xCoin);
		Do("click Pack2");
		Assert.Equal(0, CoinManager.coinmanger.Coin);
		// Packs 3 to 7 each add a fixed coin amount, and the running total is checked after each
		// click: 700, 3100, 6700, 15200, 31200.
		int coins = 0;
		foreach (var (pack, amount) in new[] { (3, 700), (4, 2400), (5, 3600), (6, 8500), (7, 16000) })
		{
			Do("click Pack" + pack);
			coins += amount;
			Assert.Equal(coins, CoinManager.coinmanger.Coin);
		}
		// Pack0 is still hidden after a restart, so the premium purchase has been persisted.
		Restart();
		Assert.False(Find("Pack0").activeSelf);
	}

	[Fact]
	public void RewardedAdFallsBackWhenANetworkHasNoAd()
	{
		AudienceNetwork.AdSettings.NoFill = true;
		try
		{
			Start();
			// With Audience Network forced to no fill, Unity Ads serves the doubled day-one
			// reward, so 100 becomes 200.
			var log = Output(() => Do("click BtnClaimDailyX2", "wait 1"));
			Assert.Contains("Unity Ads rewardedVideo shown", log);
			Assert.DoesNotContain("Audience Network rewarded", log);
			Assert.Equal(200, CoinManager.coinmanger.Coin);
		}
		finally { AudienceNetwork.AdSettings.NoFill = false; }
	}

	[Fact]
	public void InterstitialTriesTheChosenNetworkFirstAndWaitsItsGap()
	{
		Start();
		var ads = LormeTixServices.instance.ads;
		// Before the gap is shortened, the interstitial call shows nothing.
		Assert.DoesNotContain("shown", Output(ads.ShowIntersitial));
		ads.SetTimeShowAds(0.2f);
		ads.SetAdsType(2);
		Assert.Contains("Unity Ads video shown", Output(ads.ShowIntersitial));
		// A second call straight after a shown ad falls inside the 0.2 s gap and shows nothing.
		// The later 0.3 s wait clears the gap.
		Assert.DoesNotContain("shown", Output(ads.ShowIntersitial));
		Vungle.NoFill = true;
		try
		{
			ads.SetAdsType(3);
			Do("wait 0.3");
			Assert.Contains("Admob interstitial shown", Output(ads.ShowIntersitial));
		}
		finally { Vungle.NoFill = false; }
	}

	[Fact]
	public void BannerComesFromTheNextNetworkWhenAdmobHasNone()
	{
		GoogleMobileAds.Api.MobileAds.NoFill = true;
		try
		{
			Start();
			Assert.Contains("Audience Network banner shown", Output(LormeTixServices.instance.ads.ShowBanner));
		}
		finally { GoogleMobileAds.Api.MobileAds.NoFill = false; }
	}

	[Fact]
	public void FacebookInitialisesOnceThenOnlyActivates()
	{
		Facebook.Unity.FB.IsInitialized = false;
		Assert.Contains("OnInitComplete", Output(() => Start()));
		// Replay followed by two engine steps starts the scene again, which now only activates the
		// already initialised SDK.
		var log = Output(() => { MenuControl.menucontrol.Replay(); Engine.Step(); Engine.Step(); });
		Assert.DoesNotContain("OnInitComplete", log);
		Assert.Contains("FB.ActivateApp", log);
	}
}
