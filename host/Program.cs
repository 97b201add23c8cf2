/*
 * Runs GamePlay from the console: it registers and loads the scene, lets half a second pass so
 * start-up code runs, then reads one command per line until end of input or "quit". Execute turns
 * each command into a simulated touch, key press, button click, timed wait or a text dump from
 * Look, and most commands advance one frame with Engine.Step. Input reaches the scripts through
 * SendMessage and UICamera.lastEventPosition. On exit OnApplicationQuit goes to every
 * MonoBehaviour under a root object, inactive ones included.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the GamePlay scene on the stand-in engine and plays it, taking one command a
/// line from standard input (see README).
/// </summary>
public static class Program
{
	/// <summary>
	/// The keys "key" accepts, matched to the enum name without regard to case, so "key q" presses
	/// Q.
	/// </summary>
	static readonly KeyCode[] Keys = { KeyCode.Space, KeyCode.B, KeyCode.Z, KeyCode.D, KeyCode.G, KeyCode.J, KeyCode.Q };

	public static void Main()
	{
		GamePlayScene.Register();
		Engine.LoadScene("GamePlay");
		Engine.Run(0.5f);
		Console.WriteLine("GamePlay loaded. Commands: tap left|right, swipe left|right, key K, click NAME, wait S, look, quit");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank and "#" lines are skipped without echo.
			if (line == "" || line.StartsWith("#")) continue;
			if (line == "quit") break;
			Console.WriteLine("> " + line);
			Execute(line);
		}
		// ToList fixes the root set first, so quit handlers that add or destroy objects don't
		// alter the sequence being walked.
		foreach (var go in Engine.Objects.Where(o => o.transform.parent == null).ToList())
			foreach (var b in go.transform.GetComponentsInChildren<MonoBehaviour>(true)) Engine.Call(b, "OnApplicationQuit");
	}

	public static void Execute(string line)
	{
		// At most two parts: "click BtnPlay" gives "click" and "BtnPlay".
		var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		// Kept to spot a scene reload: a new GameControl instance means the command reloaded
		// GamePlay.
		var scene = GameControl.gamecontrol;
		switch (parts[0])
		{
			case "tap" when arg == "left" || arg == "right":
				Touch(arg == "right" ? 0.75f : 0.25f, 0);
				break;
			case "swipe" when arg == "left" || arg == "right":
				Touch(0.5f, arg == "right" ? 150 : -150);
				break;
			case "key" when Keys.Any(k => k.ToString().Equals(arg, StringComparison.OrdinalIgnoreCase)):
				Engine.PressKey(Keys.First(k => k.ToString().Equals(arg, StringComparison.OrdinalIgnoreCase)));
				Engine.Step();
				break;
			case "click":
				Click(arg);
				break;
			// Parsed with the invariant culture, so "wait 1.5" works under any locale; a bad
			// number falls to the unknown-command branch.
			case "wait" when float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds):
				Engine.Run(seconds);
				break;
			case "look":
				Console.Write(Look());
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
		// A click or key that reloaded the scene lets it start, as at launch.
		if (GameControl.gamecontrol != scene && parts[0] != "wait") Engine.Run(0.5f);
	}

	/// <summary>A touch at that fraction of the screen's width, dragged dx pixels, as NGUI delivers it.</summary>
	static void Touch(float x, float dx)
	{
		var control = GameObject.Find("Control");
		// Taps land at mid height, at 0.25 or 0.75 of the width; a swipe starts at the centre and
		// drags 150 px.
		UICamera.lastEventPosition = new Vector2(Screen.width * x, Screen.height / 2);
		control.SendMessage("OnPress", true);
		if (dx != 0)
		{
			UICamera.lastEventPosition = new Vector2(Screen.width * x + dx, Screen.height / 2);
			control.SendMessage("OnDrag", new Vector2(dx, 0));
		}
		control.SendMessage("OnPress", false);
		Engine.Step();
	}

	/// <summary>Clicks a button by name; one on a hidden panel does nothing.</summary>
	static void Click(string name)
	{
		// An active button wins; otherwise a hidden one of that name still gets OnClick after the
		// notice.
		var button = Engine.Objects.FirstOrDefault(o => o.name == name && o.GetComponent<UIButton>() != null && o.activeInHierarchy)
			?? Engine.Objects.FirstOrDefault(o => o.name == name && o.GetComponent<UIButton>() != null);
		if (button == null)
		{
			Console.WriteLine("No button named " + name);
			return;
		}
		if (!button.activeInHierarchy) Console.WriteLine(name + " is not on screen");
		button.SendMessage("OnClick", null);
		Engine.Step();
	}

	/// <summary>
	/// Visible when no transform up the chain has an x scale of zero, so a panel scaled to zero
	/// hides its labels.
	/// </summary>
	static bool Shown(Transform t) { return t == null || (t.localScale.x != 0 && Shown(t.parent)); }

	/// <summary>The screen as text.</summary>
	public static string Look()
	{
		var sb = new System.Text.StringBuilder();
		var gc = GameControl.gamecontrol;
		var panels = Engine.Objects.Where(o => o.name.StartsWith("Panel") && o.activeInHierarchy).Select(o => o.name);
		sb.AppendLine("Panels: " + string.Join(", ", panels));
		// Hearts is the current fighter's HP.
		sb.AppendLine("Hearts: " + gc.CurrentPlayer.HP + "  Coins: " + CoinManager.coinmanger.Coin + "  Points: " + gc.Pointingame + "  Rage: " + gc.RageCount);
		foreach (var side in new[] { ("Left", gc.leftList), ("Right", gc.rightList) })
			sb.AppendLine(side.Item1 + " enemies: " + string.Join(", ", side.Item2.Select(a => a.AIType + " HP " + a.HP + (a.isShield ? " shielded" : "") + " at " + a.distance.ToString("0.0"))));
		foreach (var label in Engine.Objects.Where(o => o.activeInHierarchy && Shown(o.transform)).Select(o => o.GetComponent<UILabel>()).Where(l => l != null && l.text != ""))
			sb.AppendLine("  " + label.name + ": " + label.text);
		return sb.ToString();
	}
}
