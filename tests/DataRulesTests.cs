/*
 * Checks the game's data rules through DataCtl against a real save folder under the temp
 * directory: coins, buying a shield, upgrade prices and the level cap, revive prices, prize-wheel
 * spins, player level-ups and the language fallback. Restart resets the engine, clears the save
 * system's init flag, points GAME_DATA_PATH at the folder and builds a new event manager, so
 * Service loads the saved records again. A test can therefore write values, call Restart and read
 * them back as a relaunched game would see them.
 */
using System;
using System.IO;
using TORVARIO;
using UnityEngine;
using Xunit;

/// <summary>The saved records, the item database and the rules on them, as Service, ItemDataCtl and DataCtl join them.</summary>
public class DataRulesTests : IDisposable
{
	/// <summary>
	/// A new folder name for each test instance keeps saved records from passing between tests;
	/// Dispose deletes the folder.
	/// </summary>
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));

	public DataRulesTests()
	{
		// Set before the first Restart, so it is in place when the services start.
		NTPDateTime.srvs = new[] { "127.0.0.1" };
		Restart();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>A new process on the same device: nothing in memory, the saved files kept.</summary>
	void Restart()
	{
		EngineHost.Reset();
		// Cleared with every reset so the next start treats the save system as not yet initialised
		// over the folder set just after.
		SaveGameSystem.isinit = false;
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		new GameObject("events").AddComponent<EventManager>();
		// Makes Restart fail at once if the saved item records did not load.
		Assert.NotNull(Service.instance.useritemdata);
	}

	/// <summary>
	/// Each assertion reads counts through this lookup, so it sees the instance running after the
	/// latest Restart.
	/// </summary>
	static ItemData Item(string id) { return ItemDataCtl.instance.getItemDataFormIditem(id); }

	[Fact]
	public void ProgressIsSavedAndReadBackAfterARestart()
	{
		var data = new DataCtl();
		Assert.Equal(0, Item("101").current_num_user);
		// 500 coins, less 100 for shield 2001 and 200 for the first magnet upgrade, leave the 200
		// checked after the restart.
		data.Add_Coin(500);
		Assert.True(data.onBuy("2001"));
		bool isNoCoin;
		Assert.True(data.onUpgrade("2031", out isNoCoin));
		string user = SaveGameSystem.getRecordID_user();

		Restart();
		Assert.Equal(user, SaveGameSystem.getRecordID_user());
		Assert.Equal(200, Item("101").current_num_user);
		Assert.Equal(1, Item("2001").current_num_user);
		// A new DataCtl reads the level from the reloaded records, so the 2 comes from the save
		// and not from the first DataCtl.
		Assert.Equal(2, new DataCtl().getIditemLevel("2031"));
	}

	[Fact]
	public void BuyingAShieldNeedsItsPriceAndDeductsNothingWhenShort()
	{
		var data = new DataCtl();
		// 99 is one short of the shield's price of 100; the refused buy must leave both counts
		// unchanged.
		data.Add_Coin(99);
		Assert.False(data.onBuy("2001"));
		Assert.Equal(99, Item("101").current_num_user);
		Assert.Equal(0, Item("2001").current_num_user);

		data.Add_Coin(1);
		Assert.True(data.onBuy("2001"));
		Assert.Equal(0, Item("101").current_num_user);
		Assert.Equal(1, Item("2001").current_num_user);
	}

	[Fact]
	public void UpgradePricesFollowTheTableAndTheCapIsToldApartFromALackOfCoins()
	{
		var data = new DataCtl();
		Assert.Equal(200, data.getIditemLevel_coin("2031"));
		Assert.Equal(300, data.getIditemLevel_coin("2011"));
		Assert.Equal(400, data.getIditemLevel_coin("2041"));

		bool isNoCoin;
		Assert.False(data.onUpgrade("2031", out isNoCoin));
		Assert.True(isNoCoin);

		data.Add_Coin(50000);
		// Nine upgrades take 2031 from level 1 to the cap of 10 and cost 40700 in all, so 9300
		// coins are left.
		for (int level = 1; level < 10; level++) Assert.True(data.onUpgrade("2031", out isNoCoin));
		Assert.Equal(10, data.getIditemLevel("2031"));
		int coins = Item("101").current_num_user;
		// At the cap onUpgrade fails with isNoCoin false, unlike the earlier failure with no
		// coins, where it was true.
		Assert.False(data.onUpgrade("2031", out isNoCoin));
		Assert.False(isNoCoin);
		Assert.Equal(coins, Item("101").current_num_user);
		Assert.Equal(50000 - (200 + 400 + 800 + 1300 + 2000 + 3000 + 5000 + 10000 + 18000), coins);
	}

	[Fact]
	public void RevivePriceRisesAsRevivesAreUsed()
	{
		var data = new DataCtl();
		// The argument is the number of revives left: 3 costs 300, 2 costs 1000, and 1 and 0 both
		// cost 2000.
		Assert.Equal(300, data.getRelifeValue(3));
		Assert.Equal(1000, data.getRelifeValue(2));
		Assert.Equal(2000, data.getRelifeValue(1));
		Assert.Equal(2000, data.getRelifeValue(0));

		data.Add_Coin(299);
		Assert.False(data.onRelife(300));
		Assert.Equal(299, Item("101").current_num_user);
	}

	[Fact]
	public void ASpinUsesAFreeSpinElseCoinsElseNothing()
	{
		var data = new DataCtl();
		// One free spin on item 25; the free spin is taken first and leaves the 200 coins alone.
		Item("25").changeCurrent_num_user(1);
		data.Add_Coin(200);

		Assert.True(data.spinWheel_freeUse());
		Assert.Equal(0, data.spinWheel_FreeCount());
		Assert.Equal(200, Item("101").current_num_user);

		Assert.False(data.spinWheel_freeUse());
		// A coin spin costs 150 (200 to 50); with 50 left the next one is refused and takes
		// nothing.
		Assert.True(data.spinWheel_CoinUse());
		Assert.Equal(50, Item("101").current_num_user);

		Assert.False(data.spinWheel_CoinUse());
		Assert.Equal(50, Item("101").current_num_user);
	}

	[Fact]
	public void ThePlayerLevelRisesAtItsThresholdAndTheLevelScoreRestarts()
	{
		var data = new DataCtl();
		Assert.Equal(3000, data.getPlayerLevelUpdateValue());
		data.Add_ScorePoint_level(2999);
		Assert.False(data.checkPlayerLevelUpdate());

		data.Add_ScorePoint_level(500);
		// 3499 passes the 3000 threshold: item 11 becomes 2, item 111 restarts at 0 rather than
		// keeping the 499 over, item 113 reaches level 2 and the next threshold is 12000.
		Assert.True(data.checkPlayerLevelUpdate());
		Assert.Equal(2, Item("11").current_num_user);
		Assert.Equal(0, Item("111").current_num_user);
		Assert.Equal(2, data.getIditemLevel("113"));
		Assert.Equal(12000, data.getPlayerLevelUpdateValue());
	}

	[Fact]
	public void ALanguageWithoutAFileFallsBackToEnglish()
	{
		string english = Service.instance.uilanguage.ToString();
		// Set before Restart so the new start picks it up; the finally block clears it so later
		// tests are not affected.
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Turkish");
		try
		{
			Restart();
			Assert.Equal(english, Service.instance.uilanguage.ToString());
		}
		finally { Environment.SetEnvironmentVariable("GAME_LANGUAGE", null); }
	}
}
