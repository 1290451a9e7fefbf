using System;
using System.IO;
using Example;
using TORVARIO;
using UnityEngine;
using Xunit;

/// <summary>The start (Example.Program) run with typed commands: jobs 1, 14 and 16.</summary>
public class StartTests
{
	/// <summary>A start with its own data folder and language, its printed lines captured.</summary>
	sealed class Session : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "start_test_" + Guid.NewGuid().ToString("N"));
		readonly TextWriter oldOut = Console.Out, oldErr = Console.Error;
		readonly StringWriter output = new StringWriter(), errors = new StringWriter();

		public Session(string language = null)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
			Environment.SetEnvironmentVariable("NTP_SERVER", null);
			Console.SetOut(output);
			Console.SetError(errors);
		}

		public void Boot() { Program.Boot(); }

		/// <summary>Runs the lines and returns what they printed.</summary>
		public string Run(params string[] lines)
		{
			int from = output.ToString().Length;
			foreach (string line in lines) Program.Execute(line);
			return output.ToString().Substring(from);
		}

		public string Errors { get { return errors.ToString(); } }

		public void Dispose()
		{
			EngineHost.Reset();
			Console.SetOut(oldOut);
			Console.SetError(oldErr);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}
	}

	[Fact]
	public void Job1_StartScreenThenATapOpensTheMenu_AndASecondStartKeepsProgress()
	{
		using (var s = new Session())
		{
			s.Boot();
			string o = s.Run("show GameStart", "show UI");
			Assert.Contains("GameStart: active", o);
			Assert.Contains("UI: hidden", o);

			o = s.Run("tap", "wait 2", "show GameStart", "show UI", "show UI/HUD/coins");
			Assert.Contains("GameStart: hidden", o);
			Assert.Contains("UI: active", o);
			Assert.Contains("UI/HUD/coins = 0", o);
			Assert.DoesNotContain("Exception", s.Errors);

			// Coins earned and saved as a run does, then the game is started again.
			GameCtl.instance.dataCtl.Add_Coin(500);
			Service.instance.saveuseritemdata();
			s.Boot();
			o = s.Run("tap", "wait 2", "show UI/HUD/coins");
			Assert.Contains("UI/HUD/coins = 500", o);
		}
	}

	[Fact]
	public void Job14_TheLeaderboardButtonAsksGooglePlay()
	{
		using (var s = new Session())
		{
			s.Boot();
			string o = s.Run("tap", "wait 2", "click UI/Menu/leaderboard");
			Assert.Contains("GooglePlayManager.ShowLeaderBoardById", o);
		}
	}

	[Fact]
	public void Job16_EnglishTexts_AndALanguageWithoutAFileFallsBackToEnglish()
	{
		using (var s = new Session())
		{
			s.Boot();
			string o = s.Run("show GameStart/tap", "tap", "wait 2", "show UI/Menu/leaderboard/label");
			Assert.Contains("GameStart/tap = Tap to start", o);
			Assert.Contains("UI/Menu/leaderboard/label = Leaderboard", o);
		}
		using (var s = new Session("Korean"))
		{
			Assert.Equal(SystemLanguage.Korean, Application.systemLanguage);
			s.Boot();
			Assert.Contains("GameStart/tap = Tap to start", s.Run("show GameStart/tap"));
		}
	}
}
