/*
 * Plays through coin pickups, the daily bonus calendar, the lucky wheel and the helmet and weapon
 * shop. Saved values are seeded through Start's key-value pairs. Results are read back from
 * PlayerPrefs, labels and the shared managers. Restart reloads the scene so a test can check what
 * was kept. The wheel tests rewrite slot win rates so that the drawn prize is fixed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class ShopTests
{
	static ControlCoin NextCoin()
	{
		// Steps at most 300 frames, waiting for the coin prefab to become active. It returns the
		// component even if the coin never appears, which leaves the caller's asserts to fail.
		for (int i = 0; i < 300 && !gc.PrefabCoin.activeSelf; i++) Engine.Step();
		return gc.PrefabCoin.GetComponent<ControlCoin>();
	}

	[Fact]
	public void CoinBroughtToTheFighterIsTakenDoubledAndCombos()
	{
		Start(("levelMission", 1), ("Soluong", 3));
		Assert.Equal(2, gc.xCoin);
		Play();
		Assert.Equal(2, Int.SLx2Coin);
		for (int i = 0; i < 2; i++)
		{
			var coin = NextCoin();
			// Placing the coin on the fighter's position lets the pickup happen within the 0.1 s
			// wait.
			coin.transform.position = Fighter.transform.position;
			Do("wait 0.1");
		}
		Assert.True(CoinManager.coinmanger.Coin >= 8);
		Assert.Equal(CoinManager.coinmanger.Coin.ToString(), Text("LabelCoin"));
		Assert.Equal("Combo 2", Text("TxtComboCoin"));
		// Two coins out of three gives 66%, so the percentage is rounded down.
		Assert.Equal("Collect 3 coins ( 66% )", Text("TextMission2"));
	}

	[Fact]
	public void CoinNotTakenInTimeIsGoneAndBreaksTheRuns()
	{
		Start(("levelMission", 6), ("PointsCollectingCoins", 5));
		Play();
		var coin = NextCoin();
		// A live combo of 3 and a one-second lifetime mean the 1.2 s wait outlasts the coin, and
		// the combo must then reset to 0.
		gc.comboCoin = 3;
		coin.lifeTime = 1;
		Do("wait 1.2");
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal(0, gc.comboCoin);
		Assert.Equal("Reach 10 points collecting every coin ( 0% )", Text("TextMission1"));
		Assert.True(NextCoin().gameObject.activeSelf);
	}

	[Fact]
	public void DailyBonusIsClaimedOncePerDay()
	{
		Start();
		Assert.Equal("TODAY", Get<DailyBonus>("Day1").LabelDay.text);
		Do("click BtnClaimDaily", "wait 1.1");
		Assert.False(Find("PanelDailyBonus").activeSelf);
		Assert.Equal(100, CoinManager.coinmanger.Coin);
		Restart();
		Assert.False(Find("PanelDailyBonus").activeSelf);
		// Overwriting the saved claim record makes the next restart show the calendar again, with
		// day 1 marked claimed and day 2 shown as today.
		PlayerPrefs.SetString("DailyBonus", "11:11:1111:1");
		Restart();
		Assert.True(Get<DailyBonus>("Day1").ClaimedMark.activeSelf);
		Assert.Equal("TODAY", Get<DailyBonus>("Day2").LabelDay.text);
	}

	[Fact]
	public void DailyBonusTwiceAfterTheRewardedAd()
	{
		Start(("today", 1), ("daily", "0-1"));
		Do("click BtnClaimDailyX2", "wait 1.1");
		// The doubled claim pays 300 coins and moves the saved day from 1 to 2.
		Assert.Equal(300, CoinManager.coinmanger.Coin);
		Assert.Equal(2, PlayerPrefs.GetInt("today"));
	}

	[Fact]
	public void DayFourHelmetIsUnlockedSavedAndEquipped()
	{
		Start(("today", 3), ("DailyBonus", "11:11:1111:3"));
		Assert.Equal("TODAY", Get<DailyBonus>("Day4").LabelDay.text);
		// Winning the day-four helmet shrinks the pool of unlockable helmets from 4 to 3.
		Assert.Equal(4, MenuControl.menucontrol.helmet.Count);
		Do("click BtnClaimDaily");
		var won = MenuControl.menucontrol.HelmetShop.Single(h => h.Equip.activeSelf);
		Assert.True(won.Unlocked);
		Assert.NotEqual(0, won.ID);
		Assert.Contains(won.ID, MenuControl.menucontrol.PrefabHelmetUnlocks);
		Assert.Equal(won.ID, PlayerPrefs.GetInt("chooseHelmet"));
		Assert.Equal("helmet" + won.IDHelmet, Fighter.anim.skeleton.GetAttachment("helmet"));
		Assert.Equal(3, MenuControl.menucontrol.helmet.Count);
		Assert.True(Find("PanelTraThuong").activeSelf);
	}

	[Fact]
	public void DayTenWithNoAxeLeftPaysCoins()
	{
		Start(("today", 9), ("DailyBonus", "11:11:1111:9"), ("WeaponUnlock4", 1), ("WeaponUnlock5", 1));
		Do("click BtnClaimDaily", "wait 1");
		// With weapons 4 and 5 already unlocked, the day-ten claim pays 250 coins and resets the
		// saved day to 0.
		Assert.Equal(250, CoinManager.coinmanger.Coin);
		Assert.Equal(0, PlayerPrefs.GetInt("today"));
	}

	[Fact]
	public void WheelGivesLockedOutShareToCoinAndCharmSlots()
	{
		Start(("WeaponUnlock1", 1), ("WeaponUnlock2", 1), ("WeaponUnlock3", 1), ("WeaponUnlock4", 1), ("WeaponUnlock5", 1));
		Do("click BtnLuckySpin", "click BtnStartSpin");
		var slots = LuckySpinUI.luckyspin.slots;
		// With every weapon unlocked, slot 1 gets no chance. The asserts read slots 0, 3 and 5
		// back as 27, 12 and 10.
		Assert.Equal(0, slots[1].tempWinRate);
		Assert.Equal(27, slots[0].tempWinRate);
		Assert.Equal(12, slots[3].tempWinRate);
		Assert.Equal(10, slots[5].tempWinRate);
		Assert.False(Find("GroupFreeSpin").activeSelf);
	}

	static void OnlyFiveHundredCoinsCanWin()
	{
		// Sets the win rate of the 500-coin slot to 100 and of every other slot to 0, so the draw
		// lands on that slot.
		foreach (var s in LuckySpinUI.luckyspin.slots) s.winrate = s.num == 500 ? 100 : 0;
	}

	[Fact]
	public void WheelStopsOnThePrizeAndBtnRewardPaysIt()
	{
		Start();
		OnlyFiveHundredCoinsCanWin();
		Do("click BtnLuckySpin", "click BtnStartSpin", "wait 20");
		Assert.Equal("500 COINS", Text("LabelTrathuong"));
		Assert.True(LuckySpinUI.luckyspin.slots[4].lightUp.activeSelf);
		Do("click BtnReward", "wait 0.1");
		Assert.Equal(500, CoinManager.coinmanger.Coin);
		Assert.False(Find("PanelLuckySpin").activeSelf);
	}

	[Fact]
	public void ClosingTheWheelMidSpinPaysTheDrawnPrize()
	{
		Start();
		OnlyFiveHundredCoinsCanWin();
		// Closing the wheel one second into the spin still opens the reward panel, and it pays the
		// prize already drawn.
		Do("click BtnLuckySpin", "click BtnStartSpin", "wait 1", "click BtnCloseLuckySpin");
		Assert.True(Find("PanelTraThuong").activeSelf);
		Do("click BtnReward", "wait 0.1");
		Assert.Equal(500, CoinManager.coinmanger.Coin);
	}

	[Fact]
	public void WheelItemPrizeIsUnlockedAndEquippedAndPaysNoCoins()
	{
		Start();
		// Only hat slots can win, so the reward is an item and the coin count stays at 0.
		foreach (var s in LuckySpinUI.luckyspin.slots) s.winrate = s.sType == SLOT_TYPE.HAT ? 100 : 0;
		Do("click BtnLuckySpin", "click BtnStartSpin", "wait 20", "click BtnReward", "wait 0.1");
		Assert.Equal(0, CoinManager.coinmanger.Coin);
		var won = MenuControl.menucontrol.HelmetShop.Single(h => h.Equip.activeSelf);
		Assert.True(won.Unlocked);
		Assert.NotEqual(0, won.ID);
		Assert.Equal(won.ID, PlayerPrefs.GetInt("chooseHelmet"));
	}

	[Fact]
	public void PaidSpinNeedsItsPriceInCoins()
	{
		Start(("Coin", 299));
		Do("click BtnLuckySpin", "click BtnSpinWithCoin");
		// At 299 coins, which is below the 300 price, nothing is charged and the free-spin group
		// stays visible. At 400 coins the spin leaves 100.
		Assert.Equal(299, CoinManager.coinmanger.Coin);
		Assert.True(Find("GroupFreeSpin").activeSelf);
		CoinManager.coinmanger.Coin = 400;
		Do("click BtnSpinWithCoin");
		Assert.Equal(100, CoinManager.coinmanger.Coin);
		Assert.False(Find("GroupFreeSpin").activeSelf);
	}

	[Fact]
	public void ChosenHelmetAndWeaponAreKeptAndLockedOnesDoNothing()
	{
		Start(("HelmetUnlocks", "0-1"), ("WeaponUnlock2", 1));
		// Helmet2 and Weapon3 are locked in the seeded state, so these clicks leave both saved
		// choices at 0.
		Do("click Helmet2", "click Weapon3");
		Assert.Equal(0, PlayerPrefs.GetInt("chooseHelmet"));
		Assert.Equal(0, PlayerPrefs.GetInt("chooseWeapon"));
		Do("click Helmet1", "click Weapon2");
		Restart();
		Assert.True(Get<HelmetChoose>("Helmet1").Equip.activeSelf);
		Assert.False(Get<HelmetChoose>("Helmet0").Equip.activeSelf);
		Assert.False(Get<HelmetChoose>("Helmet2").Equip.activeSelf);
		Assert.True(Get<WeaponChoose>("Weapon2").Equip.activeSelf);
		// After the restart, both the fighter and the shop's preview fighter wear the saved
		// helmet.
		Assert.Equal("helmet43", Fighter.anim.skeleton.GetAttachment("helmet"));
		Assert.Equal("helmet43", gc.PlayerInShop[0].anim.skeleton.GetAttachment("helmet"));
		Assert.Equal(2, Fighter.IDtype);
	}
}
