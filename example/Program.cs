// The start: what the engine does when the game starts on a phone. It sets the project's layers,
// registers the scenes, loads the first scene, runs frames and turns typed lines into touches and taps.
using System;
using HedgehogTeam.EasyTouch;
using TORVARIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	public static class Program
	{
		/// <summary>Game time that passes after each typed command, as it would while a person types.</summary>
		const float CommandSeconds = 0.5f;

		/// <summary>Set by the quit command.</summary>
		public static bool QuitRequested { get; private set; }

		public static int Main(string[] args)
		{
			Boot();
			string line;
			while (!QuitRequested && (line = Console.ReadLine()) != null) Execute(line);
			if (!QuitRequested) Execute("quit");
			Console.Out.Flush();
			Environment.Exit(0);
			return 0;
		}

		/// <summary>Starts the game anew: the project settings, the scenes, the first scene; returns once
		/// the start screen waits for a tap.</summary>
		public static void Boot()
		{
			EngineHost.Reset();
			EasyTouch.ClearHandlers();
			QuitRequested = false;
			SetNtpServers();

			string[] layers = { "layer_wall", "layer_damage", "layer_door", "layer_weapon", "layer_wall_move", "player" };
			for (int i = 0; i < layers.Length; i++) EngineHost.SetLayer(layers[i], 8 + i);

			EngineHost.RegisterScene("loading", name => BuildLoading());
			EngineHost.RegisterScene("warbegin", name => MainScene.Build());
			Levels.Register();

			SceneManager.LoadSceneAsync("loading");
			for (int i = 0; i < 60 * 30 && !Idle(); i++) EngineHost.Frame();
			if (!Idle()) Debug.LogError("The start screen did not come up.");
			WaitForNetworkTime();
		}

		/// <summary>NTP_SERVER (comma or space separated) is the only server asked; without it none is.</summary>
		static void SetNtpServers()
		{
			string v = Environment.GetEnvironmentVariable("NTP_SERVER") ?? "";
			NTPDateTime.srvs = v.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>With a server given, the first seconds of real time (as on a phone) let its answer
		/// arrive before the first command; frames go on meanwhile.</summary>
		static void WaitForNetworkTime()
		{
			if (NTPDateTime.srvs.Length == 0 || !NTPDateTime.isActive) return;
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!NTPDateTime.instance.isInitComplete && clock.ElapsedMilliseconds < 3000)
			{
				System.Threading.Thread.Sleep(5);
				EngineHost.Frame();
			}
			EngineHost.Frame();
		}

		/// <summary>The loading scene: LoadScreen with the image that fades as "warbegin" loads.</summary>
		static void BuildLoading()
		{
			GameObject go = Build.Obj("LoadScreen");
			LoadScreen screen = go.AddComponent<LoadScreen>();
			screen.image = go.AddComponent<Image>();
		}

		/// <summary>The main scene is up and the start screen's intro has played to its end.</summary>
		static bool Idle()
		{
			if (SceneManager.GetActiveScene().name != "warbegin") return false;
			GameObject start = Build.Find("GameStart");
			if (start == null || !start.activeInHierarchy) return start != null;
			AnimatorStateInfo s = start.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			return !s.IsName(MainScene.IntroState) || s.normalizedTime >= 1f;
		}

		/// <summary>Runs one typed command.</summary>
		public static void Execute(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			string cmd = w[0].ToLowerInvariant(), arg = w.Length > 1 ? w[1].Trim() : "";
			Console.WriteLine("> " + line.Trim());
			switch (cmd)
			{
				case "tap": Touch(() => EasyTouch.RaiseTouchStart(new Gesture())); break;
				case "doubletap": Touch(() => EasyTouch.RaiseDoubleTap(new Gesture())); break;
				case "swipe":
					Vector2 d;
					if (!SwipeDelta(arg, out d)) { Console.WriteLine("swipe: say up, down, left or right"); return; }
					Touch(() => EasyTouch.RaiseSwipe(new Gesture { deltaPosition = d }));
					Touch(() => EasyTouch.RaiseSwipeEnd(new Gesture { deltaPosition = d }));
					break;
				case "click": Click(arg); break;
				case "show": Show(arg); return;
				case "wait":
					float s;
					if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s) || s < 0)
					{
						Console.WriteLine("wait: say a number of seconds");
						return;
					}
					EngineHost.Run(s);
					return;
				case "focus":
					if (arg != "on" && arg != "off") { Console.WriteLine("focus: say on or off"); return; }
					EngineHost.Broadcast("OnApplicationFocus", arg == "on");
					break;
				case "quit":
					EngineHost.Broadcast("OnApplicationQuit", null);
					QuitRequested = true;
					return;
				default:
					Console.WriteLine("unknown command: " + cmd + " (tap, swipe up|down|left|right, doubletap, click <path>, wait <s>, focus on|off, show <path>, quit)");
					return;
			}
			EngineHost.Run(CommandSeconds);
		}

		static bool SwipeDelta(string dir, out Vector2 d)
		{
			const float px = 200f;
			switch (dir.ToLowerInvariant())
			{
				case "up": d = new Vector2(0, px); return true;
				case "down": d = new Vector2(0, -px); return true;
				case "left": d = new Vector2(-px, 0); return true;
				case "right": d = new Vector2(px, 0); return true;
			}
			d = Vector2.zero;
			return false;
		}

		/// <summary>The touch plug-in raises its events from its own update: an exception in a handler
		/// is logged and the game goes on.</summary>
		static void Touch(Action raise)
		{
			try { raise(); }
			catch (Exception ex) { EngineHost.LogException(ex); }
		}

		static void Click(string path)
		{
			GameObject go = Build.Find(path);
			Button b = go == null ? null : go.GetComponent<Button>();
			if (go == null) Console.WriteLine("click " + path + ": not found");
			else if (b == null) Console.WriteLine("click " + path + ": not a button");
			else if (!go.activeInHierarchy) Console.WriteLine("click " + path + ": hidden, nothing happens");
			else if (!b.interactable || !b.enabled) Console.WriteLine("click " + path + ": not interactable, nothing happens");
			else
			{
				try { b.onClick.Invoke(); }
				catch (Exception ex) { EngineHost.LogException(ex); }
			}
		}

		static void Show(string path)
		{
			GameObject go = Build.Find(path);
			if (go == null) { Console.WriteLine(path + ": not found"); return; }
			Text t = go.GetComponent<Text>();
			string state = go.activeInHierarchy ? "active" : "hidden";
			if (t != null) Console.WriteLine(path + " = " + t.text + (go.activeInHierarchy ? "" : " (hidden)"));
			else Console.WriteLine(path + ": " + state);
		}
	}
}
