/*
 * Checks the mission rules through saved counters and the mission labels' texts: cumulative
 * missions keep their count across games, while in-one-game missions start again. Miss and
 * one-side streaks reset, three completed missions advance the level at the next load, boss levels
 * ignore kills, and only coin runs fill the combo-coin mission. Each test seeds PlayerPrefs
 * through Start and reads the result after Restart's half second or after a few commands.
 */
using UnityEngine;
using Xunit;
using static Game;

public class MissionTests
{
	[Fact]
	public void KillCompletesKillMissionAndStrikesItsText()
	{
		// Two saved kills plus this one reach the goal of 3, so the mission completes and mission1
		// is saved as 1.
		Start(("KillEnemies", 2));
		Play();
		WaitInReach(false);
		Do("tap left", "wait 0.1");
		Assert.True(mm.mission[0].MissionComplete);
		Assert.Equal("[s]Kill 3 enemies ( 100% )", Text("TextMission1"));
		Assert.Equal(1, PlayerPrefs.GetInt("mission1"));
	}

	[Fact]
	public void InOneGameMissionStartsAgainEachGame()
	{
		Start(("levelMission", 1), ("KillEnemiesIn1Game", 3), ("CollectCoins", 2));
		// The in-one-game count starts at 0% despite the saved 3, while the cumulative coin count
		// shows 2 of 3, 66%.
		Assert.Equal("Kill 5 enemies in 1 game ( 0% )", Text("TextMission1"));
		Assert.Equal("Collect 3 coins ( 66% )", Text("TextMission2"));
	}

	[Fact]
	public void MissOnEitherSideResetsTheNoMissRun()
	{
		Start(("levelMission", 2), ("KillWithoutMiss", 3));
		Play();
		// A left tap with nothing in reach is a miss and resets the no-miss run.
		Do("tap left");
		Assert.Equal("Kill 5 enemies without a miss ( 0% )", Text("TextMission1"));
	}

	[Fact]
	public void OneSideRunCountsItsSideAndResetsOnTheOther()
	{
		Start(("levelMission", 8));
		Play();
		WaitInReach(true);
		Do("tap right", "wait 0.1");
		// One right kill of the five needed shows 20%; the left kill below resets it to 0%.
		Assert.Equal("Kill 5 enemies on the right side in a row ( 20% )", Text("TextMission2"));
		Do("wait 0.5");
		WaitInReach(false);
		Do("tap left", "wait 0.1");
		Assert.Equal("Kill 5 enemies on the right side in a row ( 0% )", Text("TextMission2"));
	}

	[Fact]
	public void ThreeCompletesAdvanceTheLevelOnTheNextLoad()
	{
		// All three level-1 missions are saved at their goals, so this load moves to level index
		// 1, shows Level 2 and clears the counters.
		Start(("KillEnemies", 3), ("HeavyAttacks", 1), ("PointsInTotal", 3));
		Assert.Equal("Level 2", Text("LabelLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelMission"));
		Assert.Equal("Kill 5 enemies in 1 game ( 0% )", Text("TextMission1"));
		Assert.Equal("Collect 3 coins ( 0% )", Text("TextMission2"));
		Assert.Equal("Use ultimate 1 times ( 0% )", Text("TextMission3"));
		Assert.Equal(0, PlayerPrefs.GetInt("KillEnemies"));
	}

	[Fact]
	public void FifthLevelIsABossGameInWhichMissionsDoNotCount()
	{
		Start(("levelMission", 4), ("KillEnemyKindIn1Game", 2), ("Survive", 60), ("ComboCoins", 3));
		// The level-4 missions saved at their goals move the game on to Level 6, a boss game with
		// one heart.
		Assert.Equal("Level 6", Text("LabelLevel"));
		Assert.True(mm.BattleBoss);
		Assert.Equal(1, Fighter.HP);
		Play();
		WaitInReach(true);
		Do("tap right", "wait 0.1");
		// Kills in the boss game are not saved to the mission counter.
		Assert.Equal(0, PlayerPrefs.GetInt("KillEnemies"));
	}

	[Fact]
	public void HeavyAttacksLeaveTheComboCoinMissionAndCoinRunsFillIt()
	{
		Start(("levelMission", 4));
		Play();
		Do("swipe right", "wait 0.5", "swipe left", "wait 0.5");
		// Heavy attacks add nothing to the combo-coin mission.
		Assert.Equal("Reach 3 combo coins ( 0% )", Text("TextMission3"));
		for (int i = 0; i < 2; i++)
		{
			// Waits up to 300 frames for the coin to show, then moves it onto the fighter to
			// collect it; two coins in a row show 33%.
			for (int f = 0; f < 300 && !gc.PrefabCoin.activeSelf; f++) Engine.Step();
			gc.PrefabCoin.transform.position = Fighter.transform.position;
			Do("wait 0.1");
		}
		Assert.Equal("Reach 3 combo coins ( 33% )", Text("TextMission3"));
	}
}
