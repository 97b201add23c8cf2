using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the GamePlay scene as the start does, on a fresh save folder, and drives it with the
/// start's own commands. The engine is static: each test begins with Start.
/// </summary>
public static class Game
{
	public static string SaveDir;

	/// <summary>
	/// A new install with these saved values (the tutorial done unless "CheckTut" says otherwise),
	/// then the scene's first half second.
	/// </summary>
	public static void Start(params (string key, object value)[] saved)
	{
		Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", null);
		SaveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveDir);
		Store.PayForTests(false);
		Engine.Reset();
		PlayerPrefs.SetInt("CheckTut", 1);
		foreach (var (key, value) in saved)
		{
			if (value is int i) PlayerPrefs.SetInt(key, i);
			else PlayerPrefs.SetString(key, (string)value);
		}
		Restart();
	}

	/// <summary>Quits and starts the program again on the same save folder.</summary>
	public static void Restart()
	{
		Engine.Reset();
		GamePlayScene.Register();
		Engine.LoadScene("GamePlay");
		Engine.Run(0.5f);
	}

	public static void Do(params string[] commands)
	{
		foreach (var c in commands) Program.Execute(c);
	}

	public static void Play() { Do("click BtnPlay"); }

	public static GameControl gc { get { return GameControl.gamecontrol; } }
	public static MissionManager mm { get { return MissionManager.missionmanager; } }
	public static PlayerControl Fighter { get { return gc.CurrentPlayer; } }
	public static GameObject Find(string name) { return Engine.Objects.First(o => o.name == name); }
	public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	public static string Text(string label) { return Get<UILabel>(label).text; }

	/// <summary>Lets game time pass until the front enemy on that side can be struck.</summary>
	public static AIControl WaitInReach(bool right)
	{
		for (int i = 0; i < 600; i++)
		{
			var list = right ? gc.rightList : gc.leftList;
			if (list.Count > 0 && list[0].isCanGetHit) return list[0];
			Engine.Step();
		}
		throw new Exception("no enemy came in reach");
	}

	/// <summary>What the game prints while the action runs.</summary>
	public static string Output(Action action)
	{
		var old = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { action(); } finally { Console.SetOut(old); }
		return sw.ToString();
	}
}
