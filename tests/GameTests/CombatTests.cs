/*
 * Drives the fight through Game's commands and checks its outcomes: kills, misses and stuns,
 * shields broken by a swipe, the tutorial slowdown, death, the rage ultimate, the two skills' fill
 * and cooldown, auto play, wave difficulty and boss games. Each test begins with Start, sometimes
 * with saved values such as levelMission or ChoosePlayer, and Play then clicks BtnPlay.
 * WaitInReach steps frames until the front enemy on one side can be struck, so a tap lands at a
 * known moment. The asserts read GameControl, MissionManager and the current fighter through
 * Game's shortcuts, and the labels' texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class CombatTests
{
	[Fact]
	public void TapInReachKillsTheFrontEnemyAndTheNextComes()
	{
		Start();
		Play();
		var enemy = WaitInReach(true);
		Do("tap right", "wait 0.1");
		// A destroyed Unity Object reads as false, so this checks that the struck enemy is gone.
		Assert.False(enemy);
		Assert.Single(gc.rightList);
		// The side still holds one enemy, but a newly spawned one has taken the front place.
		Assert.NotSame(enemy, gc.rightList[0]);
		Assert.Contains(Engine.Objects, o => o.name == "Ragdoll(Clone)");
		Assert.Equal(1, gc.Pointingame);
		Assert.Equal(1, gc.RageCount);
		// One kill of the three shows as 33%.
		Assert.Equal("Kill 3 enemies ( 33% )", Text("TextMission1"));
	}

	[Fact]
	public void TapOutOfReachIsAMissThatStunsBriefly()
	{
		Start();
		Play();
		Do("tap right");
		// With no enemy in reach the tap is a miss: the fighter is stunned and the front enemy
		// keeps its 1 HP.
		Assert.True(Fighter.Stun);
		Assert.Equal(1, gc.rightList[0].HP);
		Do("tap left");
		// A tap during the stun adds no attack, so the count stays at the first tap's 1.
		Assert.Equal(1, Fighter.atkCount);
		Do("wait 0.7");
		// The miss stun lasts less than 0.7 s.
		Assert.False(Fighter.Stun);
	}

	[Fact]
	public void ShieldBlocksTapsUntilASwipeBreaksIt()
	{
		Start();
		// A right-wave count of 10 makes the next enemy kind 1, the shielded one, as
		// WavesGrowHarderByEnemiesSpawned maps counts to kinds.
		RightWave.rightWave.AILeftCount = 10;
		Play();
		var shielder = WaitInReach(true);
		Assert.Equal(AIControl.Type.Shield, shielder.AIType);
		Do("tap right");
		Assert.True(Fighter.Stun);
		// The shield takes the tap, so the enemy keeps both of its HP.
		Assert.Equal(2, shielder.HP);
		Do("wait 0.7");
		// One long swipe whose drag events go on after its heavy attack is over: one attack only.
		var control = Find("Control");
		UICamera.lastEventPosition = new Vector2(Screen.width / 2, Screen.height / 2);
		control.SendMessage("OnPress", true);
		// The second drag, 300 pixels out, comes after the 0.4 s that the heavy attack runs; HP
		// below still falls by only one, from 2 to 1.
		foreach (var (dx, wait) in new[] { (150, "wait 0.4"), (300, "wait 0.1") })
		{
			UICamera.lastEventPosition = new Vector2(Screen.width / 2 + dx, Screen.height / 2);
			control.SendMessage("OnDrag", new Vector2(150, 0));
			Do(wait);
		}
		control.SendMessage("OnPress", false);
		Assert.False(shielder.isShield);
		Assert.Equal(1, shielder.HP);
		// The [s] prefix marks the heavy-attack mission as struck through at 100%.
		Assert.Equal("[s]Perform 1 heavy attacks ( 100% )", Text("TextMission2"));
		Do("tap right", "wait 0.1");
		Assert.False(shielder);
	}

	[Fact]
	public void LeftSwipeLeavesTheSurvivorAtTheFighterWhereItStrikes()
	{
		Start();
		LeftWave.leftWave.AILeftCount = 10;
		Play();
		var shielder = WaitInReach(false);
		Assert.Equal(AIControl.Type.Shield, shielder.AIType);
		// After a left swipe the shielder survives with 1 HP, stands at the fighter and has struck
		// him, so he is below his 3 HP.
		Do("swipe left", "wait 2");
		Assert.Equal(1, shielder.HP);
		Assert.True(shielder.Enoughdistance);
		Assert.True(Fighter.HP < 3);
	}

	[Fact]
	public void FirstGameTutorialSlowsTimeUntilTheTap()
	{
		// Start saves CheckTut as 1 (tutorial done); 0 here makes this the first game with the
		// tutorial.
		Start(("CheckTut", 0));
		Play();
		WaitInReach(true);
		// One more frame is needed before the tutorial label shows.
		Engine.Step();
		Assert.True(gc.LabelTutorial.gameObject.activeSelf);
		Assert.Equal(0.2f, Time.timeScale);
		Do("tap right");
		Assert.False(gc.LabelTutorial.gameObject.activeSelf);
		Assert.True(gc.ClickTut);
		Assert.NotEqual(0.2f, Time.timeScale);
	}

	[Fact]
	public void EnemiesAtTheFighterStrikeHimToDeath()
	{
		// At levelMission 2 the third mission is "Die 2 times", so this one death shows 50%.
		Start(("levelMission", 2));
		Play();
		Do("wait 20");
		Assert.True(Fighter.isDie);
		Assert.Equal(0, Fighter.HP);
		// GetComponentsInChildren also returns the Hearts object's own Transform, so Skip(1)
		// leaves only the hearts.
		Assert.All(Find("Hearts").transform.GetComponentsInChildren<Transform>(true).Skip(1), h => Assert.False(h.gameObject.activeSelf));
		Assert.True(Find("PanelGameOver").activeSelf);
		Assert.All(gc.leftList.Concat(gc.rightList), ai => Assert.False(ai.enabled));
		Assert.Equal("Die 2 times ( 50% )", Text("TextMission3"));
	}

	[Fact]
	public void FullRageUltimateKillsEnemiesInReachThenTapsThrowSwordQi()
	{
		Start(("levelMission", 3));
		Play();
		WaitInReach(true);
		WaitInReach(false);
		// With no rage the key does nothing and no enemy dies.
		Do("key D");
		Assert.Equal(0, gc.Pointingame);
		gc.RageCount = 30;
		Do("key D", "wait 0.1");
		// Both enemies held in reach die: 2 points, and 2 of 3 ultimate kills shows 66%.
		Assert.Equal(2, gc.Pointingame);
		Assert.StartsWith("Use ultimate to kill 3 enemies ( 66% )", Text("TextMission1"));
		Do("wait 2", "tap right");
		// After the ultimate, taps spawn KiemKhi objects instead of striking.
		Assert.Contains(Engine.Objects, o => o.name == "KiemKhi(Clone)");
		Do("wait 5");
		Assert.False(Fighter.TimeUltimate);
	}

	[Fact]
	public void VipSkillWaitsForItsFillAndCoolsDown()
	{
		// Fighter 1 starts with 7 HP and has the BtnUltimate1 and BtnUltimate2 skills.
		Start(("ChoosePlayer", 1));
		Play();
		Assert.Equal(7, Fighter.HP);
		Do("click BtnUltimate1");
		Assert.False(Fighter.UseUltimate);
		while (Time.time < 9) Engine.Step();
		Do("click BtnUltimate1");
		Assert.False(Fighter.UseUltimate);
		while (Time.time < 11) Engine.Step();
		Do("click BtnUltimate1");
		Assert.True(Fighter.UseUltimate);
		// Using the skill empties its fill.
		Assert.Equal(0, gc.Fill1.GetComponent<UISprite>().fillAmount);
		Do("wait 2", "click BtnUltimate1");
		// Two seconds later the skill has ended, and the click does not start it again while its
		// fill is empty.
		Assert.False(Fighter.UseUltimate);
		Do("wait 10");
		Assert.True(gc.Fill1.GetComponent<UISprite>().fillAmount >= 1);
		Do("click BtnUltimate2");
		// The second skill empties its own fill when used.
		Assert.Equal(0, gc.Fill2.GetComponent<UISprite>().fillAmount);
	}

	[Fact]
	public void AutoPlayCountsDownAndKeepsWhatIsLeft()
	{
		Start(("ChoosePlayer", 1));
		Do("click LabelControlTimeAuto");
		Assert.Equal("AUTO : ON", Text("LabelControlTimeAuto"));
		Play();
		Do("wait 12");
		Assert.True(gc.Pointingame > 0);
		Do("click LabelControlTimeAuto");
		var left = Text("LabelTimeAuto");
		Assert.NotEqual("[b]30 : 00", left);
		// 30 : 00 is 1800 seconds; about 12 s of auto play leaves a saved value between 1780 and
		// 1799.
		Assert.InRange(PlayerPrefs.GetInt("timeauto"), 1780, 1799);
		Restart();
		// A restart keeps the remaining auto time but switches auto off.
		Assert.Equal(left, Text("LabelTimeAuto"));
		Assert.Equal("AUTO : OFF", Text("LabelControlTimeAuto"));
	}

	[Fact]
	public void WavesGrowHarderByEnemiesSpawned()
	{
		Start();
		var wave = LeftWave.leftWave;
		// Spawn count and expected enemy kind: 0 to 9 give kind 0, 10 gives 1, 11 gives 2, 30
		// gives 3, 50 gives 4.
		foreach (var (count, kind) in new[] { (0, 0), (9, 0), (10, 1), (11, 2), (30, 3), (50, 4) })
		{
			wave.AILeftCount = count;
			wave.EnemySpawn();
			Assert.Equal((AIControl.Type)kind, gc.leftList.Last().AIType);
		}
		// Left enemies spawn beyond x = -12 and are not marked as right-side.
		Assert.All(gc.leftList, ai => Assert.True(ai.transform.position.x < -12 && !ai.RightSide));
	}

	[Fact]
	public void BossGameHasOneHeartHidesMissionsAndEndsWithIt()
	{
		Start(("BattleBoss", 1), ("levelMission", 5));
		Assert.Equal(1, Fighter.HP);
		// The in-game mission panel is scaled to zero, which hides it.
		Assert.Equal(Vector3.zero, mm.MissionIngameTop.transform.localScale);
		Assert.True(mm.LabelBossBattle.gameObject.activeSelf);
		Play();
		Do("wait 12");
		Assert.True(Fighter.isDie);
		Do("click BtnReplay");
		Assert.False(mm.BattleBoss);
		// Replay after the boss death ends the boss game, and the fighter again has 3 HP.
		Assert.Equal(3, Fighter.HP);
	}
}
