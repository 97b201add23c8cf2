using System;
using System.IO;
using LormeTix.CrossPromotion;
using UnityEngine;
using Xunit;
using static Game;

public class PromotionTests
{
	/// <summary>
	/// Goes up five folders from the test binaries' folder to reach stubs/promo/.
	/// </summary>
	static readonly string Promo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/promo/"));

	static void ServePromotion(string promo = null)
	{
		Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", "https://promo.example/=file://" + (promo ?? Promo));
	}

	static string Launch()
	{
		// Starts the game again on the same save folder with the promotion served, runs half a
		// second more and returns everything printed meanwhile.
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
		// The banner's width of 320 comes from the PNG header, read by the WWW stub's
		// LoadImageIntoTexture.
		Assert.Equal(320, Get<VideoControl>("VideoControl").sprBanner.width);
		Assert.NotNull(Get<VideoControl>("VideoControl").sprIcon.sprite2D);
		// The promoted video is saved in the save folder and played from there.
		Assert.Equal(Path.Combine(SaveDir, "video-skyrunner.mp4"), Get<VideoControl>("VideoControl").videoPlayer.url);
		Assert.Contains("OpenURL: https://store.example/details?id=com.example.skyrunner", Output(() => Do("click BtnCrossPromotion")));
		Do("click BtnHideVideo");
		Assert.False(Find("PanelVideo").activeSelf);
		MenuControl.menucontrol.Replay();
		Engine.Step();
		// After a replay in the same launch the promotion panel does not show again.
		Assert.False(Find("PanelVideo").activeSelf);
	}

	[Fact]
	public void PromotedGameRotatesEveryThirdLaunchAndKeepsItsVideo()
	{
		Start();
		var first = Launch();
		Assert.Contains("Loading: https://promo.example/video-skyrunner.mp4", first);
		// The second launch reuses the saved video and does not load it again.
		Assert.DoesNotContain("Loading: https://promo.example/video-skyrunner.mp4", Launch());
		// The third launch moves on to the next promoted game, whose index 1 is saved.
		Assert.Contains("Downloading Banner com.example.puzzlebox", Launch());
		Assert.Equal(1, PlayerPrefs.GetInt("ShowingPackage"));
		Assert.Equal("https://store.example/details?id=com.example.puzzlebox", Controller.instance.GetStoreURL());
	}

	[Fact]
	public void WithoutTheAddressTheFetchFailsAndIsTriedAgainForTheSceneThatIsOpen()
	{
		Start();
		Assert.False(Find("PanelVideo").activeSelf);
		// Start clears the redirect, so the fetch fails and there is no store address.
		Assert.Equal("", Controller.instance.GetStoreURL());
		Assert.Contains("Loading: https://promo.example/appdata.txt", Output(() => Do("wait 30")));
		MenuControl.menucontrol.Replay();
		Engine.Step();
		ServePromotion();
		var log = Output(() => Do("wait 30"));
		// After the address is served, the retried fetch shows the banner once.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Show Banner"));
		Assert.True(Find("PanelVideo").activeSelf);
	}

	[Fact]
	public void ListWithNothingForThisAppStaysQuietAndAFailedVideoIsNotKept()
	{
		Start();
		// Copies the promotion files into a temporary folder, so that this test can edit and
		// delete them.
		var promo = Path.Combine(Path.GetTempPath(), "gametest-promo-" + Guid.NewGuid().ToString("N")) + "/";
		Directory.CreateDirectory(promo);
		foreach (var file in Directory.GetFiles(Promo)) File.Copy(file, promo + Path.GetFileName(file));
		var list = File.ReadAllText(promo + "appdata.txt");
		ServePromotion(promo);
		// The first list replaces this app's id; the second empties its list of promoted games;
		// with either, no store address is set.
		foreach (var served in new[] { list.Replace("com.lormetix.shadowfightbattle", "com.example.other"), list.Replace("\"com.example.skyrunner\", \"com.example.puzzlebox\", \"com.example.racer\"", "") })
		{
			File.WriteAllText(promo + "appdata.txt", served);
			Do("wait 30");
			Assert.Equal("", Controller.instance.GetStoreURL());
		}
		File.WriteAllText(promo + "appdata.txt", list);
		File.Delete(promo + "video-skyrunner.mp4");
		Do("wait 30");
		Assert.Equal("https://store.example/details?id=com.example.skyrunner", Controller.instance.GetStoreURL());
		// With the video gone the store address is still set, but no video file is kept in the
		// save folder.
		Assert.False(File.Exists(Path.Combine(SaveDir, "video-skyrunner.mp4")));
	}
}
