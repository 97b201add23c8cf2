/*
 * Drives the loaded game scene through the shared Game helpers. It checks the mission and level
 * labels and the open panels at start. It also checks that an unknown command, an unknown button
 * or a click on a hidden replay button changes nothing.
 */
using Xunit;
using static Game;

public class SceneTests
{
	[Fact]
	public void KillMissionTextShowsPercentFromLanguageFile()
	{
		Start();
		var label = mm.mission[0].TextNhiemvu;
		// Seven of twenty kills gives 7 / 20 = 35%, and the text is written into the label passed
		// in.
		mm.CreateMission(1, 20, 7, label);
		Assert.Equal("Kill 20 enemies ( 35% )", label.text);
	}

	[Fact]
	public void SceneOpensOnLevelOneWithLevelZeroMissions()
	{
		Start();
		Assert.Equal("Level 1", Text("LabelLevel"));
		Assert.Equal("Level 1", Text("LabelLevelMenu"));
		Assert.Equal("Kill 3 enemies ( 0% )", Text("TextMission1"));
		Assert.Equal("Perform 1 heavy attacks ( 0% )", Text("TextMission2"));
		Assert.Equal("Score 3 points in total ( 0% )", Text("TextMission3"));
		Assert.Contains("Panels: PanelMenu, PanelDailyBonus", Program.Look());
	}

	[Fact]
	public void UnknownCommandOrButtonSaysSoAndHiddenButtonDoesNothing()
	{
		Start();
		Assert.Contains("Unknown command", Output(() => Do("jump")));
		Assert.Contains("No button named", Output(() => Do("click Nothing")));
		Do("click BtnReplay");
		Assert.False(Find("PanelGameOver").activeSelf);
		Assert.Equal("GamePlay", UnityEngine.Engine.LoadedScene);
	}
}
