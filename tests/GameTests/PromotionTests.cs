using System;
using System.IO;
using LormeTix.CrossPromotion;
using UnityEngine;
using Xunit;
using static Game;

public class PromotionTests
{
	static void ServePromotion()
	{
		var promo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/promo/"));
		Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", "https://promo.example/=file://" + promo);
	}

	static string Launch()
	{
		return Output(() =>
		{
			ServePromotion();
			Restart();
			Engine.Run(0.5f);
		});
	}

	[Fact]
	public void PromotedGameIsFetchedAndShownOncePerLaunch()
	{
		Start();
		var log = Launch();
		Assert.Contains("Show Banner", log);
		Assert.True(Find("PanelVideo").activeSelf);
		Assert.Equal(320, Get<VideoControl>("VideoControl").sprBanner.width);
		Assert.NotNull(Get<VideoControl>("VideoControl").sprIcon.sprite2D);
		Assert.Equal(Path.Combine(SaveDir, "video-skyrunner.mp4"), Get<VideoControl>("VideoControl").videoPlayer.url);
		Assert.Contains("OpenURL: https://store.example/details?id=com.example.skyrunner", Output(() => Do("click BtnCrossPromotion")));
		Do("click BtnHideVideo");
		Assert.False(Find("PanelVideo").activeSelf);
		MenuControl.menucontrol.Replay();
		Engine.Step();
		Assert.False(Find("PanelVideo").activeSelf);
	}

	[Fact]
	public void PromotedGameRotatesEveryThirdLaunchAndKeepsItsVideo()
	{
		Start();
		var first = Launch();
		Assert.Contains("Loading: https://promo.example/video-skyrunner.mp4", first);
		Assert.DoesNotContain("Loading: https://promo.example/video-skyrunner.mp4", Launch());
		Assert.Contains("Downloading Banner com.example.puzzlebox", Launch());
		Assert.Equal(1, PlayerPrefs.GetInt("ShowingPackage"));
		Assert.Equal("https://store.example/details?id=com.example.puzzlebox", Controller.instance.GetStoreURL());
	}

	[Fact]
	public void WithoutTheAddressTheFetchFailsAndIsTriedAgainForTheSceneThatIsOpen()
	{
		Start();
		Assert.False(Find("PanelVideo").activeSelf);
		Assert.Equal("", Controller.instance.GetStoreURL());
		Assert.Contains("Loading: https://promo.example/appdata.txt", Output(() => Do("wait 30")));
		MenuControl.menucontrol.Replay();
		Engine.Step();
		ServePromotion();
		var log = Output(() => Do("wait 30"));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Show Banner"));
		Assert.True(Find("PanelVideo").activeSelf);
	}
}
