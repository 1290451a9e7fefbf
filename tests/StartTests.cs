/*
 * Drives the game through typed commands and checks the text each run prints. The start screen
 * gives way to the menu after a tap, and coins saved before a second Boot are shown again. The
 * leaderboard button reaches the Google Play call, and a language set through GAME_LANGUAGE with
 * no text file still shows English.
 */
using System;
using TORVARIO;
using UnityEngine;
using Xunit;

/// <summary>The start (Example.Program) run with typed commands: the start screen, the leaderboard and the languages.</summary>
public class StartTests : RunTestBase
{
	[Fact]
	public void StartScreenThenATapOpensTheMenu_AndASecondStartKeepsProgress()
	{
		string o = Run("show GameStart", "show UI");
		Assert.Contains("GameStart: active", o);
		Assert.Contains("UI: hidden", o);

		o = Run("tap", "wait 2", "show GameStart", "show UI", "show UI/HUD/coins");
		Assert.Contains("GameStart: hidden", o);
		Assert.Contains("UI: active", o);
		Assert.Contains("UI/HUD/coins = 0", o);
		Assert.DoesNotContain("Exception", output.ToString());

		// Coins earned and saved as a run does, then the game is started again.
		GameCtl.instance.dataCtl.Add_Coin(500);
		Service.instance.saveuseritemdata();
		// Booting again after the save means the 500 coins shown next can only come from the saved
		// data.
		Example.Program.Boot();
		Assert.Contains("UI/HUD/coins = 500", Run("tap", "wait 2", "show UI/HUD/coins"));
	}

	[Fact]
	public void TheLeaderboardButtonAsksGooglePlay()
	{
		Assert.Contains("GooglePlayManager.ShowLeaderBoardById", Run("tap", "wait 2", "click UI/Menu/leaderboard"));
	}

	[Fact]
	public void EnglishTexts_AndALanguageWithoutAFileFallsBackToEnglish()
	{
		string o = Run("show GameStart/tap", "tap", "wait 2", "show UI/Menu/leaderboard/label");
		Assert.Contains("GameStart/tap = Tap to start", o);
		Assert.Contains("UI/Menu/leaderboard/label = Leaderboard", o);

		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Korean");
		try
		{
			Assert.Equal(SystemLanguage.Korean, Application.systemLanguage);
			Example.Program.Boot();
			Assert.Contains("GameStart/tap = Tap to start", Run("show GameStart/tap"));
		}
		finally { Environment.SetEnvironmentVariable("GAME_LANGUAGE", null); }
	}
}
