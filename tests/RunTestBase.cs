using System;
using System.IO;
using Example;
using TORVARIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Starts the game through the start with its own data folder; the helpers of the run tests.</summary>
public abstract class RunTestBase : IDisposable
{
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));
	readonly TextWriter console = Console.Out, errors = Console.Error;
	protected readonly StringWriter output = new StringWriter();

	protected RunTestBase(string ntpServer = null)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("NTP_SERVER", ntpServer);
		SaveGameSystem.isinit = false;
		Console.SetOut(output);
		Console.SetError(output);
		Program.Boot();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Console.SetError(errors);
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		Environment.SetEnvironmentVariable("NTP_SERVER", null);
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	protected static void Do(params string[] lines) { foreach (string l in lines) Program.Execute(l); }

	/// <summary>What the lines printed.</summary>
	protected string Run(params string[] lines) { return Capture(() => Do(lines)); }

	protected string Capture(Action action)
	{
		int from = output.ToString().Length;
		action();
		return output.ToString().Substring(from);
	}

	/// <summary>Taps through the start screen to the menu.</summary>
	protected static void Menu() { Do("tap", "wait 2"); }
	protected static GameCtl Game { get { return GameCtl.instance; } }
	protected static PlayerCtl Player { get { return GameCtl.instance.playerCtl; } }
	protected static Transform Level { get { return Game.currentLevelOb.transform; } }
	protected static Vector2 PlayerPos { get { return Player.transform.position; } }
	/// <summary>The centre of a tile of the current level, in the world.</summary>
	protected static Vector2 At(int column, int row) { return Level.TransformPoint(Levels.Centre(column, row)); }
	protected static bool Shown(string path) { GameObject go = Build.Find(path); return go != null && go.activeInHierarchy; }
	protected static string TextOf(string path) { return Build.Find(path).GetComponent<Text>().text; }
	protected static int Count(string iditem) { return ItemDataCtl.instance.getItemDataFormIditem(iditem).current_num_user; }
	protected static void Give(string iditem, int n) { ItemDataCtl.instance.getItemDataFormIditem(iditem).changeCurrent_num_user(n); }
	protected static int Score { get { return Game.dataCtl.get_ScorePoint_tem(); } }

	/// <summary>Opens the menu and presses Play; the tutorial is skipped unless asked for.</summary>
	protected static void Play(bool tutorial = false)
	{
		if (!tutorial) ItemDataCtl.instance.onToggle("23", false);
		Menu();
		Do("click UI/Menu/play", "wait 3");
	}

	/// <summary>The power-ups of the level (player_props) shown or not, whatever the level's roll gave.</summary>
	protected static void Props(bool on) { Level.FindChild("player_props").gameObject.SetActive(on); }

	/// <summary>From the start: up to the wall, then right into the hazard.</summary>
	protected static void DieOnHazard()
	{
		Do("swipe up", "wait 1", "swipe right", "wait 3");
	}
}
