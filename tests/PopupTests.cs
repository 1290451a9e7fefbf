/*
 * Drives the menu popups through typed commands that RunTestBase's Run sends to Program.Execute.
 * It checks the printed "path = value" and "path: active/hidden" lines, along with component
 * state. The tests cover buying and upgrading power-ups up to the cap, unlocking and selecting
 * characters, store purchases that are never paid, ad rewards, and settings that survive a new
 * Program.Boot. They also check opening and closing each popup, including the timing of pause and
 * resume. Coins are added through DataCtl and saved at once with the user records.
 */
using System;
using System.IO;
using Example;
using TORVARIO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu's popups run from the start with typed commands: the power-up shop, characters,
/// the store, free coins, settings, and opening and closing each popup.</summary>
public class PopupTests : RunTestBase
{
	const string Shop = "UI/popwindow/pop_shop/";
	const string PowerUps = Shop + "pop_powerups/items/";
	/// <summary>
	/// A character's button path is this prefix plus its item id, as in character_1002.
	/// </summary>
	const string Chars = Shop + "pop_character/characters/character_";

	static T Get<T>(string path) { return Build.Find(path).GetComponent<T>(); }

	/// <summary>
	/// Adds the coins and saves the user records straight away, so the amount is in the saved data
	/// as well as in memory.
	/// </summary>
	static void Coins(int n)
	{
		GameCtl.instance.dataCtl.Add_Coin(n);
		Service.instance.saveuseritemdata();
	}

	[Fact]
	public void PowerUpShop_BuysShieldsUpgrades_TooFewCoinsOpensCoins_MaxedOnlyFails()
	{
		Menu();
		// 1000 coins: the shield takes 100 and freeze 2011 from level 1 to 2 takes 300, leaving
		// 600.
		Coins(1000);
		string o = Run("click UI/Menu/shop", "click " + Shop + "shop/powerups",
			"click " + PowerUps + "shield_2001", "click " + PowerUps + "freeze_2011",
			"show UI/HUD/shields", "show " + Shop + "coins", "show " + PowerUps + "freeze_2011/price");
		Assert.Contains("UI/HUD/shields = 1", o);
		Assert.Contains(Shop + "coins = 600", o);                     // 100 for the shield, 300 for freeze level 2
		Assert.Contains(PowerUps + "freeze_2011/price = 600", o);     // level 2 to 3: 400 x 1.5
		// Freeze at level 2 of the cap of 10 shows as 0.2.
		Assert.Equal(0.2f, Get<Image>(PowerUps + "freeze_2011/progressbar").fillAmount, 3);

		// The booster takes 400; freeze then costs 600 of the 200 left: the coin panel opens.
		o = Run("click " + PowerUps + "booster_2041", "click " + PowerUps + "freeze_2011",
			"show " + Shop + "pop_resources", "show " + Shop + "pop_powerups", "show " + Shop + "coins");
		// Being short opens the coin panel in place of the power-up panel and charges nothing, so
		// the 200 stays.
		Assert.Contains(Shop + "pop_resources: active", o);
		Assert.Contains(Shop + "pop_powerups: hidden", o);
		Assert.Contains(Shop + "coins = 200", o);

		// Magnet through its nine upgrades (200 + 400 + ... + 18000 = 40700 coins) to level 10, then once more.
		Coins(40500);
		// Back from the coin panel to the power-up panel before the upgrades.
		Run("click " + Shop + "pop_resources/back", "click " + Shop + "shop/powerups");
		for (int i = 0; i < 9; i++) Run("click " + PowerUps + "magnet_2031");
		o = Run("show " + PowerUps + "magnet_2031/price", "show " + Shop + "coins", "wait 1",
			"click " + PowerUps + "magnet_2031", "show " + Shop + "pop_resources", "show " + Shop + "pop_powerups");
		// At level 10 the price reads "--". The extra click plays the fail sound and keeps the
		// power-up panel open. The coin panel does not open, unlike the short-of-coins case.
		Assert.Contains(PowerUps + "magnet_2031/price = --", o);
		Assert.Contains(Shop + "coins = 0", o);
		Assert.Contains(Shop + "pop_resources: hidden", o);
		Assert.Contains(Shop + "pop_powerups: active", o);
		Assert.True(Get<AudioSource>(Shop + "pop_powerups/fail").isPlaying);
		Assert.False(Get<AudioSource>(Shop + "pop_powerups/buy").isPlaying);
		Assert.Equal(10, GameCtl.instance.dataCtl.getIditemLevel("2031"));
	}

	[Fact]
	public void Characters_LockedBuyableOwnedSelected()
	{
		Menu();
		string o = Run("click UI/Menu/shop", "click " + Shop + "shop/characters",
			"show " + Chars + "1001/text", "show " + Chars + "1002/text", "show " + Chars + "1004/text",
			"click " + Chars + "1002", "click " + Shop + "pop_character/close");
		// At the start 1001 is selected, 1002 is locked until level 2 with its button not
		// interactable, and 1004 is tied to the prize wheel.
		Assert.Contains(Chars + "1001/text = Selected", o);
		Assert.Contains(Chars + "1002/text = Unlocks at\nlevel 2", o);
		Assert.Contains(Chars + "1004/text = Prize wheel", o);
		Assert.Contains("click " + Chars + "1002: not interactable", o);

		// Level 2 unlocks it: buyable for 1000; without the coins the coin panel opens.
		ItemDataCtl.instance.getItemDataFormIditem("11").changeCurrent_num_user(1);
		// The shop is opened again before the buttons are read, so they show the new level.
		o = Run("click UI/Menu/shop", "click " + Shop + "shop/characters",
			"show " + Chars + "1002/text", "show " + Chars + "1002/value", "click " + Chars + "1002",
			"show " + Shop + "pop_resources");
		Assert.Contains(Chars + "1002/text = Buy", o);
		Assert.Contains(Chars + "1002/value = 1000", o);
		Assert.Contains(Shop + "pop_resources: active", o);

		// Bought and selected; the first one is now owned; selecting it again.
		Coins(1000);
		// With 1000 coins the click buys and selects 1002, and the coins drop to 0.
		o = Run("click " + Shop + "pop_resources/back", "click " + Shop + "shop/characters", "click " + Chars + "1002",
			"show " + Chars + "1002/text", "show " + Chars + "1001/text", "show UI/HUD/coins");
		// The trailing newline keeps "Select" from matching inside "Selected", and the reverse.
		Assert.Contains(Chars + "1002/text = Selected\n", o);
		Assert.Contains(Chars + "1001/text = Select\n", o);
		Assert.Contains("UI/HUD/coins = 0\n", o);
		// Clicking the owned 1001 selects it again without buying, and getIditem_currentCharacter
		// reports it.
		o = Run("click " + Chars + "1001", "show " + Chars + "1001/text", "show " + Chars + "1002/text");
		Assert.Contains(Chars + "1001/text = Selected\n", o);
		Assert.Contains(Chars + "1002/text = Select\n", o);
		Assert.Equal("1001", GameCtl.instance.dataCtl.getIditem_currentCharacter());
	}

	[Fact]
	public void Store_UnpaidPurchaseGrantsNothingAndTheBuyingWindowCloses_RestoreAnswers()
	{
		Menu();
		// Each purchase is printed with the product id from Options.getIAPProductId. The response
		// is billing unavailable, so nothing is granted: the coins stay 0, toggle 201 stays off
		// and the buying window never shows active.
		string o = Run("click UI/Menu/coins", "click " + Shop + "pop_resources/products/coins_301",
			"show UI/popwindow/pop_shop_buying", "show UI/HUD/coins",
			"click " + Shop + "pop_resources/products/removeads_201", "show UI/popwindow/pop_shop_buying");
		Assert.Contains("AndroidInAppPurchaseManager.Purchase " + Options.getIAPProductId("301"), o);
		Assert.Contains("AndroidInAppPurchaseManager.Purchase " + Options.getIAPProductId("201"), o);
		Assert.Contains("Purchased Responce: 3 Billing unavailable", o);
		Assert.DoesNotContain("pop_shop_buying: active", o);
		Assert.Contains("UI/HUD/coins = 0", o);
		Assert.False(ItemDataCtl.instance.getIsToggle("201"));

		// Restore prints an AndroidMessage error within the 5 seconds waited.
		o = Run("click " + Shop + "pop_resources/restore", "wait 5");
		Assert.Contains("AndroidMessage.Create error", o);
	}

	[Fact]
	public void FreeCoins_AFinishedAdGrants300_AFailedOneHidesTheButton()
	{
		Menu();
		try
		{
			// An ad can be watched once a revive panel has offered one (the game's own count, item 26).
			GameCtl.instance.dataCtl.onItemAdd_ads(1);
			// With one ad on the count the free-coins button shows, and a finished ad adds 300
			// coins.
			string o = Run("show UI/Menu/freecoins", "click UI/Menu/freecoins", "show UI/HUD/coins", "show UI/Menu/freecoins");
			Assert.Contains("UI/Menu/freecoins: active", o);
			Assert.Contains("The ad was successfully shown.", o);
			Assert.Contains("UI/HUD/coins = 300", o);

			GameCtl.instance.dataCtl.onItemAdd_ads(1);
			// With a failed result the button is hidden and the coins stay at 300.
			Advertisement.TestShowResult = ShowResult.Failed;
			o = Run("click UI/Menu/freecoins", "show UI/Menu/freecoins", "show UI/HUD/coins");
			Assert.Contains("UI/Menu/freecoins: hidden", o);
			Assert.Contains("UI/HUD/coins = 300", o);
		}
		finally { Advertisement.TestShowResult = ShowResult.Finished; }
	}

	[Fact]
	public void SettingsTogglesFlip_TakeEffect_AndAreSaved()
	{
		const string Set = "UI/popwindow/pop_set/";
		Menu();
		// The mixers' "volume" is read in dB: 0 when on, -80 when off.
		AudioMixer music = Get<UI_SoundSet>(Set + "music").audioMixer, sound = Get<UI_SoundSet>(Set + "sound").audioMixer;
		Behaviour blend = Get<BlendModes.BlendModeEffect>("UI/blendModeEffect");
		float v;
		Assert.True(music.GetFloat("volume", out v) && v == 0);
		Assert.True(blend.enabled);

		// One click each turns music, sound, quality (the blend effect) and recording off.
		Run("click UI/Menu/settings", "click " + Set + "music", "click " + Set + "sound", "click " + Set + "quality", "click " + Set + "rec");
		Assert.True(music.GetFloat("volume", out v) && v == -80);
		Assert.True(sound.GetFloat("volume", out v) && v == -80);
		Assert.False(blend.enabled);
		Assert.True(Get<Image>(Set + "music/stop").enabled);
		// Capture keeps only what StartRecording prints; with recording off, nothing about
		// Everyplay.StartRecording appears.
		Assert.DoesNotContain("Everyplay.StartRecording", Capture(() => EveryplayCtl.instance.StartRecording()));
		Run("click " + Set + "close");

		// A new start reads them back: still off.
		Program.Boot();
		Menu();
		// Fetched again because the new boot builds new objects.
		music = Get<UI_SoundSet>(Set + "music").audioMixer;
		Assert.True(music.GetFloat("volume", out v) && v == -80);
		Assert.False(Get<BlendModes.BlendModeEffect>("UI/blendModeEffect").enabled);
		// Music and recording turned back on flip the volume to 0, hide the stop mark and let
		// recording start.
		Run("click UI/Menu/settings", "click " + Set + "music", "click " + Set + "rec");
		Assert.True(music.GetFloat("volume", out v) && v == 0);
		Assert.False(Get<Image>(Set + "music/stop").enabled);
		Assert.Contains("Everyplay.StartRecording", Capture(() => EveryplayCtl.instance.StartRecording()));
	}

	[Fact]
	public void EachPopupOpensAndCloses()
	{
		const string W = "UI/popwindow/";
		Menu();
		// The menu's: shop with its three panels, settings, share.
		string o = Run("click UI/Menu/shop", "show " + W + "pop_shop",
			"click " + Shop + "shop/powerups", "show " + Shop + "pop_powerups", "click " + Shop + "pop_powerups/back", "show " + Shop + "shop",
			"click " + Shop + "shop/coins", "show " + Shop + "pop_resources", "click " + Shop + "pop_resources/back",
			"click " + Shop + "shop/characters", "show " + Shop + "pop_character", "click " + Shop + "pop_character/close", "show " + W + "pop_shop",
			"click UI/Menu/settings", "show " + W + "pop_set", "click " + W + "pop_set/close", "show " + W + "pop_set",
			"click UI/Menu/share", "show " + W + "pop_share", "click " + W + "pop_share/close", "show " + W + "pop_share");
		// Contains only checks that a line appears somewhere in the output. The checks therefore
		// show that each popup was active at least once, and that the three top popups were hidden
		// at least once.
		foreach (string p in new[] { "pop_shop", "pop_shop/pop_powerups", "pop_shop/shop", "pop_shop/pop_resources", "pop_shop/pop_character", "pop_set", "pop_share" })
			Assert.Contains(W + p + ": active", o);
		foreach (string p in new[] { "pop_shop", "pop_set", "pop_share" })
			Assert.Contains(W + p + ": hidden", o);

		// Pause stops time; resume counts down 3, 2, 1 on unscaled time, closes, and time runs again.
		o = Run("click UI/HUD/pause", "show " + W + "pop_pause", "click " + W + "pop_pause/resume", "show " + W + "pop_pause",
			"wait 1.5", "show " + W + "pop_resume/number");
		Assert.Contains(W + "pop_pause: active", o);
		Assert.Contains(W + "pop_pause: hidden", o);
		// After 1.5 s the count reads 2 while timeScale is still 0, so the countdown runs on
		// unscaled time.
		Assert.Contains(W + "pop_resume/number = 2", o);
		Assert.Equal(0f, Time.timeScale);
		// After a further 5.5 s the resume popup is closed and time runs again.
		o = Run("wait 5.5", "show " + W + "pop_resume");
		Assert.Contains(W + "pop_resume: hidden", o);
		Assert.Equal(1f, Time.timeScale);

		// The prize wheel, as its menu button opens it (the button shows once network time is known).
		GameCtl.instance.UiCtl.onClick_Show_pop_SpinWheel();
		o = Run("show " + W + "pop_SpinWheel", "click " + W + "pop_SpinWheel/close", "show " + W + "pop_SpinWheel");
		Assert.Contains(W + "pop_SpinWheel: active", o);
		Assert.Contains(W + "pop_SpinWheel: hidden", o);

		// Level-up and its share prompt, as the player level opens them after a run, each with its callback.
		bool levelUpClosed = false, promptClosed = false;
		// The callbacks are set before onShowPop. The first fires when the level-up popup's
		// closing animation completes, and the second when the share prompt closes; both must have
		// run by the final check.
		GameCtl.instance.GetComponent<UIPlayerLevel>().pop_playerUpdate.callback_Animator_Complete_backwards = () => levelUpClosed = true;
		GameCtl.instance.GetComponent<UIPlayerLevel>().pop_playerUpdate.onShowPop(false);
		o = Run("show " + W + "pop_playerUpdate", "click " + W + "pop_playerUpdate/ok", "show " + W + "pop_playerUpdate");
		Assert.Contains(W + "pop_playerUpdate: active", o);
		Assert.Contains(W + "pop_playerUpdate: hidden", o);
		GameCtl.instance.GetComponent<UIPlayerLevel>().pop_playerUpdate_share.callbackcomplete = () => promptClosed = true;
		GameCtl.instance.GetComponent<UIPlayerLevel>().pop_playerUpdate_share.onShowPop(false);
		o = Run("show " + W + "pop_playerUpdate_share", "click " + W + "pop_playerUpdate_share/no", "show " + W + "pop_playerUpdate_share");
		Assert.Contains(W + "pop_playerUpdate_share: active", o);
		Assert.Contains(W + "pop_playerUpdate_share: hidden", o);
		Assert.True(levelUpClosed && promptClosed);

		// The revive panel, as a death opens it; home closes it.
		GameCtl.instance.onPop_relife();
		// The wait of 0.5 s after home lets the panel finish closing before it is shown as hidden.
		o = Run("show " + W + "pop_relife", "show " + W + "pop_relife/content/relife/value", "click " + W + "pop_relife/content/home", "wait 0.5", "show " + W + "pop_relife");
		Assert.Contains(W + "pop_relife: active", o);
		// With no revive used yet, the price is the first one, 300.
		Assert.Contains(W + "pop_relife/content/relife/value = 300", o);
		Assert.Contains(W + "pop_relife: hidden", o);
	}
}
